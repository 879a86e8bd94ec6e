/*
 * Forwards a WinForms control's mouse, wheel, key and resize events to a ViewController,
 * converting positions, buttons, modifiers and keys through WinFormsInput. The constructor
 * attaches every handler, and Dispose detaches the same set, including the overlay invalidation
 * handler that repaints the control. Pointer move and release also recompute the resize cursor
 * from the overlay edges under the pointer. Resize forwards the control's client size to the
 * camera only when both dimensions are positive.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Overlays;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Hosting.WinForms;

/// <summary>
/// Attaches mouse, wheel, and keyboard handlers to a WinForms control and
/// forwards them to a <see cref="ViewController"/>. It also owns the
/// control's cursor updates as the pointer moves.
/// </summary>
public sealed class ViewControllerBinder : IDisposable
{
    private readonly Control _control;
    private readonly ViewController _controller;
    private readonly OverlayResizeCursor _resizeCursor;
    /// <summary>
    /// The first Dispose call sets this flag, so any later call returns without detaching the
    /// handlers again.
    /// </summary>
    private bool _disposed;

    public ViewControllerBinder(Control control, ViewController controller)
    {
        _control = control;
        _controller = controller;
        _resizeCursor = new OverlayResizeCursor(control);

        control.MouseDown += OnMouseDown;
        control.MouseMove += OnMouseMove;
        control.MouseUp += OnMouseUp;
        control.MouseLeave += OnMouseLeave;
        control.MouseWheel += OnMouseWheel;
        control.KeyDown += OnKeyDown;
        control.KeyUp += OnKeyUp;
        control.Resize += OnResize;

        // The controller has no access to a Control, so it signals a repaint
        // through its OverlayInvalidated event instead.
        controller.Overlays.OverlayInvalidated += OnOverlayInvalidated;
    }

    private void OnOverlayInvalidated(object? sender, EventArgs e) => _control.Invalidate();

    /// <summary>
    /// MouseEventArgs carries no modifier state, so the modifiers come from Control.ModifierKeys at
    /// the time of the event. e.Clicks passes the click count, for example 2 on a double-click.
    /// </summary>
    private void OnMouseDown(object? sender, MouseEventArgs e)
        => _controller.PointerDown(
            new Vector2d(e.X, e.Y),
            WinFormsInput.ToPointerButton(e.Button),
            WinFormsInput.ToModifiers(Control.ModifierKeys),
            e.Clicks);

    private void OnMouseMove(object? sender, MouseEventArgs e)
    {
        var p = new Vector2d(e.X, e.Y);
        _controller.PointerMove(p, WinFormsInput.ToPointerButton(e.Button), WinFormsInput.ToModifiers(Control.ModifierKeys));
        UpdateResizeCursor(p, e.Button);
    }

    private void OnMouseUp(object? sender, MouseEventArgs e)
    {
        var p = new Vector2d(e.X, e.Y);
        _controller.PointerUp(p, WinFormsInput.ToPointerButton(e.Button), WinFormsInput.ToModifiers(Control.ModifierKeys));
        // MouseButtons.None is passed after a release, so the cursor shows hover edges regardless
        // of which button was just released.
        UpdateResizeCursor(p, MouseButtons.None);
    }

    private void OnMouseLeave(object? sender, EventArgs e) => _resizeCursor.Restore();

    /// <summary>
    /// Shows the resize cursor for the overlay edges under the pointer while no
    /// button is held or an overlay is being dragged; otherwise restores the default.
    /// </summary>
    private void UpdateResizeCursor(Vector2d pt, MouseButtons buttons)
    {
        // A drag with a button held keeps edge lookup only while an overlay is being dragged. Any
        // other drag clears the edges.
        var edges = buttons == MouseButtons.None || _controller.IsOverlayDragging
            ? _controller.OverlayResizeEdgesAt(pt)
            : OverlayResizeEdges.None;
        _resizeCursor.Update(edges);
    }

    /// <summary>
    /// The raw delta is divided by SystemInformation.MouseWheelScrollDelta to give notches. With
    /// the usual 120, a delta of -240 gives -2.0, and a fine-grained wheel delta of 30 gives 0.25.
    /// </summary>
    private void OnMouseWheel(object? sender, MouseEventArgs e)
        => _controller.Wheel(
            new Vector2d(e.X, e.Y),
            e.Delta / (double)SystemInformation.MouseWheelScrollDelta,
            WinFormsInput.ToModifiers(Control.ModifierKeys));

    /// <summary>
    /// The raw key code is passed as an int next to the mapped key, so keys that map to Key.Unknown
    /// stay distinguishable.
    /// </summary>
    private void OnKeyDown(object? sender, KeyEventArgs e)
        => _controller.KeyDown(
            WinFormsInput.ToKey(e.KeyCode),
            WinFormsInput.ToModifiers(e.Modifiers),
            (int)e.KeyCode);

    private void OnKeyUp(object? sender, KeyEventArgs e)
        => _controller.KeyUp(
            WinFormsInput.ToKey(e.KeyCode),
            WinFormsInput.ToModifiers(e.Modifiers),
            (int)e.KeyCode);

    private void OnResize(object? sender, EventArgs e)
    {
        // Zero-sized client areas, such as 0x0 when the form is minimized, are skipped, so the
        // camera is only ever resized to positive dimensions.
        if (_control.ClientSize.Width > 0 && _control.ClientSize.Height > 0)
        {
            _controller.Camera.Resize(_control.ClientSize.Width, _control.ClientSize.Height);
            _controller.NotifyViewChanged();
        }
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;

        // These remove the same handler delegates the constructor added, so the control and the
        // overlay event stop calling into this binder.
        _control.MouseDown -= OnMouseDown;
        _control.MouseMove -= OnMouseMove;
        _control.MouseUp -= OnMouseUp;
        _control.MouseLeave -= OnMouseLeave;
        _control.MouseWheel -= OnMouseWheel;
        _control.KeyDown -= OnKeyDown;
        _control.KeyUp -= OnKeyUp;
        _control.Resize -= OnResize;
        _controller.Overlays.OverlayInvalidated -= OnOverlayInvalidated;
    }
}
