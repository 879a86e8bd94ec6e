using System;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Overlays;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D.Input;

/// <summary>
/// The 3D view controller — folds input into the shared 3D camera. Owns the camera, the overlay collection and an optional
/// active <see cref="ITool"/>: orbit, pan, zoom, keyboard fly, overlay drags and tool bridging.
/// </summary>
public sealed class ViewController3D
{
    // ─────────────────────────────────────────────────────────────── state ──
    private ITool? _activeTool;
    private Nav _nav = Nav.None;
    private Vector2d _last;
    private Vector2d _pressPoint;
    private PointerButton _navButton = PointerButton.None;
    /// <summary>
    /// Not cleared when a gesture ends; ActiveOrbitPivot exposes it only while orbiting.
    /// </summary>
    private Vector3d? _orbitPivot;
    private readonly OverlayDragPass _overlayDrag = new();

    // ─────────────────────────────────────────────────────────── options ──
    /// <summary>Navigation tuning.</summary>
    public Navigation3DOptions Navigation { get; } = new();

    /// <summary>Annotation overlays (scale bar, compass, orientation gizmo). Lives on the controller, not the camera.</summary>
    public OverlayCollection Overlays { get; } = new();

    /// <summary>The camera this controller drives.</summary>
    public Camera3D Camera { get; }

    /// <summary>Right-click on an overlay (per-overlay context menus); screen coords, host resolves the world point.</summary>
    public event EventHandler<OverlayContextRequest>? OverlayContextRequested;

    /// <summary>True while an overlay drag is in progress.</summary>
    public bool IsOverlayDragging => _overlayDrag.IsDragging;

    /// <summary>Cursor-shape query: the resize edges of the overlay under <paramref name="screenPt"/>.</summary>
    public OverlayResizeEdges OverlayResizeEdgesAt(Vector2d screenPt) =>
        _overlayDrag.ResizeEdgesAt(Overlays, screenPt, Camera.WidthPx, Camera.HeightPx);

    /// <summary>True while a navigation gesture (orbit or pan) is in progress.</summary>
    public bool IsNavigating => _nav != Nav.None;

    /// <summary>Optional per-gesture orbit-pivot resolver (a world point under the cursor, or null to keep the current target).</summary>
    public Func<Vector2d, Vector3d?>? OrbitPivotResolver { get; set; }

    /// <summary>The active orbit gesture's pivot, or null if not orbiting.</summary>
    public Vector3d? ActiveOrbitPivot => _nav == Nav.Orbit ? _orbitPivot : null;

    /// <summary>
    /// Fires whenever the 3D view changes (orbit/pan/zoom/fly/resize). The host must re-project <b>overlays</b> here (the scale
    /// bar, orientation gizmo). 3D <i>geometry</i> needs no reprojection — it's meshes you redraw each frame from the current camera.
    /// </summary>
    public event EventHandler? ViewChanged;

    // ─────────────────────────────────────────────────────────────── API ──

    /// <summary>Construct around a shared <see cref="Camera3D"/> (the host typically creates one and hands it here).</summary>
    public ViewController3D(Camera3D camera)
    {
        Camera = camera ?? throw new ArgumentNullException(nameof(camera));
    }

    /// <summary>The currently-active tool, or <c>null</c> for none.</summary>
    public ITool? ActiveTool
    {
        get => _activeTool;
        set
        {
            // Reassigning the same tool must not cycle Deactivate and Activate.
            if (ReferenceEquals(_activeTool, value)) return;
            // The old tool is deactivated before the new one is activated.
            _activeTool?.Deactivate();
            _activeTool = value;
            _activeTool?.Activate((ViewController?)null);
        }
    }

