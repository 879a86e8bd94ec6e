using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>A small three-axis gizmo — unit vectors along world +X, +Y, +Z, projected to the screen and drawn as labelled line segments from an anchor point.
/// The caller supplies the three unit vectors already projected into view space; the overlay only handles placement, line weight and the X/Y/Z labels.</summary>
public sealed class AxesGizmoOverlay : Overlay
{
    private float _scalePx = 25;
    private PenStyle _linePen = new PenStyle(Color.Black, 1f);
    /// <summary>
    /// 10 pt at 96 dpi gives 10 × 96 / 72 ≈ 13.3 px.
    /// </summary>
    private TextStyle _labelStyle = new TextStyle(Color.Black, 10f * 96f / 72f) { FontFamily = "Arial" };

    /// <summary>The projected world +X axis as a unit screen-space direction.</summary>
    public Vector2d? AxisX
    {
        get => _axisX;
        set { if (SetField(ref _axisX, value)) Invalidate(); }
    }

    /// <summary>The projected world +Y axis as a unit screen-space direction.</summary>
    public Vector2d? AxisY
    {
        get => _axisY;
        set { if (SetField(ref _axisY, value)) Invalidate(); }
    }

    /// <summary>The projected world +Z axis as a unit screen-space direction.</summary>
    public Vector2d? AxisZ
    {
        get => _axisZ;
        set { if (SetField(ref _axisZ, value)) Invalidate(); }
    }

    /// <summary>
    /// The length in pixels of each axis line. Because the axes are unit vectors, each line ends
    /// exactly ScalePx from the anchor.
    /// </summary>
    public float ScalePx
    {
        get => _scalePx;
        set { if (SetField(ref _scalePx, value)) Invalidate(); }
    }

    public PenStyle LinePen
    {
        get => _linePen;
        set { if (SetField(ref _linePen, value)) Invalidate(); }
    }

    public TextStyle LabelStyle
    {
        get => _labelStyle;
        set { if (SetField(ref _labelStyle, value)) Invalidate(); }
    }

    private Vector2d? _axisX, _axisY, _axisZ;

    public AxesGizmoOverlay()
    {
        // Default placement: north-east corner, inset 100/50 px.
        Placement = OverlayPlacement.At(OverlayAnchor.TopRight, 100, 50);
    }

    public override void Render(IRenderContext ctx, Rendering.IViewport view)
    {
        // All three axes are required. If any one is missing, nothing is drawn.
        if (AxisX == null || AxisY == null || AxisZ == null)
        {
            return;
        }

        // Resolving with zero size makes the anchor point itself the gizmo origin.
        var center = Placement.Resolve(view, Vector2d.Zero);
        // For example, with ScalePx 25 and AxisX (1, 0), the X tip lands 25 px right of the
        // origin.
        var endX = center + (ScalePx * AxisX.Value);
        var endY = center + (ScalePx * AxisY.Value);
        var endZ = center + (ScalePx * AxisZ.Value);

        var o = new Vector3d(center.X, center.Y, 0);
        // Origin/tip pairs form three separate segments that all start at the origin.
        var segments = new[] { o, new Vector3d(endX.X, endX.Y, 0), o, new Vector3d(endY.X, endY.Y, 0), o, new Vector3d(endZ.X, endZ.Y, 0) };
        ctx.DrawSegments(segments, LinePen);

        // Each label is centred on its axis tip.
        var style = LabelStyle with { Align = TextAlign.Center };
        ctx.DrawText("X", new Vector3d(endX.X, endX.Y, 0), in style);
        ctx.DrawText("Y", new Vector3d(endY.X, endY.Y, 0), in style);
        ctx.DrawText("Z", new Vector3d(endZ.X, endZ.Y, 0), in style);
    }

    // The gizmo never takes part in data-bounds fit.
    protected override Vector2d MeasureContent(Rendering.IViewport view) => new(0, 0);
}
