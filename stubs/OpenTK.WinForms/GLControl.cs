// Stand-in for OpenTK 4's WinForms GLControl, under both names the project uses:
// OpenTK.GLControl.GLControl (with every member the code calls) and OpenTK.WinForms.GLControl (derived
// from it). It hosts Debian's OpenTK 1.1 GLControl (libopentk1.1-cil) filling its client area: that one
// owns the real GL context (a compatibility context, whatever API/APIVersion/Profile/Flags ask for, which
// are kept as settings only) and its paint, mouse, key and drag events are raised as this control's own.
extern alias OpenTK1;

using OpenTK.Windowing.Common;
using SurfaceControl = OpenTK1::OpenTK.GLControl;
using GraphicsMode = OpenTK1::OpenTK.Graphics.GraphicsMode;

namespace OpenTK.GLControl
{
    /// <summary>A WinForms control that draws with OpenGL.</summary>
    public class GLControl : UserControl
    {
        private readonly SurfaceControl _surface;

        // Set while the surface's paint is raised as this control's, so this control's own paint
        // (its area is covered by the surface) raises no second Paint.
        private bool _paintingSurface;

        public GLControl()
        {
            // 32-bit colour, 24-bit depth and 8-bit stencil.
            _surface = new SurfaceControl(new GraphicsMode(32, 24, 8)) { Dock = DockStyle.Fill };
            _surface.Paint += (s, e) =>
            {
                _paintingSurface = true;
                try { OnPaint(e); }
                finally { _paintingSurface = false; }
            };
            _surface.MouseDown += (s, e) => OnMouseDown(e);
            _surface.MouseUp += (s, e) => OnMouseUp(e);
            _surface.MouseMove += (s, e) => OnMouseMove(e);
            _surface.MouseWheel += (s, e) => OnMouseWheel(e);
            _surface.MouseClick += (s, e) => OnMouseClick(e);
            _surface.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            _surface.MouseEnter += (s, e) => OnMouseEnter(e);
            _surface.MouseLeave += (s, e) => OnMouseLeave(e);
            _surface.MouseHover += (s, e) => OnMouseHover(e);
            _surface.Click += (s, e) => OnClick(e);
            _surface.DoubleClick += (s, e) => OnDoubleClick(e);
            _surface.KeyDown += (s, e) => OnKeyDown(e);
            _surface.KeyUp += (s, e) => OnKeyUp(e);
            _surface.KeyPress += (s, e) => OnKeyPress(e);
            _surface.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
            _surface.DragEnter += (s, e) => OnDragEnter(e);
            _surface.DragOver += (s, e) => OnDragOver(e);
            _surface.DragDrop += (s, e) => OnDragDrop(e);
            _surface.DragLeave += (s, e) => OnDragLeave(e);
            Controls.Add(_surface);
        }

        /// <summary>The graphics API asked for.</summary>
        public ContextAPI API { get; set; } = ContextAPI.OpenGL;

        /// <summary>The OpenGL version asked for.</summary>
        public Version APIVersion { get; set; } = new Version(3, 3, 0, 0);

        /// <summary>The context flags asked for.</summary>
        public ContextFlags Flags { get; set; } = ContextFlags.Default;

        /// <summary>The OpenGL profile asked for.</summary>
        public ContextProfile Profile { get; set; } = ContextProfile.Core;

        /// <summary>Whether the control redraws only on paint events rather than continuously.</summary>
        public bool IsEventDriven { get; set; } = true;

        /// <summary>A control whose context this one shares objects with (kept as a setting).</summary>
        public GLControl SharedContext { get; set; }

        /// <summary>Whether the control has a GL context that can be made current.</summary>
        public bool HasValidContext =>
            !IsDisposed && !_surface.IsDisposed && _surface.IsHandleCreated && _surface.Context != null;

        /// <summary>Whether the control is hosted by a designer.</summary>
        protected bool IsDesignMode => DesignMode;

        /// <summary>Makes the control's GL context current on this thread.</summary>
        public void MakeCurrent() => _surface.MakeCurrent();

        /// <summary>Shows what has been drawn since the last swap.</summary>
        public void SwapBuffers() => _surface.SwapBuffers();

        /// <summary>
        /// Creates the GL context with the handle, so a context that cannot be made throws from here;
        /// the surface is then hidden, so what this control paints itself shows.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            try
            {
                // Reading the handle creates the surface's window, and with it the context.
                _ = _surface.Handle;
            }
            catch
            {
                _surface.Visible = false;
                throw;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_paintingSurface || !_surface.Visible)
                base.OnPaint(e);
        }

        /// <summary>Paints the GL surface now, as a GLControl's Refresh does (the base one paints only this control).</summary>
        public override void Refresh()
        {
            base.Refresh();
            _surface.Refresh();
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            _surface.Invalidate();
        }

        protected override void OnCursorChanged(EventArgs e)
        {
            base.OnCursorChanged(e);
            _surface.Cursor = Cursor;
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            _surface.ContextMenuStrip = ContextMenuStrip;
        }

        public override bool AllowDrop
        {
            get => base.AllowDrop;
            set
            {
                base.AllowDrop = value;
                _surface.AllowDrop = value;
            }
        }
    }
}

namespace OpenTK.WinForms
{
    /// <summary>A WinForms control that draws with OpenGL.</summary>
    public class GLControl : OpenTK.GLControl.GLControl
    {
    }
}
