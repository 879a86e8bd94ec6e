/*
 * Draws a selection rectangle outline between two optional corner points. Setting either corner or
 * the pen invalidates the overlay only when SetField reports a changed value. Render sorts the
 * corners, so the rectangle comes out the same whichever way the drag went.
 */
using System;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>
/// Transient selection rectangle overlay.
/// </summary>
public sealed class RubberBandOverlay : Overlay
{
    private Vector2d? _start;
    private Vector2d? _current;
    private PenStyle _pen = new(System.Drawing.Color.Black, 1f, LineDash.Solid);

    public Vector2d? Start
    {
        get => _start;
        set { if (SetField(ref _start, value)) Invalidate(); }
    }

    public Vector2d? Current
    {
        get => _current;
        set { if (SetField(ref _current, value)) Invalidate(); }
    }

    public PenStyle Pen
    {
        get => _pen;
        set { if (SetField(ref _pen, value)) Invalidate(); }
    }

    /// <summary>
    /// Start is assigned before Current, and each assignment can invalidate on its own.
    /// </summary>
    public void SetCorners(Vector2d? start, Vector2d? current)
    {
        Start = start;
        Current = current;
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        // Nothing is drawn until both corners are set.
        if (Start is not { } a || Current is not { } b) return;
        // For example, start (5,8) and current (2,3) give x0=2, x1=5, y0=3, y1=8.
        var x0 = Math.Min(a.X, b.X); 
        var x1 = Math.Max(a.X, b.X);
        var y0 = Math.Min(a.Y, b.Y); 
        var y1 = Math.Max(a.Y, b.Y);

        // The first vertex is repeated, so five points close the loop into four edges.
        ctx.DrawPolyline([
            new Vector3d(x0,y0,0),
            new Vector3d(x1,y0,0),
            new Vector3d(x1,y1,0),
            new Vector3d(x0,y1,0),
            new Vector3d(x0,y0,0)
        ], Pen);
    }
}
