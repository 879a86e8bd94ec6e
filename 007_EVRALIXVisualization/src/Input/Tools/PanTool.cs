using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input.Tools;

/// <summary>
/// Pan tool: left drag pans the 2D camera; the wheel zoom lives in
/// ViewController.Wheel. Consumes its left-button pointer events.
/// </summary>
public sealed class PanTool : ToolBase
{
    public override string Name => "Pan";

    bool _dragging;
    Vector2d _last;

    public override bool OnPointerDown(PointerEvent e)
    {
        if (e.Button != PointerButton.Left) return false;
        _dragging = true;
        _last = e.ScreenPoint;
        return true; // consumed: no polish pan
    }

    public override bool OnPointerMove(PointerEvent e)
    {
        // Moves without a prior left press are not consumed, so other handlers can still use them.
        if (!_dragging || Owner is null) return false;
        Owner.Camera.PanByScreenDelta(e.ScreenPoint.X - _last.X, e.ScreenPoint.Y - _last.Y);
        _last = e.ScreenPoint;
        Owner.NotifyViewChanged(); // ViewChanged -> host redraw
        return true;
    }

    public override bool OnPointerUp(PointerEvent e)
    {
        // Only the left release ends the drag; releases of other buttons pass through.
        if (!_dragging || e.Button != PointerButton.Left) return false;
        _dragging = false;
        return true;
    }

    public override void Deactivate()
    {
        // The drag flag is cleared, so a later activation does not resume a stale drag.
        _dragging = false;
        base.Deactivate();
    }
}