    /// <summary>Host calls after a programmatic camera mutation so the 3D view re-projects overlays etc.</summary>
    public void NotifyViewChanged() => ViewChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>Forward a pointer-down to the controller. PointerDown starts gestures or a tool drag.</summary>
    public void PointerDown(Vector2d screenPt, PointerButton button, InputModifiers modifiers, int clickCount = 1)
    {
        _pressPoint = screenPt;

        switch (button)
        {
            case PointerButton.Left:
                // Left-press on an overlay takes priority over the tool — a drag on a visible overlay does not fall through
                // to the tool.
                OverlayHit? leftHit = _overlayDrag.PressHitTest(Overlays, screenPt, Camera.WidthPx, Camera.HeightPx);
                if (leftHit is not null) { _overlayDrag.Begin(leftHit, screenPt, Camera.WidthPx, Camera.HeightPx); break; }

                // With no tool, a left press off the overlays does nothing.
                _activeTool?.OnPointerDown(Enrich(screenPt, button, modifiers, clickCount));
                break;

            case PointerButton.Right:
                // Right-click on an overlay opens its context menu instead of the view-navigation binding.
                OverlayHit? menuHit = _overlayDrag.HitTest(Overlays, screenPt, Camera.WidthPx, Camera.HeightPx);
                if (menuHit is not null)
                {
                    // Cancel a running left drag first so it does not continue behind the menu.
                    if (_overlayDrag.IsDragging) _overlayDrag.Cancel();
                    OverlayContextRequested?.Invoke(this, new OverlayContextRequest(menuHit, screenPt));
                    break;
                }

                _nav = modifiers.HasFlag(InputModifiers.Shift) ? Nav.Pan : Nav.Orbit; // right-drag orbits, shift+right-drag pans
                if (_nav == Nav.Orbit) BeginOrbit(screenPt);
                _navButton = PointerButton.Right;
                // Seed the previous point so the first move measures from the press.
                _last = screenPt;
                break;

            case PointerButton.Middle:
                _nav = Nav.Pan;
                _navButton = PointerButton.Middle;
                _last = screenPt;
                break;
        }
    }

    /// <summary>Forward pointer motion to the controller. PointerMove routes to the overlay drag, the navigation gesture, or the active tool.</summary>
    public void PointerMove(Vector2d screenPt, PointerButton button, InputModifiers modifiers)
    {
        // While an overlay drag runs, moves go only to it; navigation and the tool receive
        // nothing.
        if (_overlayDrag.IsDragging)
        {
            _overlayDrag.Update(screenPt);
            return;
        }

        switch (_nav)
        {
            case Nav.Orbit:
                // Deltas are taken from the previous move, not the press point, so each move
                // applies an increment.
                var (dAz, dEl) = (screenPt.X - _last.X, screenPt.Y - _last.Y);
                Camera.Orbit(dAz * Navigation.OrbitSensitivity, -dEl * Navigation.OrbitSensitivity); // drag up → look up
                _last = screenPt;

                NotifyViewChanged();
                break;

            case Nav.Pan:
                // The scale is measured at the target depth, so at 0.02 world units per pixel a 50
                // px drag pans 1 unit.
                double wp = Camera.WorldPerPixelAtTarget();
                (dAz, dEl) = (screenPt.X - _last.X, screenPt.Y - _last.Y);
                Camera.Pan(-dAz * wp, dEl * wp); // drag ~ stays under it
                _last = screenPt;

                NotifyViewChanged();
                break;

            default:
                _activeTool?.OnPointerMove(Enrich(screenPt, button, modifiers));
                break;
        }
    }

    /// <summary>Forward a pointer-up; ends the overlay drag, or ends an orbit/pan, or bridges to the tool.</summary>
    public void PointerUp(Vector2d screenPt, PointerButton button, InputModifiers modifiers)
    {
        // An active overlay drag takes every release, whatever the button, so neither navigation
        // nor the tool sees it.
        if (_overlayDrag.IsDragging) { _overlayDrag.End(screenPt, Camera.WidthPx, Camera.HeightPx); return; }

        // Only the button that began the gesture ends it. Other buttons released mid-gesture fall
        // through, and a left release still reaches the tool.
        if (_nav != Nav.None && button == _navButton)
        {
            _nav = Nav.None;
            NotifyViewChanged();
            return;
        }

        // Only left releases reach the tool; right and middle releases outside a gesture are
        // dropped.
        if (button == PointerButton.Left) _activeTool?.OnPointerUp(Enrich(screenPt, button, modifiers));
    }

