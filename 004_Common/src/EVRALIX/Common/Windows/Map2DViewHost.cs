using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Input.Tools;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;
using OpenTK.GLControl;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using Bounds2d = EVRALIX.Visualization.Geometry.Bounds2d;
using MouseMode = EVRALIX.Common.OpenGL.MouseMode;

namespace EVRALIX.Common.Windows
{
    /// <summary>
    /// Owns the OpenGL viewer, visualization <see cref="ViewController"/>, and WinForms input
    /// binder for a 2D map session. Exposes view operations (zoom, pan, resize, render) so callers
    /// (WinProSuite, UgsViewer, …) do not drive a bespoke <c>Visualization.Navigator</c>.
    /// <para>
    /// <see cref="ViewController.ActiveTool"/> is the session-owned <see cref="NavigationChordTool"/>
    /// (right-drag zoom-box, middle-drag pan); <see cref="FallbackTool"/> is the tool's inner body
    /// (e.g. <see cref="SelectTool"/> producing true box-selection `IResult&lt;ArrayList&gt;`).
    /// </para>
    /// </summary>
    public sealed class Map2DViewHost : IDisposable
    {
        /// <summary>
        /// Alpha 0 with full RGB gives fully transparent white as the default clear color.
        /// </summary>
        public static readonly Color DefaultBackground = Color.FromArgb(0, 255, 255, 255);

        private readonly GLControl m_surface;
        private readonly View2D m_viewer;
        private readonly PanTool m_panTool = new PanTool();
        private readonly ZoomBoxTool m_zoomTool = new ZoomBoxTool();
        private ViewController m_controller;
        private ViewControllerBinder m_binder;
        private NavigationChordTool m_chord;
        private MapScene m_scene;

        /// <summary>Clear color for OpenGL frames (zero-alpha white for ArcMap-style print background).</summary>
        public Color Background { get; set; } = DefaultBackground;

        public Map2DViewHost(GLControl surface, View2D viewer)
        {
            m_surface = surface ?? throw new ArgumentNullException("surface");
            m_viewer = viewer ?? throw new ArgumentNullException("viewer");
            // Releases the viewer's renderer for this surface once the control's native handle is
            // destroyed.
            m_surface.HandleDestroyed += delegate { MapLayerBridge.ReleaseSurfaceRenderer(m_viewer, m_surface); };
        }

        /// <summary>Invoked once when <see cref="Initialize"/> runs to build the visualization <see cref="MapScene"/>.</summary>
        public Func<Camera2D, MapScene> SceneFactory { get; set; }

        /// <summary>
        /// Invoked immediately before each GL frame when the upper hosts synchronize raster/vector layers
        /// with <see cref="LayerBridge"/> from their <see cref="ILayersManager"/>.
        /// </summary>
        public Action SyncScene { get; set; }

        /// <summary>
        /// Body for the chord's right-button mode; session calls <see cref="UseTool"/> to swap in
        /// <see cref="NavigationChordTool"/> (always after zoom / pan) or none for select.
        /// </summary>
        public ITool FallbackTool { get; set; }

        /// <summary>Map-layer raster / overlay / scene: viewer <c>From</c> → controller coordinates.</summary>
        public ICoordinateTransformation ToViewer { get; set; }

        /// <summary>Map-layer raster / overlay / scene: controller coordinates → viewer <c>To</c>.</summary>
        public ICoordinateTransformation FromViewer { get; set; }

        /// <summary>When set, navigation and tool wheel zoom require this to return <c>true</c> (e.g. polygon redo blocked).</summary>
        public Func<bool> CanChangeView { get; set; }

        /// <summary>Raised after camera changes so callers can refresh scale status.</summary>
        public event EventHandler ViewChanged;

        public View2D Viewer => m_viewer;

        public MapScene Scene => m_scene;

        public ViewController Controller => m_controller;

        public void Initialize()
        {
            // Runs only once. A second call keeps the existing controller, chord, binder and
            // scene, and does not call SceneFactory again.
            if (m_controller != null)
                return;

            Rectangle client = m_surface.ClientRectangle;
            // A minimized or not-yet-laid-out control can report a 0×0 client area, so each pixel
            // size is clamped to at least 1.
            var camera = new Camera2D(ViewerBox(), Math.Max(client.Width, 1), Math.Max(client.Height, 1));
            m_controller = new ViewController(camera);
            m_controller.Navigation.WheelZoomFactor = 0.9;
            // The chord takes FallbackTool's value at this moment. A later assignment to
            // FallbackTool reaches the chord only through UseTool.
            m_chord = new NavigationChordTool { Inner = FallbackTool };
            m_controller.ActiveTool = m_chord;
            m_controller.ViewChanged += OnControllerViewChanged;
            m_binder = new ViewControllerBinder(m_surface, m_controller);
            // The scene shares the controller's camera. It stays null when SceneFactory is unset,
            // and RenderFrame then draws nothing.
            m_scene = SceneFactory?.Invoke(camera);
        }

        public Bounds2d ViewerBox()
        {
            var bounds = m_viewer.Bounds;
            return new Bounds2d(bounds.Min.X, bounds.Min.Y, bounds.Max.X, bounds.Max.Y);
        }

