using System;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input;

/// <summary>
/// Interaction state of a 2D MapScene: its map view (Camera), the layer list,
/// the selection, the overlays, plus the active tool. Raw windowing events
/// come from the host and are enriched with world coordinates here; UI events
/// back to the host arrive as .NET events. The controller is headless (works
/// without a window).
/// <para>
/// Navigation (configurable via <see cref="NavigationOptions"/>): when the
/// active tool does not consume an event, middle-drag pans and the wheel
/// zooms towards the cursor. Hosts set ActiveTool and call the
/// Pointer*/Wheel/Key* verbs.
/// </para>
/// </summary>
public sealed class ViewController
{
    /// <summary>
    /// Only a scene whose camera is a Camera2D is accepted; any other camera type throws here, so
    /// Camera is never null after construction.
    /// </summary>
    public ViewController(MapScene scene)
    {
        Scene = scene ?? throw new ArgumentNullException(nameof(scene));
        if (scene.Camera is not Camera2D cam)
            throw new ArgumentException(
                "ViewController requires a 2D camera (Camera2D).", nameof(scene));
        Camera = cam;
        // Selection changes are re-raised as SelectionChanged with this controller as sender, so
        // hosts subscribe here rather than to the selection model.
        Selection.Changed += (_, _) => SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Convenience: compose a scene internally (re-wiring the
    /// caller's camera/collections). Hosts that need the scene first create it
    /// themselves (MapScene(cam, layers, overlays, selection)) and pass it to
    /// the primary constructor.</summary>
    public ViewController(Camera2D camera,
        Layers.LayerCollection? layers = null, Query.SelectionModel? selection = null,
        Overlays.OverlayCollection? overlays = null)
        : this(new MapScene(camera, layers, overlays, selection)) { }

    public Camera2D Camera { get; }
    public MapScene Scene { get; }
    public Layers.LayerCollection Layers => Scene.Layers;
    public Query.SelectionModel Selection => Scene.Selection;
    public Overlays.OverlayCollection Overlays => Scene.Overlays;

    /// <summary>Map view changed (zoom/pan) - redraw.</summary>
    public event EventHandler? ViewChanged;

    /// <summary>Selection changed - redraw / update UI.</summary>
    public event EventHandler? SelectionChanged;

    /// <summary>Right-click context request (tool-initiated).</summary>
    public event EventHandler<ContextRequest>? ContextRequested;

    /// <summary>Right-click on an overlay: the controller dispatches the
    /// menu request itself instead of passing the click to a tool.</summary>
    public event EventHandler<OverlayContextRequest>? OverlayContextRequested;

    /// <summary>An overlay drag (move/resize) is in progress: tools yield.</summary>
    public bool IsOverlayDragging => _overlayDrag.IsDragging;

    /// <summary>Resize-edge mask at a screen point, for host cursor feedback;
    /// none off a resizable overlay.</summary>
    public OverlayResizeEdges OverlayResizeEdgesAt(Vector2d screenPt)
        => _overlayDrag.ResizeEdgesAt(Overlays, screenPt, Camera.WidthPx, Camera.HeightPx);

    ITool? _activeTool;
    bool _panning;
    Vector2d _panLast;

    /// <summary>Navigation settings used when the active tool does not consume
    /// an event: middle-button pan, wheel zoom and its factor.</summary>
    public NavigationOptions Navigation { get; } = new();

    /// <summary>Screen-space overlay move/resize; every mouse verb yields to an
    /// active drag so the map tool underneath stays inert.</summary>
    private readonly OverlayDragPass _overlayDrag = new();

    /// <summary>Active tool; null = no tool. Host-set.</summary>
    public ITool? ActiveTool
    {
        get => _activeTool;
        set
        {
            // Assigning the tool that is already active is a no-op, so its drag state survives and
            // it is not deactivated and re-activated.
            if (ReferenceEquals(_activeTool, value)) return;
            // The old tool is deactivated before the new one is activated, so the two are never
            // active at the same time.
            _activeTool?.Deactivate();
            _activeTool = value;
            _activeTool?.Activate(this);
        }
    }

    /// <summary>Host redraws only on this signal (ViewChanged).</summary>
    public void NotifyViewChanged() => ViewChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>Context request from tools.</summary>
    public void RequestContext(ContextRequest request)
        => ContextRequested?.Invoke(this, request);

    public void PointerDown(Vector2d screenPt, PointerButton button,
        InputModifiers modifiers, int clickCount = 1)
    {
        // Overlay hit test before the tool: a press on an overlay starts an
        // overlay drag and does not reach the active tool. Off overlays
        // behaviour is unchanged.
        if (button == PointerButton.Left)
        {
            // A left press that hits an overlay starts the drag and returns, so neither the active
            // tool nor the middle-button pan sees this press.
            var pressHit = _overlayDrag.PressHitTest(Overlays, screenPt,
                Camera.WidthPx, Camera.HeightPx);
            if (pressHit is not null)
            {
                _overlayDrag.Begin(pressHit, screenPt, Camera.WidthPx, Camera.HeightPx);
                return;
            }
        }
        else if (button == PointerButton.Right)
        {
            // Right click on an overlay opens its context menu.
            var hit = _overlayDrag.HitTest(Overlays, screenPt,
                Camera.WidthPx, Camera.HeightPx);
            if (hit is not null)
            {
                // A right click during an overlay drag cancels the drag before the menu request is
                // raised, so the menu never opens over a half-applied move.
                if (_overlayDrag.IsDragging) _overlayDrag.Cancel();
                OverlayContextRequested?.Invoke(this,
                    new OverlayContextRequest(hit, screenPt));
                return;
            }
        }

        var e = Enrich(screenPt, button, modifiers, clickCount);
        // A tool returning true consumes the press; middle-button panning starts only for presses
        // the tool yields.
        if (_activeTool?.OnPointerDown(e) == true) return;

        // Buttons yielded by the active tool: navigation polish.
        if (Navigation.EnableMiddleButtonPan && button == PointerButton.Middle)
        {
            _panning = true;
            _panLast = screenPt;
        }
    }

    public void PointerMove(Vector2d screenPt, PointerButton button,
        InputModifiers modifiers)
    {
        // An active overlay drag takes every mouse verb; the tool stays inert.
        if (_overlayDrag.IsDragging)
        {
            // While an overlay drag runs, moves update only the drag; tool and pan state stay
            // untouched.
            _overlayDrag.Update(screenPt);
            return;
        }

        var e = Enrich(screenPt, button, modifiers);
        if (_activeTool?.OnPointerMove(e) == true) return;
        if (_panning)
        {
            // The delta is taken from the last handled point and _panLast advances each move, so a
            // 3 px move followed by a 2 px move pans 5 px in total.
            Camera.PanByScreenDelta(screenPt.X - _panLast.X, screenPt.Y - _panLast.Y);
            _panLast = screenPt;
            NotifyViewChanged();
        }
    }

    public void PointerUp(Vector2d screenPt, PointerButton button, InputModifiers modifiers)
    {
        if (_overlayDrag.IsDragging)
        {
            // Any button's release ends an overlay drag, not only the left one.
            _overlayDrag.End(screenPt, Camera.WidthPx, Camera.HeightPx);
            return;
        }

        var e = Enrich(screenPt, button, modifiers);
        if (_activeTool?.OnPointerUp(e) == true)
        {
            // The pan flag is cleared even when the tool consumes the middle release, so a pan
            // cannot stay stuck on after its button is up.
            _panning &= button != PointerButton.Middle;
            return;
        }
        // Middle up ends the navigation pan.
        if (_panning && button == PointerButton.Middle)
            _panning = false;
    }

    /// <summary>Wheel: the active tool first, otherwise zoom towards the cursor.</summary>
    public void Wheel(Vector2d screenPt, double deltaNotches, InputModifiers modifiers)
    {
        var e = Enrich(screenPt, PointerButton.None, modifiers, 1, deltaNotches);
        if (_activeTool?.OnWheel(e) == true) return;
        // Zero notches return without zooming or raising ViewChanged.
        if (!Navigation.EnableWheelZoom || deltaNotches == 0) return;

        // The factor is raised to the notch count: a factor of 1.2 gives 1.44 for two notches and
        // 1/1.2 for minus one, so opposite turns cancel exactly.
        Camera.ZoomAtScreen(screenPt, Math.Pow(Navigation.WheelZoomFactor, deltaNotches));
        NotifyViewChanged();
    }

    /// <summary>Esc cancels a running overlay drag without applying it;
    /// keys otherwise reach the tool.</summary>
    public void KeyDown(Key key, InputModifiers modifiers, int nativeCode = 0)
    {
        // Only Esc is intercepted during an overlay drag; other keys still reach the tool.
        if (_overlayDrag.IsDragging && key == Key.Escape)
        {
            _overlayDrag.Cancel();
            return;
        }

        _activeTool?.OnKeyDown(new KeyEvent(key, modifiers, nativeCode));
    }

    public void KeyUp(Key key, InputModifiers modifiers, int nativeCode = 0)
        => _activeTool?.OnKeyUp(new KeyEvent(key, modifiers, nativeCode));

    /// <summary>
    /// The world point comes from the camera at the time of the event, so it reflects any pan or
    /// zoom already applied.
    /// </summary>
    PointerEvent Enrich(Vector2d screenPt, PointerButton button,
        InputModifiers modifiers, int clickCount = 1, double wheelDelta = 0)
        => new(screenPt, Camera.ScreenToWorld(screenPt), button, modifiers,
            clickCount, wheelDelta);
}