    /// <summary>Forward a wheel turn: dolly the camera (or forward to the tool if it consumes it).</summary>
    public void Wheel(Vector2d screenPt, double deltaNotches, InputModifiers modifiers)
    {
        // The tool gets the wheel first and consumes it only by returning true. With no tool the
        // comparison is false, so the camera zooms.
        if (_activeTool?.OnWheel(Enrich(screenPt, PointerButton.None, modifiers, 1, deltaNotches)) == true) return;
        // Return before the dolly, because Pow would give 1 and still raise a needless
        // ViewChanged.
        if (deltaNotches == 0) return;

        // Pow lets fractional and multi-notch deltas compound evenly. With a step of 0.9, two
        // notches scale the distance by 0.81 and minus one notch by about 1.11, so a notch in and
        // a notch out cancel.
        Camera.Dolly(Math.Pow(Navigation.DollyStepPerNotch, deltaNotches)); // wheel up ⇒ shrink distance ⇒ zoom toward the target

        NotifyViewChanged();
    }

    /// <summary>Forward a key-down: Escape cancels an overlay drag or navigation, arrow keys fly, anything else goes to the tool.</summary>
    public bool KeyDown(Key key, InputModifiers modifiers, int nativeCode = 0)
    {
        if (key == Key.Escape && _overlayDrag.IsDragging) { _overlayDrag.Cancel(); return true; }
        // Escape ends the gesture but keeps whatever orbit or pan was already applied.
        if (key == Key.Escape && _nav != Nav.None) { _nav = Nav.None; NotifyViewChanged(); return true; }

        // Arrow keys are always consumed here and never reach the tool. Forward and backward fly
        // have no key binding.
        switch (key)
        {
            case Key.Left:  Fly(FlyDirection.Left);  return true;
            case Key.Right: Fly(FlyDirection.Right); return true;
            case Key.Up:    Fly(FlyDirection.Up);    return true;
            case Key.Down:  Fly(FlyDirection.Down);  return true;
        }

        var evt = new KeyEvent(key, modifiers, nativeCode);
        return _activeTool?.OnKeyDown(evt) == true;
    }

    private void BeginOrbit(Vector2d screenPt)
    {
        // Falls back to the current target when there is no resolver or it returns null.
        _orbitPivot = Camera.Target;                                                             // current target by default
        // Fires at press time because the target moves before any drag delta arrives.
        if (OrbitPivotResolver?.Invoke(screenPt) is { } p) { Camera.RetargetKeepingEye(p); _orbitPivot = p; NotifyViewChanged(); } // re-center on the hit point
    }

    /// <summary>Translate the camera in its eye/right/up frame by a signed fraction of the eye-target distance.</summary>
    public void Fly(FlyDirection direction)
    {
        // The step scales with distance, so moves feel the same at any zoom: distance 50 with
        // fraction 0.05 gives 2.5 units.
        double step = Camera.Distance * Navigation.FlyFraction;
        switch (direction)
        {
            case FlyDirection.Left:     Camera.Fly(-step, 0, 0); break;
            case FlyDirection.Right:    Camera.Fly(step, 0, 0); break;
            case FlyDirection.Up:       Camera.Fly(0, step, 0); break;
            case FlyDirection.Down:     Camera.Fly(0, -step, 0); break;
            case FlyDirection.Forward:  Camera.Fly(0, 0, step); break;
            case FlyDirection.Backward: Camera.Fly(0, 0, -step); break;
        }
        NotifyViewChanged();
    }

    /// <summary>Resize the backing camera and emit a view-changed notification.</summary>
    public void Resize(int widthPx, int heightPx)
    {
        Camera.Resize(widthPx, heightPx);
        NotifyViewChanged();
    }

    // ────────────────────────────────────────────────────────────── helpers ──

    private static PointerEvent Enrich(Vector2d screenPt, PointerButton button, InputModifiers modifiers, int clickCount = 1, double wheelDelta = 0) =>
        new(screenPt, Vector3d.Zero, button, modifiers, clickCount, wheelDelta);

    private enum Nav { None, Orbit, Pan }
}
