using System;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input.Tools;

/// <summary>Drag a rectangle; on release the camera zooms to it.</summary>
public sealed class ZoomBoxTool : ToolBase
{
    public override string Name => "Zoom";

    /// <summary>Drags under this pixel size do not zoom.</summary>
    public double MinDragPx { get; set; } = 5.0;

    bool _dragging;
    Vector2d _startScreen, _currentScreen;

    /// <summary>Active rubber-band rectangle while dragging: screen corners
    /// (image y-down), in the order the drag started; null when idle.</summary>
    public (Vector2d A, Vector2d B)? DragRectangle
        => _dragging ? (_startScreen, _currentScreen) : null;

    public override bool OnPointerDown(PointerEvent e)
    {
        // Right click: context request under the cursor, as the select tool raises; consumed.
        if (e.Button == PointerButton.Right && Owner is not null)
        {
            Owner.RequestContext(new ContextRequest(e.WorldPoint, e.ScreenPoint, Array.Empty<EVRALIX.Visualization.Query.FeatureHit>()));
            return true;
        }
        if (e.Button != PointerButton.Left) return false;
        _dragging = true;
        _startScreen = _currentScreen = e.ScreenPoint;
        return true;
    }

    public override bool OnPointerMove(PointerEvent e)
    {
        if (!_dragging) return false;
        _currentScreen = e.ScreenPoint;
        return true;
    }

    public override bool OnPointerUp(PointerEvent e)
    {
        // Releases of other buttons, and releases while idle, are not consumed.
        if (!_dragging || e.Button != PointerButton.Left || Owner is null) return false;
        _dragging = false;

        // Either side below MinDragPx cancels the zoom; with 5, a 100 x 4 px drag does not zoom.
        // The size is measured from the release point, not from _currentScreen.
        if (Math.Abs(e.ScreenPoint.X - _startScreen.X) < MinDragPx
         || Math.Abs(e.ScreenPoint.Y - _startScreen.Y) < MinDragPx)
            return true; // too small: no zoom, tool released

        Owner.Camera.ZoomToScreenRect(_startScreen, e.ScreenPoint);
        Owner.NotifyViewChanged();
        return true;
    }

    /// <summary>Esc cancels the drag.</summary>
    public override bool OnKeyDown(KeyEvent e)
    {
        if (e.Key == Key.Escape && _dragging)
        {
            // Esc is consumed only while a drag is running; otherwise it passes through.
            _dragging = false;
            return true;
        }
        return false;
    }

    public override void Deactivate()
    {
        _dragging = false;
        base.Deactivate();
    }

}
