using System;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input.Tools;

/// <summary>
/// Persistent owner of right-button navigation chords:
/// right + Shift = pan while held down, right + Ctrl (or + Alt) = zoom box.
/// Recognition is event-local; one subscription serves both gestures.
/// <para>
/// Events that start no chord are forwarded to the optional inner tool
/// (Inner property), so its own gestures, such as its right-click context
/// request, still reach the host.
/// </para>
/// </summary>
public sealed class NavigationChordTool : ToolBase
{
    public override string Name => "NavigationChords";

    /// <summary>Modifiers allowed to start a right-drag zoom box
    /// (Ctrl or Alt alone; default both).</summary>
    public InputModifiers ZoomBoxModifiers { get; set; } = InputModifiers.Control | InputModifiers.Alt;

    /// <summary>Minimum drag size in pixels to zoom (smaller = no zoom).</summary>
    public double MinDragPx { get; set; } = 5.0;

    /// <summary>Optional inner tool; events without a right-drag chord are
    /// forwarded to it. Mirrored in this tool's Activate/Deactivate, so plain
    /// assignment is enough.</summary>
    public ITool? Inner
    {
        get => _inner;
        set
        {
            if (ReferenceEquals(_inner, value)) return;
            // Inner is activated or deactivated only while this tool has an owner; an inner set
            // while idle is activated later by Activate.
            if (Owner is not null) _inner?.Deactivate();
            _inner = value;
            if (Owner is not null && value is not null) value.Activate(Owner);
        }
    }

    /// <summary>Active zoom box while dragging: screen corners (image
    /// y-down), in the order the drag started; null otherwise.</summary>
    public (Vector2d A, Vector2d B)? DragRectangle
        => _gesture == Gesture.ZoomBox ? (_startScreen, _currentScreen) : null;

    enum Gesture { None, Pan, ZoomBox }

    Gesture _gesture;
    Vector2d _last;
    Vector2d _startScreen, _currentScreen;
    ITool? _inner;

    public override void Activate(ViewController owner)
    {
        base.Activate(owner);
        _inner?.Activate(owner);
    }

    public override void Deactivate()
    {
        // The gesture is cleared on deactivation, so a chord never carries over into the next
        // activation.
        _gesture = Gesture.None;
        _inner?.Deactivate();
        base.Deactivate();
    }

    public override bool OnPointerDown(PointerEvent e)
    {
        // A chord starts only when none is running; a second right press during a chord is
        // forwarded to the inner tool.
        if (Owner is not null
            && e.Button == PointerButton.Right
            && _gesture == Gesture.None)
        {
            // The modifiers must equal Shift exactly; Shift combined with any other modifier
            // starts no pan.
            if (e.Modifiers == InputModifiers.Shift)
            {
                _gesture = Gesture.Pan;
                _last = e.ScreenPoint;
                return true;
            }
            // Only Alt alone or Control alone qualifies, and only if it is in ZoomBoxModifiers;
            // Ctrl+Alt together never starts a zoom box.
            if ((e.Modifiers == InputModifiers.Alt || e.Modifiers == InputModifiers.Control)
                && (ZoomBoxModifiers & e.Modifiers) == e.Modifiers)
            {
                _gesture = Gesture.ZoomBox;
                _startScreen = _currentScreen = e.ScreenPoint;
                return true;
            }
        }
        return _inner?.OnPointerDown(e) ?? false;
    }

    public override bool OnPointerMove(PointerEvent e)
    {
        switch (_gesture)
        {
            // With no owner, a pan move falls out of the switch and is forwarded to the inner
            // tool.
            case Gesture.Pan when Owner is not null:
                Owner.Camera.PanByScreenDelta(
                    e.ScreenPoint.X - _last.X, e.ScreenPoint.Y - _last.Y);
                _last = e.ScreenPoint;
                Owner.NotifyViewChanged();
                return true;
            case Gesture.ZoomBox:
                _currentScreen = e.ScreenPoint;
                return true;
        }
        return _inner?.OnPointerMove(e) ?? false;
    }

    public override bool OnPointerUp(PointerEvent e)
    {
        // Only the right-button release ends a chord. It is consumed even when it ends a pan or a
        // zoom box too small to apply.
        if (_gesture != Gesture.None && e.Button == PointerButton.Right)
        {
            var wasZoom = _gesture == Gesture.ZoomBox;
            _gesture = Gesture.None;
            // Both sides must reach MinDragPx: with the default of 5, a 40 x 3 px box does not
            // zoom.
            if (wasZoom
                && Owner is not null
                && Math.Abs(e.ScreenPoint.X - _startScreen.X) >= MinDragPx
                && Math.Abs(e.ScreenPoint.Y - _startScreen.Y) >= MinDragPx)
            {
                Owner.Camera.ZoomToScreenRect(_startScreen, e.ScreenPoint);
                Owner.NotifyViewChanged();
            }
            return true;
        }
        return _inner?.OnPointerUp(e) ?? false;
    }

    public override bool OnWheel(PointerEvent e)
        => _inner?.OnWheel(e) ?? false;

    public override bool OnKeyDown(KeyEvent e)
    {
        if (e.Key == Key.Escape && _gesture != Gesture.None)
        {
            _gesture = Gesture.None;
            return true;
        }
        return _inner?.OnKeyDown(e) ?? false;
    }

    public override bool OnKeyUp(KeyEvent e) => _inner?.OnKeyUp(e) ?? false;
}