        private void OnControllerViewChanged(object sender, EventArgs e)
        {
            if (m_controller == null)
                return;
            // Here the controller camera leads: its view box is copied into the viewer bounds
            // before SetView, then listeners are notified and the surface repaints.
            Bounds2d vb = m_controller.Camera.ViewBox;
            m_viewer.Bounds.SetLimX(vb.MinX, vb.MaxX);
            m_viewer.Bounds.SetLimY(vb.MinY, vb.MaxY);
            UpdateView();
            ViewChanged?.Invoke(this, EventArgs.Empty);
            m_surface.Invalidate();
        }

        /// <summary>
        /// Null is ignored. Before Initialize only the viewer bounds change, because there is no
        /// camera to update yet.
        /// </summary>
        public void SetViewerBounds(EVRALIX.Bounds bounds)
        {
            if (bounds == null)
                return;
            m_viewer.Bounds.Assign(bounds);
            m_controller?.Camera.SetViewBox(new Bounds2d(bounds.Min.X, bounds.Min.Y, bounds.Max.X, bounds.Max.Y));
            UpdateView();
            ViewChanged?.Invoke(this, EventArgs.Empty);
            m_surface.Invalidate();
        }

        public void UpdateView() => m_viewer.SetView(m_surface.ClientRectangle);

        public void HandleSurfaceResize()
        {
            // Makes this surface's GL context current before the viewport is recomputed for the
            // new client size.
            m_surface.MakeCurrent();
            UpdateView();
            m_surface.Invalidate();
        }

        public void RenderFrame()
        {
            if (m_scene == null)
                return;

            m_surface.MakeCurrent();
            // While an overlay is being dragged, world invalidation and layer sync are skipped, so
            // drag frames only redraw. Both resume once the drag ends.
            if (m_controller == null || !m_controller.IsOverlayDragging)
            {
                m_scene.InvalidateWorld();
                SyncScene?.Invoke();
            }

            MapLayerBridge.TryRenderFrame(m_viewer, m_scene, Background);
            m_surface.SwapBuffers();
        }

        /// <summary>Delta in normalized screen space (0..1) expand(+)/shrink(-) four sides, matching legacy <c>Navigator.ChangeZoom</c>.</summary>
        public void ChangeZoom(float sx1, float sy1, float sx2, float sy2)
        {
            // When the veto returns false, bounds stay unchanged and ViewChanged is not raised.
            if (CanChangeView != null && !CanChangeView())
                return;
            // Offsets are applied in controller coordinates and then mapped back. For example, X
            // 0..1000 with sx1 = 0.1 and sx2 = -0.1 becomes 100..900.
            Bounds viewerBounds = m_viewer.Bounds.Transform(FromViewer);
            double minX = viewerBounds.Min.X, minY = viewerBounds.Min.Y,
                   maxX = viewerBounds.Max.X, maxY = viewerBounds.Max.Y;
            double spanX = maxX - minX, spanY = maxY - minY;

            viewerBounds.Min.Assign(minX + sx1 * spanX, minY + sy1 * spanY, -1);
            viewerBounds.Max.Assign(maxX + sx2 * spanX, maxY + sy2 * spanY, -1);

            SetViewerBounds(viewerBounds.Transform(ToViewer));
        }

        public bool TryHandleNavigationKey(Keys keyData)
        {
            switch (keyData)
            {
                // Both edges move by the same 20% of the span, so this pans without resizing.
                // Shift+Right on X 0..1000 gives 200..1200.
                case Keys.Shift | Keys.Up:
                    ChangeZoom(0F, 0.2F, 0F, 0.2F);
                    return true;
                case Keys.Shift | Keys.Down:
                    ChangeZoom(0F, -0.2F, 0F, -0.2F);
                    return true;
                case Keys.Shift | Keys.Left:
                    ChangeZoom(-0.2F, 0F, -0.2F, 0F);
                    return true;
                case Keys.Shift | Keys.Right:
                    ChangeZoom(0.2F, 0F, 0.2F, 0F);
                    return true;
                // Unhandled keys return false so the caller can process them.
                default:
                    return false;
            }
        }

        public void UseTool(MouseMode mode)
        {
            if (m_chord == null)
                return;
            // Any mode other than Zoom or Pan restores FallbackTool. Before Initialize the call
            // has no effect.
            m_chord.Inner = mode switch
            {
                MouseMode.Zoom => m_zoomTool,
                MouseMode.Pan => m_panTool,
                _ => FallbackTool,
            };
        }

        /// <summary>
        /// Active right-drag rectangle in controller-screen coordinates (origin top-left, Y down) — for
        /// XOR rubber-band painting on <c>panel.MapControl</c>. Returns <c>null</c> when no drag is active.
        /// </summary>
        public (Vector2d start, Vector2d current)? DragRectangleScreen()
        {
            // Chord-delegated tools expose the rectangle via the chord; direct tool use also surfaces it.
            return m_chord?.DragRectangle ?? m_zoomTool.DragRectangle;
        }

        /// <summary>
        /// Only the input binder is released, so calling this twice does no harm. The surface,
        /// viewer and controller subscription remain.
        /// </summary>
        public void Dispose()
        {
            m_binder?.Dispose();
            m_binder = null;
        }
    }
}
