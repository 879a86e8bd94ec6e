/*
 * Connects a WinForms control to a 3D view controller for as long as the binder lives. Mouse,
 * wheel and key events are turned into controller calls with pixel positions as Vector2d and
 * buttons, modifiers and keys mapped through WinFormsInput. Resizes are passed on only when the
 * client area is non-empty, and overlay invalidation from the controller repaints the control.
 * Dispose removes exactly the handlers the constructor added.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Scene3D.Input;
using OpenTK.Mathematics;

namespace EVRALIX.EE
{
    /// <summary>
    /// Attaches the mouse, wheel and keyboard handlers of the 3D view's control and forwards them to
    /// its <see cref="ViewController3D"/>, as ViewControllerBinder does for the 2D controller; a
    /// resize of the control resizes the camera.
    /// </summary>
    public sealed class ViewController3DBinder : IDisposable
    {
        private readonly Control _control;
        private readonly ViewController3D _controller;
        /// <summary>
        /// Guards Dispose so that a second call does nothing.
        /// </summary>
        private bool _disposed;

        public ViewController3DBinder(Control control, ViewController3D controller)
        {
            _control = control;
            _controller = controller;
            control.MouseDown += OnMouseDown;
            control.MouseMove += OnMouseMove;
            control.MouseUp += OnMouseUp;
            control.MouseWheel += OnMouseWheel;
            control.KeyDown += OnKeyDown;
            control.Resize += OnResize;
            // Subscribing here ties the binder to both objects until Dispose unhooks it.
            controller.Overlays.OverlayInvalidated += OnOverlayInvalidated;
        }

        /// <summary>
        /// A repaint request only; the control redraws on its next paint cycle.
        /// </summary>
        private void OnOverlayInvalidated(object sender, EventArgs e) => _control.Invalidate();

        /// <summary>
        /// e.Clicks is passed on, letting the controller tell a double click from a single one.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
            => _controller.PointerDown(new Vector2d(e.X, e.Y), WinFormsInput.ToPointerButton(e.Button),
                WinFormsInput.ToModifiers(Control.ModifierKeys), e.Clicks);

        private void OnMouseMove(object sender, MouseEventArgs e)
            => _controller.PointerMove(new Vector2d(e.X, e.Y), WinFormsInput.ToPointerButton(e.Button),
                WinFormsInput.ToModifiers(Control.ModifierKeys));

        private void OnMouseUp(object sender, MouseEventArgs e)
            => _controller.PointerUp(new Vector2d(e.X, e.Y), WinFormsInput.ToPointerButton(e.Button),
                WinFormsInput.ToModifiers(Control.ModifierKeys));

        /// <summary>The delta is scaled to wheel notches (120 a notch gives 1.0).</summary>
        private void OnMouseWheel(object sender, MouseEventArgs e)
            => _controller.Wheel(new Vector2d(e.X, e.Y), e.Delta / (double)SystemInformation.MouseWheelScrollDelta,
                WinFormsInput.ToModifiers(Control.ModifierKeys));

        /// <summary>
        /// The mapped key and the raw key code are both sent, so keys WinFormsInput has no mapping
        /// for still reach the controller.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
            => _controller.KeyDown(WinFormsInput.ToKey(e.KeyCode), WinFormsInput.ToModifiers(e.Modifiers), (int)e.KeyCode);

        /// <summary>A zero width or height (a minimized window) is skipped.</summary>
        private void OnResize(object sender, EventArgs e)
        {
            if (_control.ClientSize.Width > 0 && _control.ClientSize.Height > 0)
                _controller.Resize(_control.ClientSize.Width, _control.ClientSize.Height);
        }

        public void Dispose()
        {
            if (_disposed) return;
            // Set before unhooking, so a repeated call returns at once.
            _disposed = true;
            _control.MouseDown -= OnMouseDown;
            _control.MouseMove -= OnMouseMove;
            _control.MouseUp -= OnMouseUp;
            _control.MouseWheel -= OnMouseWheel;
            _control.KeyDown -= OnKeyDown;
            _control.Resize -= OnResize;
            _controller.Overlays.OverlayInvalidated -= OnOverlayInvalidated;
        }
    }
}
