/*
 * Partial of the 3D view form that saves and restores the camera orbit in a layout file, and
 * builds and refreshes the screen-space overlays drawn over the scene. SetupOverlays3D takes the
 * overlay collection from m_controller3D and adds the layer-label, title, subtitle, watermark,
 * legend, axes-gizmo, pivot-marker and color-bar overlays; SyncOverlays3D then pushes
 * camera-dependent geometry into them and does nothing until setup has run. Layer labels are drawn
 * through a SceneLabelsOverlay that calls back into DrawLayerLabels3D, which projects each label
 * through the camera with ProjectSceneText. The small types below hold label-drag state, restore
 * layer index ranges after a sweep, forward rendering to delegates, and handle pointer input by
 * passing left-button events to WinForms handlers or by panning the camera.
 */
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE.Properties;
using EVRALIX.Interfaces;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// 3D view window for model layers
    /// </summary>
    public partial class frmView3D : frmBase, IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
    {

        #region GL event handlers

        /// <summary>
        /// Write only the persisted camera subset (target, distance, yaw, pitch)
        /// </summary>
        private void WriteLayoutCamera(StreamWriter fo, string section)
        {
            // With no camera, none of the camera keys are written, so ReadLayoutCamera later finds
            // no distance and leaves the camera as it is.
            if (m_camera3D == null) return;
            fo.WriteLine("Camera.TargetX={0}", m_camera3D.Target.X);
            fo.WriteLine("Camera.TargetY={0}", m_camera3D.Target.Y);
            fo.WriteLine("Camera.TargetZ={0}", m_camera3D.Target.Z);
            fo.WriteLine("Camera.Distance={0}", m_camera3D.Distance);
            fo.WriteLine("Camera.Yaw={0}", m_camera3D.Yaw);
            fo.WriteLine("Camera.Pitch={0}", m_camera3D.Pitch);
        }

        /// <summary>
        /// Read only the persisted camera subset
        /// </summary>
        private void ReadLayoutCamera(IniFile fi, string section)
        {
            // Distance is the only key checked for presence: its NaN default means the section has
            // no saved camera and nothing is applied. The target, yaw and pitch keys default to 0
            // when they are missing.
            double dist = fi.ReadDouble(section, "Camera.Distance", double.NaN);
            if (double.IsNaN(dist) || m_camera3D == null) return;
            // ApplyOrbitState also refreshes the scene bounds and notifies the controller, so
            // restoring a layout updates the view right away.
            ApplyOrbitState(new EVRALIX.Visualization.Scene3D.CameraOrbitState(
                new OpenTK.Mathematics.Vector3d(
                    fi.ReadDouble(section, "Camera.TargetX", 0),
                    fi.ReadDouble(section, "Camera.TargetY", 0),
                    fi.ReadDouble(section, "Camera.TargetZ", 0)),
                dist,
                fi.ReadDouble(section, "Camera.Yaw", 0),
                fi.ReadDouble(section, "Camera.Pitch", 0)));
        }

        /// <summary>Normalized (pre-exaggeration) coords -> exaggerated world, via the legacy
        /// Viewer's exact transform: world = (pn - shift) / scale * exag.</summary>
        private OpenTK.Mathematics.Vector3d NormalizedToExaggeratedVc(OpenTK.Mathematics.Vector3 pn, OpenTK.Mathematics.Vector3d ex)
        {
            // Worked example on one axis: scale 2, shift 1, exaggeration 3 and a normalized value
            // of 5 give 3 / 2 * (5 - 1) = 6. The single-precision input is widened to double in
            // the arithmetic.
            OpenTK.Mathematics.Vector3d bs = m_viewer.Scale;
            OpenTK.Mathematics.Vector3d sh = m_viewer.Shift;
            return new OpenTK.Mathematics.Vector3d(
                ex.X / bs.X * (pn.X - sh.X),
                ex.Y / bs.Y * (pn.Y - sh.Y),
                ex.Z / bs.Z * (pn.Z - sh.Z));
        }

        /// <summary>
        /// Copies target, distance, yaw and pitch onto the camera, then resets SceneBounds from the
        /// viewer's current bounds. m_camera3D is dereferenced without a check, so callers must
        /// make sure it exists; ReadLayoutCamera does this before calling.
        /// </summary>
        private void ApplyOrbitState(EVRALIX.Visualization.Scene3D.CameraOrbitState state)
        {
            m_camera3D.Target = state.Target;
            m_camera3D.Distance = state.Distance;
            m_camera3D.Yaw = state.YawDegrees;
            m_camera3D.Pitch = state.PitchDegrees;
            m_camera3D.SceneBounds = ViewerBounds3d();
            // Notifying last lets the controller react to the fully updated camera; if there is no
            // controller, the camera changes but nothing is notified.
            m_controller3D?.NotifyViewChanged();
        }

        #endregion GL event handlers

        #region Overlays migration

        /// <summary>
        /// Create the retained overlays and attach pick-and-drag for comment
        /// labels. All per-viewport geometry happens in Sync.
        /// </summary>
        private void SetupOverlays3D()
        {
            // Guard that makes a repeated call a no-op, so the context-request handler is never
            // subscribed twice and overlays are never added twice.
            if (m_overlays3D != null) return;
            // The overlay collection belongs to the controller, so m_controller3D must be created
            // before this runs.
            m_overlays3D = m_controller3D.Overlays;
            m_controller3D.OverlayContextRequested += OnOverlayContextRequested3D;

            // This overlay holds no text of its own; every render calls DrawLayerLabels3D.
            m_labelsOverlay3D = new SceneLabelsOverlay(DrawLayerLabels3D);
            m_overlays3D.Add(m_labelsOverlay3D);

            m_titleOverlay3D = new EVRALIX.Visualization.Layers.Overlays.TextOverlay();
            m_subTitleOverlay3D = new EVRALIX.Visualization.Layers.Overlays.TextOverlay();
            m_overlays3D.Add(m_titleOverlay3D);
            m_overlays3D.Add(m_subTitleOverlay3D);

            m_watermarkOverlay3D = new EVRALIX.Visualization.Layers.Overlays.ImageOverlay();
            m_overlays3D.Add(m_watermarkOverlay3D);
            // A watermark is only requested when the parent form is frmMain; otherwise it is null
            // and the overlay stays hidden.
            Bitmap watermark = m_parent is frmMain ? DemoWatermark.WaterMark() : null;
            if (watermark != null)
            {
                m_watermarkOverlay3D.Image = MapLayerBridge.ToImageBuffer(watermark);
                // The height-to-width ratio is kept for WatermarkLayout; for example, a 200 by 100
                // pixel bitmap gives 0.5.
                m_watermarkAspect3D = (double)watermark.Height / (double)watermark.Width;
            }
            else
            {
                // A hidden watermark makes SyncWatermarkOverlay3D return at once, so its placement
                // is never computed.
                m_watermarkOverlay3D.Visible = false;
            }

            SetupLegendOverlay3D();

            m_axesGizmo3D = new EVRALIX.Visualization.Layers.Overlays.AxesGizmoOverlay();
            m_overlays3D.Add(m_axesGizmo3D);

            m_pivotMarker3D = new OrbitPivotMarkerOverlay();
            m_overlays3D.Add(m_pivotMarker3D);

            SetupColorBars3D();
            AttachComments3D();
        }

        /// <summary>
        /// Push per-viewport geometry into the overlays.
        /// </summary>
        private void SyncOverlays3D()
        {
            // Nothing is synced until SetupOverlays3D has assigned m_overlays3D.
            if (m_overlays3D == null) return;
            SyncTitleOverlays3D();
            SyncWatermarkOverlay3D();
            SyncLegendOverlay3D();
            SyncAxesGizmo3D();
            SyncPivotMarker3D();
            SyncColorBars3D();
        }

        private void SyncTitleOverlays3D()
        {
            TitleOverlaySync.Sync(m_titleOverlay3D, m_subTitleOverlay3D, m_viewSettings);
        }

        private void SyncWatermarkOverlay3D()
        {
            // Skips the work when there is no watermark image (overlay hidden) or no camera to
            // project with.
            if (m_watermarkOverlay3D == null || !m_watermarkOverlay3D.Visible || m_camera3D == null) return;
            // Client size is clamped to at least 1 pixel so a minimized or collapsed control still
            // gives a valid layout size.
            int width = Math.Max(glControl1.ClientRectangle.Width, 1);
            int height = Math.Max(glControl1.ClientRectangle.Height, 1);
            var bounds = m_viewer.Bounds;
            // The four corners of the viewer's XY bounds, at z = 0, are projected to screen, and
            // WatermarkLayout sizes the image from those screen points, the client size and the
            // saved aspect ratio.
            var layout = WatermarkLayout.Compute(new[]
            {
                m_camera3D.WorldToScreen(new OpenTK.Mathematics.Vector3d(bounds.Min.X, bounds.Min.Y, 0)),
                m_camera3D.WorldToScreen(new OpenTK.Mathematics.Vector3d(bounds.Max.X, bounds.Min.Y, 0)),
                m_camera3D.WorldToScreen(new OpenTK.Mathematics.Vector3d(bounds.Min.X, bounds.Max.Y, 0)),
                m_camera3D.WorldToScreen(new OpenTK.Mathematics.Vector3d(bounds.Max.X, bounds.Max.Y, 0)),
            }, width, height, m_watermarkAspect3D);
            // When no layout is returned, the watermark keeps its previous size and placement.
            if (!layout.HasValue) return;
            var (center, size) = layout.Value;
            m_watermarkOverlay3D.DisplaySize = size;
            // Placement is an offset from the client centre; for example, an 800 by 600 client
            // with layout centre (500, 200) gives offset (100, -100).
            m_watermarkOverlay3D.Placement = EVRALIX.Visualization.Overlays.OverlayPlacement.At(
                EVRALIX.Visualization.Overlays.OverlayAnchor.Center,
                center.X - width / 2d, center.Y - height / 2d);
        }

        private void SyncAxesGizmo3D()
        {
            if (m_axesGizmo3D == null) return;
            // Visibility follows IsDrawAxes on every sync; while hidden, the rest of the gizmo
            // state is left stale.
            m_axesGizmo3D.Visible = m_viewSettings.IsDrawAxes;
            if (!m_axesGizmo3D.Visible || m_camera3D == null) return;
            m_axesGizmo3D.ScalePx = m_viewSettings.AxesScale;
            m_axesGizmo3D.Placement = EVRALIX.Visualization.Overlays.OverlayPlacement.At(
                EVRALIX.Visualization.Overlays.OverlayAnchor.BottomLeft,
                m_viewSettings.AxesOffsetX, m_viewSettings.AxesOffsetY);
            // Each world axis is turned into a screen direction at the camera target, so the gizmo
            // turns with the view.
            m_axesGizmo3D.AxisX = AxisScreenDir3D(new OpenTK.Mathematics.Vector3d(1, 0, 0));
            m_axesGizmo3D.AxisY = AxisScreenDir3D(new OpenTK.Mathematics.Vector3d(0, 1, 0));
            m_axesGizmo3D.AxisZ = AxisScreenDir3D(new OpenTK.Mathematics.Vector3d(0, 0, 1));
        }

        /// <summary>Screen-space unit direction of a world axis, measured with a
        /// small step from the camera target.</summary>
        private OpenTK.Mathematics.Vector2d AxisScreenDir3D(OpenTK.Mathematics.Vector3d axisRaw)
        {
            // Measures the direction by projecting the target and a point a small step along the
            // axis, then normalizing the screen difference.
            OpenTK.Mathematics.Vector3d target = m_camera3D.Target;
            var bounds = ViewerBounds3d();
            double halfDiag = 0.5 * new OpenTK.Mathematics.Vector3d(
                bounds.Max.X - bounds.Min.X,
                bounds.Max.Y - bounds.Min.Y,
                bounds.Max.Z - bounds.Min.Z).Length;
            // The step is 0.1% of half the bounds diagonal; bounds of 1000 by 600 by 0 give a half
            // diagonal of about 583 and a step of about 0.58. Empty bounds fall back to a step of
            // 1.
            double step = halfDiag > 0 ? halfDiag * 0.001 : 1.0;
            OpenTK.Mathematics.Vector2d origin = m_camera3D.WorldToScreen(target);
            OpenTK.Mathematics.Vector2d dir = m_camera3D.WorldToScreen(target + axisRaw * step) - origin;
            double len = dir.Length;
            // Written as !(len > 1e-9) so that a NaN length also returns zero; a zero vector also
            // results when the axis points straight along the view direction.
            if (!(len > 1e-9)) return OpenTK.Mathematics.Vector2d.Zero;
            return dir / len;
        }

        private void SyncPivotMarker3D()
        {
            if (m_pivotMarker3D == null) return;
            // The marker is shown only while the controller reports an active orbit pivot;
            // otherwise ScreenPoint is null and the marker's Render draws nothing.
            if (m_camera3D != null && m_controller3D?.ActiveOrbitPivot is OpenTK.Mathematics.Vector3d pivot)
                m_pivotMarker3D.ScreenPoint = m_camera3D.WorldToScreen(pivot);
            else
                m_pivotMarker3D.ScreenPoint = null;
        }

        /// <summary>Project layer coordinates to screen pixels; returns null
        /// when the point cannot be projected.</summary>
        private OpenTK.Mathematics.Vector2d? ProjectSceneText(double x, double y, double z, ProjNet
            .CoordinateSystems.Transformations.ICoordinateTransformation toViewer)
        {
            // Only x and y go through the coordinate transformation into viewer coordinates; z is
            // passed through unchanged.
            if (m_camera3D == null) return null;
            var (wx, wy) = EVRALIX.Common.Mapping.Cartography.Transform(toViewer, x, y);
            OpenTK.Mathematics.Vector2d p;
            // A point that cannot be projected returns null, so the calling label code receives no
            // screen position for it.
            if (!m_camera3D.TryWorldToScreen(new OpenTK.Mathematics.Vector3d(wx, wy, z), out p))
                return null;
            return p;
        }

        private void DrawLayerLabels3D(EVRALIX.Visualization.Rendering.IRenderContext ctx)
        {
            // Only LabelLayer, BoundaryLayer and EE_CellIndices layers draw scene text; all other
            // layers, invisible layers and entries that are not Layer are skipped.
            if (m_camera3D == null || m_layers == null) return;
            for (int li = 0; li < m_layers.Count; li++)
            {
                var layer = m_layers[li] as EVRALIX.Common.ViewLayers.Layer;
                if (layer == null || !layer.IsVisible) continue;
                if (layer is LabelLayer labels)
                {
                    // LabelLayer refreshes its transformations against the current viewer before
                    // drawing; the other two layer kinds are drawn directly.
                    labels.UpdateTransformations(m_viewer);
                    labels.DrawSceneText(ctx,
                        new EVRALIX.Common.ViewLayers.SceneLabelBridge.Projector(
                            ProjectSceneText));
                }
                else if (layer is EVRALIX.EFDC.BoundaryLayer boundary)
                {
                    boundary.DrawSceneText(ctx,
                        new EVRALIX.Common.ViewLayers.SceneLabelBridge.Projector(
                            ProjectSceneText));
                }
                else if (layer is EVRALIX.EFDC.EE_CellIndices cell)
                {
                    cell.DrawSceneText(ctx,
                        new EVRALIX.Common.ViewLayers.SceneLabelBridge.Projector(
                            ProjectSceneText));
                }
            }
            // The drag guide is drawn after all layer labels in the same render pass.
            DrawLabelDragGuide3D(ctx);
        }

        // Label pick-and-drag
        private static readonly EVRALIX.Visualization.Styles.PenStyle s_labelGuidePen3D =
            new EVRALIX.Visualization.Styles.PenStyle(
                System.Drawing.Color.Black, 1f,
                EVRALIX.Visualization.Styles.LineDash.Dash);

        private static readonly EVRALIX.Visualization.Styles.SymbolStyle s_labelAnchorDot3D =
            new EVRALIX.Visualization.Styles.SymbolStyle(
                System.Drawing.Color.Red, SizePx: 8f,
                Shape: EVRALIX.Visualization.Styles.SymbolShape.Circle);

        // Temporarily sets an index sweep axis on the given layers; on dispose
        // the saved index ranges are restored and the layers rebuilt.
        private sealed class BlankingSweepScope : IDisposable
        {
            private readonly EVRALIX.Common.OpenGL.View3D m_viewer;
            private readonly Action m_redraw;
            private readonly List<(EVRALIX.EFDC_Layer Layer, int I1, int I2, int J1, int J2, int K1, int K2)> m_saved
                = new List<(EVRALIX.EFDC_Layer, int, int, int, int, int, int)>();

            /// <summary>
            /// Saves the six index bounds of each non-null layer before setting the sweep axis, so
            /// Dispose can put them back. A null sequence leaves the scope empty, and then Dispose
            /// only calls the redraw action.
            /// </summary>
            public BlankingSweepScope(IEnumerable<EVRALIX.EFDC_Layer> layers, int axis,
                EVRALIX.Common.OpenGL.View3D viewer, Action redraw)
            {
                m_viewer = viewer;
                m_redraw = redraw;
                if (layers == null) return;
                foreach (var l in layers)
                {
                    if (l == null) continue;
                    m_saved.Add((l, l.I1, l.I2, l.J1, l.J2, l.K1, l.K2));
                    l.IndexSweepAxis = axis;
                }
            }

            /// <summary>
            /// For each saved layer, clears the sweep axis (0), restores the saved bounds and
            /// rebuilds the 3D geometry at the layer's current time; the redraw action runs once,
            /// after all layers are rebuilt.
            /// </summary>
            public void Dispose()
            {
                foreach (var s in m_saved)
                {
                    var l = s.Layer;
                    l.IndexSweepAxis = 0;
                    l.I1 = s.I1; l.I2 = s.I2;
                    l.J1 = s.J1; l.J2 = s.J2;
                    l.K1 = s.K1; l.K2 = s.K2;
                    l.Update3D(m_viewer, l.Time, l.TimeIdx);
                }
                m_redraw?.Invoke();
            }
        }

        // State of an in-progress label drag in the 3D view.
        private sealed class LabelDrag3D
        {
            public EVRALIX.Common.ViewLayers.Layer Layer;
            public EVRALIX.Common.ViewLayers.TextLabel Label;
            public PointF StartOffset;
            public OpenTK.Mathematics.Vector2d StartScreen;
            public OpenTK.Mathematics.Vector2d AnchorScreen;
            public OpenTK.Mathematics.Vector2d StartCenter;
            public OpenTK.Mathematics.Vector2d CurrentScreen;
            public MouseEventArgs DownArgs;
            public bool Moving;
        }

        // ---- Scene-renderer draw layer --------------------------------
        // Map layer that forwards rendering to a supplied draw delegate.
        private sealed class SceneDrawLayer : EVRALIX.Visualization.Layers.MapLayer
        {
            /// <summary>
            /// The layer's only state is its name and the Draw delegate.
            /// </summary>
            public SceneDrawLayer(string name) => Name = name;

            public Action<EVRALIX.Visualization.Rendering.IRenderContext,
                          EVRALIX.Visualization.Rendering.IViewport> Draw { get; set; }

            /// <summary>
            /// If Draw is unset, rendering does nothing.
            /// </summary>
            public override void Render(EVRALIX.Visualization.Rendering.IRenderContext ctx,
                                        EVRALIX.Visualization.Rendering.IViewport view)
                => Draw?.Invoke(ctx, view);
        }

        #endregion
    }

    /// <summary>
    /// 3D-viewer overlay that forwards rendering to a supplied draw delegate
    /// (used for layer labels).
    /// </summary>
    internal sealed class SceneLabelsOverlay : EVRALIX.Visualization.Overlays.Overlay
    {
        private readonly Action<EVRALIX.Visualization.Rendering.IRenderContext> _draw;

        public SceneLabelsOverlay(Action<EVRALIX.Visualization.Rendering.IRenderContext> draw)
        {
            _draw = draw;
        }

        /// <summary>
        /// The viewport argument is not passed on; a null delegate draws nothing.
        /// </summary>
        public override void Render(EVRALIX.Visualization.Rendering.IRenderContext ctx,
                                    EVRALIX.Visualization.Rendering.IViewport view) => _draw?.Invoke(ctx);
    }

    /// <summary>
    /// 3D-viewer orbit-pivot marker: a small screen-space cross drawn at
    /// <see cref="ScreenPoint"/>.
    /// </summary>
    internal sealed class OrbitPivotMarkerOverlay : EVRALIX.Visualization.Overlays.Overlay
    {
        private static readonly EVRALIX.Visualization.Styles.PenStyle CrossPen =
            new EVRALIX.Visualization.Styles.PenStyle(
                System.Drawing.Color.FromArgb(230, 255, 217, 26), Width: 1.5f,
                Dash: EVRALIX.Visualization.Styles.LineDash.Solid);

        public System.Nullable<OpenTK.Mathematics.Vector2d> ScreenPoint { get; set; }
        /// <summary>
        /// Half-length of each cross arm in pixels; the default of 7 makes a cross 14 pixels wide
        /// and tall.
        /// </summary>
        public double ArmPx { get; set; } = 7.0;

        public override void Render(EVRALIX.Visualization.Rendering.IRenderContext ctx,
                                    EVRALIX.Visualization.Rendering.IViewport view)
        {
            // A null ScreenPoint hides the marker.
            if (ScreenPoint is not OpenTK.Mathematics.Vector2d p) return;
            // The points are read in pairs as two segments, one horizontal and one vertical,
            // through the point at z = 0.
            ctx.DrawSegments(new[]
            {
                new OpenTK.Mathematics.Vector3d(p.X - ArmPx, p.Y, 0),
                new OpenTK.Mathematics.Vector3d(p.X + ArmPx, p.Y, 0),
                new OpenTK.Mathematics.Vector3d(p.X, p.Y - ArmPx, 0),
                new OpenTK.Mathematics.Vector3d(p.X, p.Y + ArmPx, 0),
            }, CrossPen);
        }
    }

    /// <summary>
    /// Passthrough tool that forwards left-button pointer events to the
    /// supplied mouse handlers as WinForms mouse arguments.
    /// </summary>
    internal sealed class View3DPassthroughTool : EVRALIX.Visualization.Input.ToolBase
    {
        private readonly Action<MouseEventArgs> _down;
        private readonly Action<MouseEventArgs> _move;
        private readonly Action<MouseEventArgs> _up;

        public View3DPassthroughTool(Action<MouseEventArgs> down, Action<MouseEventArgs> move, Action<MouseEventArgs> up)
        {
            // All three handlers are required; a null handler fails at construction rather than on
            // the first event.
            _down = down ?? throw new ArgumentNullException(nameof(down));
            _move = move ?? throw new ArgumentNullException(nameof(move));
            _up = up ?? throw new ArgumentNullException(nameof(up));
        }

        public override string Name => "View3DLegacy";

        public override bool OnPointerDown(EVRALIX.Visualization.Input.PointerEvent e)
        {
            // Non-left buttons return false without calling the handler.
            if (e.Button != EVRALIX.Visualization.Input.PointerButton.Left)
                return false;
            _down(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerMove(EVRALIX.Visualization.Input.PointerEvent e)
        {
            // A move is forwarded only when the event reports the left button.
            if (e.Button != EVRALIX.Visualization.Input.PointerButton.Left)
                return false;
            _move(ToMouseArgs(e));
            return true;
        }

        public override bool OnPointerUp(EVRALIX.Visualization.Input.PointerEvent e)
        {
            if (e.Button != EVRALIX.Visualization.Input.PointerButton.Left)
                return false;
            _up(ToMouseArgs(e));
            return true;
        }

        private static MouseEventArgs ToMouseArgs(EVRALIX.Visualization.Input.PointerEvent e)
        {
            // The button is always reported as Left, the position is truncated to whole pixels,
            // and the wheel delta is 0.
            return new MouseEventArgs(
                System.Windows.Forms.MouseButtons.Left,
                e.ClickCount,
                (int)e.ScreenPoint.X,
                (int)e.ScreenPoint.Y,
                0);
        }
    }

    /// <summary>
    /// Pan tool: a left-drag pans the controller's camera by the screen delta
    /// scaled to world units at the camera target, then notifies the
    /// controller that the view changed.
    /// </summary>
    internal sealed class View3DPanTool : EVRALIX.Visualization.Input.ToolBase
    {
        private readonly EVRALIX.Visualization.Scene3D.Input.ViewController3D _controller;
        private bool _dragging;
        private OpenTK.Mathematics.Vector2d _last;

        public View3DPanTool(EVRALIX.Visualization.Scene3D.Input.ViewController3D controller)
        {
            _controller = controller ?? throw new ArgumentNullException(nameof(controller));
        }

        public override string Name => "View3DPan";

        /// <summary>
        /// Left-button down starts a drag and records the starting point for delta computation.
        /// </summary>
        public override bool OnPointerDown(EVRALIX.Visualization.Input.PointerEvent e)
        {
            if (e.Button != EVRALIX.Visualization.Input.PointerButton.Left) return false;
            _dragging = true;
            _last = e.ScreenPoint;
            return true;
        }

        public override bool OnPointerMove(EVRALIX.Visualization.Input.PointerEvent e)
        {
            if (!_dragging) return false;
            // Converts the pixel delta to world units at the camera target; for example, a 10
            // pixel drag to the right with 2 world units per pixel calls Pan(-20, 0).
            double wppx = _controller.Camera.WorldPerPixelAtTarget();
            double dxPx = e.ScreenPoint.X - _last.X;
            double dyPx = e.ScreenPoint.Y - _last.Y;
            // Only the X delta is negated; the Y delta is passed with its sign unchanged.
            _controller.Camera.Pan(-dxPx * wppx, dyPx * wppx);
            // Storing the current point makes each move apply only the increment since the
            // previous event.
            _last = e.ScreenPoint;
            _controller.NotifyViewChanged();
            return true;
        }

        public override bool OnPointerUp(EVRALIX.Visualization.Input.PointerEvent e)
        {
            // Only a left-button release ends the drag; other buttons return false while dragging
            // continues.
            if (!_dragging || e.Button != EVRALIX.Visualization.Input.PointerButton.Left) return false;
            _dragging = false;
            return true;
        }

        public override void Deactivate()
        {
            // Clearing the flag stops a later move from continuing a drag that was interrupted by
            // switching tools.
            _dragging = false;
            base.Deactivate();
        }
    }
}
