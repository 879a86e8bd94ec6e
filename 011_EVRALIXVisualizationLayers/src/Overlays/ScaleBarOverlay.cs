/*
 * Draws a scale bar panel from a ScaleBarContent that the producer has already measured. The panel
 * has a background, a bar with its right half filled, a tick, a label and an optional border.
 * Placement.Resolve gets the same panel size that MeasureContent reports, so the position and the
 * drawing agree. A missing or unmeasured content draws nothing and measures as zero.
 */
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>
/// Renders a <see cref="ScaleBarContent"/>.
/// 
/// Uses Placement.Resolve for the user-driven position;
/// <see cref="MeasureContent"/> reports the producer's exact pixel dimensions.
/// </summary>
public sealed class ScaleBarOverlay : Overlay
{
    private ScaleBarContent? _content;

    /// <summary>
    /// Sets draggable to true
    /// </summary>
    public ScaleBarOverlay()
    {
        Draggable = true;
    }

    public ScaleBarContent? Content
    {
        get => _content;
        set { if (SetField(ref _content, value)) Invalidate(); }
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        var c = Content;
        // Zero panel width marks an unmeasured panel, so nothing is drawn.
        if (c is null || c.PanelWidthPx <= 0 || c.PanelHeightPx <= 0) return;

        var panelW = c.PanelWidthPx;
        var panelH = c.PanelHeightPx;
        var barLen = c.BarLengthPx;
        var thickness = c.ThicknessPx;
        var margin = c.MarginPx;

        var origin = Placement.Resolve(view, new Vector2d(panelW, panelH));
        var x = origin.X;
        var y = origin.Y;

        ctx.FillPolygon(FillRect(x, y, panelW, panelH),
            new FillStyle(c.BackgroundColor));

        // These use integer division. barHalfRound rounds barLen/2 up (101 gives 51).
        // tickHalfRound rounds barLen/4 to nearest (100 gives 25, 102 gives 26).
        var cx = panelW / 2;
        var barHalfRound = (barLen + 1) / 2;
        var tickHalfRound = (barLen + 2) / 4;

        var barPen = new PenStyle(c.BarColor, 1f, LineDash.Solid);

        // The fill starts at the panel center and covers the right half of the bar.
        ctx.FillPolygon(FillRect(x + cx, y + margin, barHalfRound, thickness),
            new FillStyle(c.BarColor));

        // The outline is centered on cx and spans the whole bar length.
        ctx.DrawPolyline(OutlineRect(x + cx - barHalfRound, y + margin, barLen, thickness),
            barPen);

        // The tick sits a quarter bar length left of center and runs the bar's full thickness.
        ctx.DrawPolyline([
            new Vector3d(x + cx - tickHalfRound, y + margin, 0),
            new Vector3d(x + cx - tickHalfRound, y + margin + thickness, 0)
        ], barPen);

        // The cast truncates before the halving. With panelW 120 and a text width of 41.6, this
        // gives 78, then 39.
        var labelX = (int)(panelW - c.TextWidthPx) / 2;
        // The label sits half a margin below the bar: margin 10 and thickness 6 give 21.
        var labelY = margin + thickness + margin / 2;
        ctx.DrawText(c.Label, new Vector3d(x+labelX, y+labelY, 0), 
            c.TextStyle with { Align = TextAlign.TopLeft });

        if (c.ShowBorder)
        {
            // Subtracting one keeps the right and bottom lines on the panel's last pixel instead
            // of one past it.
            ctx.DrawPolyline(OutlineRect(x, y, panelW - 1, panelH - 1),
                new PenStyle(c.BorderColor, 1f, LineDash.Solid));
        }
    }

    /// <summary>
    /// Returns zero under the same conditions that make Render skip drawing.
    /// </summary>
    protected override Vector2d MeasureContent(IViewport view)
    {
        var c = Content;
        if (c is null || c.PanelWidthPx <= 0 || c.PanelHeightPx <= 0) return default;
        return new Vector2d(c.PanelWidthPx, c.PanelHeightPx);
    }

    private static Vector3d[] FillRect(double x, double y, double w, double h) =>
    [
        new(x,     y,     0),
        new(x + w, y,     0),
        new(x + w, y + h, 0),
        new(x,     y + h, 0)
    ];

    private static Vector3d[] OutlineRect(double x, double y, double w, double h) =>
    [
        new(x,     y,     0),
        new(x + w, y,     0),
        new(x + w, y + h, 0),
        new(x,     y + h, 0),
        new(x,     y,     0)
    ];
}
