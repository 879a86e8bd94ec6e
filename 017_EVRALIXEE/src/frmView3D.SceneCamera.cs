using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Graphics;
using System.Dynamic;
using System.IO;
using System.Linq;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.OpenGL;
using System.Threading;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Text;
using Sentry;
using EVRALIX.Common;
using EVRALIX.Visualization.Scene3D.Input;
using EVRALIX.Visualization.Scene3D;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;

using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.EE
{
    public partial class frmView3D : frmBase, IFormTimeUpdater, IView3DLayoutHost, IViewLayoutHost, IView3DLayerFactory, IViewLayerFactory
    {
        #region Interactive layer drag (3D)

        /// <summary>
        /// Topmost <em>interactive</em> drawable 3D map label (a
        /// <see cref="BoundaryLayer"/> or a committed
        /// <see cref="LabelLayer"/>) under the screen point, or <c>null</c>. The
        /// label's placed screen-space text bounds are recorded by the text rasterizer
        /// each frame, so this hit-test works for the 3D perspective pass without the
        /// 72 px/inch <c>ProcessPoint</c> unit conversion. Only editable, visible,
        /// labelled layers qualify.
        /// </summary>
        private (Layer Layer, TextLabel Label)? FindDraggableLabelAt3D(Vector2d screen)
        {
            if (m_layers == null) return null;
            // Layers are scanned from the end of the list and the first hit returns, so the layer
            // latest in the list wins over those beneath it.
            for (int li = m_layers.Count - 1; li >= 0; li--)
            {
                if (!(m_layers[li] is Layer layer)) continue;
                bool drawable = layer is BoundaryLayer || layer is LabelLayer;
                if (!drawable || !layer.IsEditable || !IsEffectivelyVisible(layer)
                    || !layer.IsLabeled || layer.Labels == null) continue;
                var labels = layer.Labels.Labels;
                // Labels are scanned in reverse for the same reason: the first hit found is
                // returned.
                for (int li2 = labels.Count - 1; li2 >= 0; li2--)
                {
                    TextLabel label = labels[li2];
                    // A label with no recorded quad this frame cannot be hit and is skipped.
                    TextQuad? q = label?.PlacedQuadPx;
                    // The 2 px argument widens the hit test around the placed text box.
                    if (q is TextQuad quad && LabelDragGeometry.Contains(quad, screen, 2d))
                        return (layer, label);
                }
            }
            return null;
        }

        /// <summary>
        /// Mouse-down hook: if the press lands on a draggable label (and no scene tool
        /// is active), record a pending drag instead of routing to the legacy
        /// selection/action handling. The original down is preserved so a plain click
        /// can replay it. Any held modifier key passes through to the legacy handling.
        /// </summary>
        private bool LabelDragDown3D(MouseEventArgs e)
        {
            if (!gl_loaded || m_selectObject || e.Button != MouseButtons.Left) return false;
            // Any held modifier leaves the press entirely to the legacy handling.
            if (ModifierKeys != Keys.None) return false;

            var screen = new Vector2d(e.X, e.Y);
            var hit = FindDraggableLabelAt3D(screen);
            if (hit == null) return false;

            TextQuad? quad = hit.Value.Label.PlacedQuadPx;
            if (quad is null) return false;

            base.Select();   // focus the view on press
            // The start offset and press point are captured once, and every move is computed from
            // them.
            m_labelDrag3D = new LabelDrag3D
            {
                Layer = hit.Value.Layer,
                Label = hit.Value.Label,
                StartOffset = hit.Value.Label.Offset,
                StartScreen = screen,
                CurrentScreen = screen,
                // Pivot on the leader dot (where the text points), not the box center.
                AnchorScreen = LabelDragGeometry.Anchor(quad.Value,
                    Common.ViewLayers.MapLayerBridge.ToTextStyle(hit.Value.Label.Style).Align,
                    hit.Value.Label.Offset, hit.Value.Label.Angle),
                StartCenter = LabelDragGeometry.Center(quad.Value),
                DownArgs = e
            };
            return true;   // swallow the down: don't start selection rubber-banding
        }

        /// <summary>
        /// Mouse-move hook for an in-flight label drag: once past a small threshold,
        /// move the label (tracked on <see cref="TextLabel.Offset"/> — a screen-pixel
        /// displacement) and repaint. Visual offset only — no persist mid-drag.
        /// </summary>
        private bool LabelDragMove3D(MouseEventArgs e)
        {
            if (m_labelDrag3D is not { } drag) return false;   // not dragging: fall through

            var cur = new Vector2d(e.X, e.Y);
            // The delta is measured from the press, not from the previous move, so the offset is
            // always StartOffset plus one conversion and rounding never accumulates across moves.
            Vector2d deltaPx = cur - drag.StartScreen;
            // The 3 px threshold applies only until the drag starts. Once Moving is set, returning
            // within 3 px still moves the label, and release commits instead of replaying a click.
            if (!drag.Moving && deltaPx.Length < 3d)
                return true;   // swallow sub-threshold jitter

            drag.Moving = true;
            drag.CurrentScreen = cur;   // the drag guide draws the anchor→label line from this

            // Screen-pixel displacement -> label Offset, un-rotating through the
            // placement angle. Pure delta math lets the mouse track 1:1.
            PointF off = LabelDragGeometry.ScreenDeltaToOffset(deltaPx.X, deltaPx.Y, drag.Label.Angle);
            drag.Label.Offset = new PointF(drag.StartOffset.X + off.X, drag.StartOffset.Y + off.Y);

            glControl1.Cursor = Cursors.SizeAll;
            // The offsets are shown rounded to whole pixels.
            toolStripStatusLabel1.Text = $"Label offset from its anchor (dot): " +
                $"{drag.Label.Offset.X:F0}, {drag.Label.Offset.Y:F0} px (+X right, +Y up). " +
                $"Release to place.";
            glControl1.Invalidate();
            return true;
        }

        /// <summary>
        /// Mouse-up hook: commit a moved drag by persisting the dragged label (a
        /// label offset override for boundary layers, or re-drawing a committed label
        /// layer); otherwise replay the original down so a plain click behaves as if
        /// no interactive layer were present.
        /// </summary>
        private bool LabelDragUp3D(MouseEventArgs e)
        {
            if (m_labelDrag3D is not { } drag) return false;
            // The drag state is cleared before committing or replaying, so a failure in either
            // step cannot leave a stale drag that swallows later moves.
            m_labelDrag3D = null;
            glControl1.Cursor = Cursors.Default;

            if (drag.Moving)
            {
                // FindDraggableLabelAt3D returns only these two layer types, so no other case is
                // needed.
                switch (drag.Layer)
                {
                    case BoundaryLayer boundary:
                        // A boundary layer stores the new offset as an override for this label.
                        boundary.SetLabelOffset(drag.Label, drag.Label.Offset);
                        break;
                    case LabelLayer _:
                        drag.Layer.ReDraw();   // re-bake vertices into the edited label's screen offset
                        break;
                }
                glControl1.Invalidate();
                return true;
            }

            // A click, not a drag: replay the down and deliver the up so
            // selection / measure-click / panel-click flow normally.
            Legacy3DMouseDown(glControl1, drag.DownArgs);
            Legacy3DMouseUp(glControl1, e);
            return true;
        }

        /// <summary>
        /// Drag guide for a moving label: a dot marking the label's <em>anchor</em>
        /// (its leader/arrow tail) connected to the label's current center by a line.
        /// The center is rebuilt as <c>StartCenter + (CurrentScreen − StartScreen)</c>,
        /// so the guide tracks the rendered text 1:1. Drawn in flat screen pixels.
        /// </summary>
        private unsafe void DrawLabelDragGuide3D(IRenderContext ctx)
        {
            // The guide appears only after the drag passes the move threshold, so a plain click
            // draws nothing.
            if (m_labelDrag3D is not { } d || !d.Moving) return;

            // For example, StartCenter (100,50), StartScreen (90,40) and CurrentScreen (120,45)
            // give a center of (130,55).
            Vector2d center = d.StartCenter + (d.CurrentScreen - d.StartScreen);
            // The points live on the stack, so no heap allocation happens per frame. The spans are
            // valid only inside this call.
            Vector3d* pts = stackalloc Vector3d[2];
            pts[0] = new Vector3d(d.AnchorScreen.X, d.AnchorScreen.Y, 0);
            pts[1] = new Vector3d(center.X, center.Y, 0);
            ctx.DrawPolyline(new ReadOnlySpan<Vector3d>(pts, 2), in s_labelGuidePen3D);

            Vector3d* a = stackalloc Vector3d[1];
            a[0] = new Vector3d(d.AnchorScreen.X, d.AnchorScreen.Y, 0);
            ctx.DrawPoints(new ReadOnlySpan<Vector3d>(a, 1), in s_labelAnchorDot3D);
        }

        #endregion

        #region View layout host (seam for IView3DLayoutHost)

        // Explicit implementations keep the View3D-scoped serializer seam off the
        // concrete form's surface.

        /// <summary>The layout serializer's shared persistence seam.</summary>
        private View3DLayoutSerializer LayoutSerializer =>
            m_layoutSerializer ??= new View3DLayoutSerializer(this, this);

        Form IViewLayoutHost.Window => this;
        ViewLayerPanel IViewLayoutHost.LayerControl => layerControl1;
        LayerManager IViewLayoutHost.Layers => m_layers;
        EVRALIX.Common.ViewSettings IViewLayoutHost.ViewSettings => m_viewSettings;
        EVRALIX.Common.OpenGL.Viewer IViewLayoutHost.Viewer => m_viewer;
        Control IViewLayoutHost.ViewSurface => glControl1;
        TimeControl IViewLayoutHost.TimeControl => timeControl1;
        List<TimeFrame> IViewLayoutHost.TimeFrames => m_frames;
        Label IViewLayoutHost.CellInfoLabel => lblCellInfo;
        Model IViewLayoutHost.Model => m_model;
        ModelManager IViewLayoutHost.Manager => m_manager;
        void IViewLayoutHost.ReDraw() => ReDraw(false);
        void IViewLayoutHost.UpdateTimeFrames(bool global, double time) => UpdateTimeFrames(global, time);
        void IViewLayoutHost.GetLayerTimes(EFDC_Layer layer, double time, out int timeIdx, out double curTime) =>
            GetLayerTimes(layer, time, out timeIdx, out curTime);

        EVRALIX.Common.OpenGL.View3D IView3DLayoutHost.Viewer => m_viewer;
        EE_Legend? IView3DLayoutHost.Legend => m_legend;
        void IView3DLayoutHost.WriteLegendCtl(StreamWriter fo) => WriteLegendCtl3D(fo);
        EVRALIX.Common.Graphics.Controls.MapCommentHost? IView3DLayoutHost.Comments => MapComments3D;
        void IView3DLayoutHost.ReadLegendIni(IniFile fi, string section, string prefix) =>
            ReadLegendIni3D(fi, section, prefix);
        void IView3DLayoutHost.WriteLayoutCamera(StreamWriter fo, string section) => WriteLayoutCamera(fo, section);
        void IView3DLayoutHost.ReadLayoutCamera(IniFile fi, string section) => ReadLayoutCamera(fi, section);
        void IView3DLayoutHost.RefreshSceneLight() => RefreshSceneLight();
        void IView3DLayoutHost.UnhostColorBars() => UnhostColorBars3D();
        void IView3DLayoutHost.CheckLayerControlPosition() => QA_CheckLayerControlPosition();
        void IView3DLayoutHost.ResetControls() => ResetControls();

        #endregion

        #region View layer factory (seam for IView3DLayerFactory)

        // Explicit implementations keep the View3D-scoped layer-loading seam off the
        // concrete form's surface.
        CoordinateSystem? IViewLayerFactory.ModelCoordSys => _modelCoordSys;
        EventHandler<EventArgs> IViewLayerFactory.ViewExtentHandler => Layer_ViewExtent;
        EventHandler IViewLayerFactory.EditLayerHandler => EditLayer_Click;
        EVRALIX.Bounds IView3DLayerFactory.ModelBounds => m_bounds;

        #endregion

        #region View3D Legend (VisualizationEngine overlay)
        // The 3D view renders the legend as a VisualizationEngine LegendOverlay drawn
        // over the 3D scene, so it shows up while the 3D map is displayed.

        /// <summary>Builds the draggable 3D legend overlay, once, when the overlays exist.</summary>
        private void SetupLegendOverlay3D()
        {
            // This only builds once, and it does nothing until the overlay stack exists, so it is
            // safe to call repeatedly.
            if (m_legendOverlay3D != null || m_overlays3D == null) return;
            m_legendOverlay3D = new LegendOverlay
            {
                Draggable = true,
                Visible = m_legend?.Visible ?? true,
                TextMeasurer = m_legendTextRasterizer3D
            };
            // A placement read from the layout before the overlay existed is applied here.
            // Otherwise the default box is used.
            m_legendOverlay3D.Placement = m_legendPlacementSet3D ? m_legendPlacement3D : DefaultLegendPlacement3D();
            m_overlays3D.Add(m_legendOverlay3D);
            SyncLegendOverlay3D();
        }

        /// <summary>Default "Legend" box (in flat screen pixels) used when no placement has been read from the .3DV INI yet.</summary>
        private OverlayPlacement DefaultLegendPlacement3D()
        {
            // The size is clamped to 1 so a zero-size control still gives a usable frame for the
            // relative placement.
            int w = Math.Max(glControl1.ClientSize.Width, 1);
            int h = Math.Max(glControl1.ClientSize.Height, 1);
            Vector2d size = new Vector2d(Math.Max(m_legend?.Width ?? 1, 1), Math.Max(m_legend?.Height ?? 1, 1));
            // These values are kept if reading the cell-info label's position throws.
            double x = 10, y = 5;                                 // just right of the cell-info strip
            try
            {
                x = lblCellInfo.Location.X + lblCellInfo.Width + 10;
                y = 5;
            }
            catch { }
            // The box is clamped inside the view. For example, width 800, legend width 200 and x
            // 700 give x 600. A legend wider than the view is pinned to x 0.
            x = Math.Min(Math.Max(x, 0), Math.Max(w - size.X, 0));
            y = Math.Min(Math.Max(y, 0), Math.Max(h - size.Y, 0));
            return OverlayPlacement.FromRect(w, h, new Vector2d(x, y), size);
        }

        /// <summary>Mirrors the legend's visibility and refreshes its content from the current model/layers/time.</summary>
        private void SyncLegendOverlay3D()
        {
            if (m_legendOverlay3D == null || m_legend == null) return;
            m_legendOverlay3D.Visible = m_legend.Visible;
            // While hidden, the content is not rebuilt, so it is refreshed only once the legend is
            // visible again.
            if (!m_legendOverlay3D.Visible) return;
            m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
            m_legendOverlay3D.Content = m_legend.BuildPanelContent();
        }

        /// <summary>Repaints the 3D view (which re-syncs the scene and redraws the overlays) after the legend changes.</summary>
        public void RefreshLegend3D()
        {
            if (gl_loaded) glControl1.Invalidate();
        }

        /// <summary>
        /// Right-click routing off the overlay stack: a legend hit edits the settings;
        /// otherwise the comment menu gets first refusal, then
        /// <see cref="TryShowColorBarMenu3D"/>.
        /// </summary>
        private void OnOverlayContextRequested3D(object? sender, EVRALIX.Visualization.Input.OverlayContextRequest e)
        {
            if (e.Hit.Overlay == m_legendOverlay3D)
                EditSettings();
            else if (!TryShowCommentMenu3D(e))
            {
                var screen = new Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
                TryShowColorBarMenu3D(e.Hit.Overlay, glControl1.PointToScreen(screen));
            }
        }

        /// <summary>3D counterpart of <c>frmViewer.WriteLegendCtl</c>: writes the actual overlay rect (in display-panel pixels, top-left-origin).</summary>
        private void WriteLegendCtl3D(StreamWriter fo)
        {
            if (m_legend == null) return;
            // Without an overlay, the legend control's own geometry is written instead of an
            // overlay rect.
            if (m_legendOverlay3D == null)
            {
                IniWriter.WriteControl(fo, "Legend", m_legend);
                return;
            }
            // Visibility is copied first so the written flag matches the legend.
            m_legendOverlay3D.Visible = m_legend.Visible;
            int w = Math.Max(glControl1.ClientSize.Width, 1);
            int h = Math.Max(glControl1.ClientSize.Height, 1);
            Vector2d measured = m_legendOverlay3D.MeasuredSize;
            // MeasuredSize is zero until the overlay has been measured. Until then, the legend
            // control's own size is written.
            Vector2d size = (measured.X > 0 && measured.Y > 0)
                ? measured
                : new Vector2d(Math.Max(m_legend.Width, 1), Math.Max(m_legend.Height, 1));
            OverlayIniSerializer.WriteControl(fo, "Legend", m_legendOverlay3D, w, h, size);
        }

        /// <summary>3D counterpart of <c>frmViewer.ReadLegendIni</c>; defaults keyed off <c>Legend</c>.</summary>
        private void ReadLegendIni3D(IniFile fi, string section, string prefix = "Legend")
        {
            if (m_legend == null) return;
            int w = Math.Max(glControl1.ClientSize.Width, 1);
            int h = Math.Max(glControl1.ClientSize.Height, 1);
            // The stored rect is read under the prefix plus ".CTL" and is converted against the
            // current client size.
            if (OverlayIniSerializer.TryReadControl(fi, section, prefix + ".CTL", w, h,
                    out bool visible, out OverlayPlacement placement, out _))
            {
                m_legend.Visible = visible;
                m_legendPlacement3D = placement;
                // This flag makes a later SetupLegendOverlay3D use the read placement instead of
                // the default box.
                m_legendPlacementSet3D = true;
                if (m_legendOverlay3D != null)
                {
                    m_legendOverlay3D.Visible = visible;
                    m_legendOverlay3D.Placement = placement;
                }
            }
            // Legend settings are read even when no .CTL entry was found. In that case the
            // placement and visibility stay as they were.
            m_legend.ReadIniFile(fi, section, prefix);
            RefreshLegend3D();
        }

        #endregion

        #region Camera / interaction + standard views (pass 2)

        /// <summary>
        /// Builds the orbit camera + input controller once the viewer is up, fits it
        /// to the scene, and routes the GLControl's mouse input through the
        /// controller. Lazy (called from the camera accessors) because the camera
        /// needs the viewer's <see cref="EVRALIX.Common.OpenGL.View3D.Bounds"/> and the
        /// client size.
        /// </summary>
        private void EnsureInteraction3D()
        {
            if (m_controller3D != null || !gl_loaded) return;
            // Wait until the viewer has resolved extents; fitting against empty
            // bounds would frame the scene wrongly.
            var vb = m_viewer.Bounds;
            // With degenerate bounds this returns without building anything. The accessors call it
            // again later.
            if (vb == null || (vb.Max.X - vb.Min.X) <= 0 || (vb.Max.Y - vb.Min.Y) <= 0) return;

            // The size is clamped to 1 so a zero-size control does not give a zero aspect.
            m_camera3D = new Camera3D(
                Math.Max(glControl1.ClientRectangle.Width, 1),
                Math.Max(glControl1.ClientRectangle.Height, 1)) { Exaggeration = CurrentExaggeration() };
            // This is the same 1.1 factor FitCamera3D uses, so Fit All reproduces the initial
            // framing.
            m_camera3D.FitToBounds(ViewerBounds3d(), 1.1);
            // EFDC convention: x = east, y = north, z = up.
            m_camera3D.Yaw = -90d;
            m_camera3D.Pitch = 35d;  // elevated, not top-down

            m_controller3D = new ViewController3D(m_camera3D);
            // Label-drag (3D) intercepts a press on a draggable map label first; only a
            // selection/measure click falls through to the legacy handling below.
            m_passthrough3D = new View3DPassthroughTool(
                e => { if (!LabelDragDown3D(e)) Legacy3DMouseDown(glControl1, e); },
                e => { if (!LabelDragMove3D(e)) Legacy3DMouseMove(glControl1, e); },
                e => { if (!LabelDragUp3D(e)) Legacy3DMouseUp(glControl1, e); });
            m_pan3D = new View3DPanTool(m_controller3D);
            SyncInteractionTool3D();
            m_controller3D.OrbitPivotResolver = ResolveOrbitPivot;
            m_controller3D.ViewChanged += OnView3DChanged;
            m_binder3D = new ViewController3DBinder(glControl1, m_controller3D);
            SetupOverlays3D();
            // Apply the layout's saved camera now the camera exists, so the
            // fit above doesn't stomp it.
            if (m_pendingLayoutCamera is { } lc)
            {
                // The saved camera is applied after FitToBounds and the default yaw and pitch, so
                // it overrides them.
                ApplyOrbitState(lc);
                m_pendingLayoutCamera = null;
            }
        }

        /// <summary>
        /// Selects the controller's active tool from the current mouse mode: pan mode
        /// drives the pan tool, every other mode hands the gesture to the legacy
        /// handlers through the passthrough tool.
        /// </summary>
        private void SyncInteractionTool3D()
        {
            if (m_controller3D == null) return;
            // This must be called again whenever m_active_mode changes. Otherwise the controller
            // keeps the previous tool.
            m_controller3D.ActiveTool = m_active_mode switch
            {
                MouseMode.MOUSE_PAN => m_pan3D,   // left drag pans
                _ => m_passthrough3D,             // legacy handler owns the drag
            };
        }

        /// <summary>Folds a camera view change into a repaint.</summary>
        private void OnView3DChanged(object? sender, EventArgs e) => glControl1.Invalidate();

        /// <summary>The east/north/vertical exaggeration, read from the viewer.</summary>
        private Vector3d CurrentExaggeration() =>
            new Vector3d(m_viewer.EastExaggeration, m_viewer.NorthExaggeration, m_viewer.VerticalExaggeration);

        /// <summary>
        /// Re-bakes the non-composite 3D layers when the exaggeration changed since
        /// the last bake, since the exaggeration is baked into vertex positions at
        /// geometry-update time.
        /// </summary>
        private void EnsurePickGeometryFresh()
        {
            if (!gl_loaded || m_layers == null) return;
            // The comparison is exact on all three axes, so any change to any exaggeration
            // re-bakes every eligible layer once.
            if (CurrentExaggeration() == m_pickBakeExaggeration) return;
            // Rebinding deletes the layers' GPU buffers — the current GL context
            // must be this view's for that to be safe.
            glControl1.MakeCurrent();
            for (int i = 0; i < m_layers.Count; i++)
            {
                // Composite layers are skipped and keep their current geometry.
                if (m_layers[i] is EFDC_Layer layer and not CompositeLayer and not CompositeLayerVolume)
                    BindLayerData(layer, layer.Time);
            }
            // The exaggeration is recorded only after every layer re-binds. If a bind throws, the
            // next call retries the whole re-bake.
            m_pickBakeExaggeration = CurrentExaggeration();
        }


        /// <summary>The viewer's scene extents as a 3D bound (shared by fit and roam).</summary>
        private Bounds3d ViewerBounds3d()
        {
            var b = m_viewer.Bounds;
            return new Bounds3d(b.Min.X, b.Min.Y, b.Min.Z, b.Max.X, b.Max.Y, b.Max.Z);
        }

        /// <summary>
        /// Republishes the camera state (world-per-pixel, eye, forward, distance,
        /// navigation flag) onto the legacy <c>View3D</c> so existing call sites read
        /// it unchanged.
        /// </summary>
        private void SyncCamera3DState()
        {
            EnsureInteraction3D();
            if (m_camera3D != null)
            {
                var expo = CurrentExaggeration();
                if (expo != m_camera3D.Exaggeration)
                    m_camera3D.SetExaggeration(expo);

                // The legacy math works in raw horizontal metres, while the camera
                // reports exaggerated world metres, so divide the east exaggeration back out.
                double wpp = m_camera3D.WorldPerPixelAtTarget();
                double he = m_camera3D.Exaggeration.X;
                // For example, 2 exaggerated metres per pixel with east exaggeration 4 gives 0.5
                // raw metres per pixel. A non-positive exaggeration is passed through undivided.
                m_viewer.SceneWorldPerPixel = (he > 0) ? wpp / he : wpp;
                m_viewer.SceneEye = m_camera3D.Eye;
                m_viewer.SceneForward = m_camera3D.Forward;
                m_viewer.SceneTargetDistance = m_camera3D.Distance;
                m_viewer.SceneNavigating = m_controller3D?.IsNavigating ?? false;
            }
            else
            {
                // No resolved bounds yet: hand the legacy path its old behaviour back.
                m_viewer.SceneWorldPerPixel = 0;
                m_viewer.SceneTargetDistance = 0;
                m_viewer.SceneNavigating = false;
            }
        }

        /// <summary>
        /// Republishes the matrices the ray-pick unprojection reads from the legacy
        /// matrix stacks (<c>PosToReal</c>): the camera projection plus the composed
        /// scene-scale·anchor + camera MODELVIEW.
        /// </summary>
        private void PublishPickMatrices()
        {
            if (m_camera3D != null)
            {
                // This writes into the GL context that is current, so it must run with this view's
                // context current.
                var proj = ToMatrix4(m_camera3D.ProjectionMatrix);
                var mv = ComposedModelView();
                GL.MatrixMode(MatrixMode.Projection);
                GL.LoadMatrix(ref proj);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.LoadMatrix(ref mv);
            }
            else
            {
                // Without a camera, only the matrix mode is set. The legacy stacks keep whatever
                // was already loaded.
                GL.MatrixMode(MatrixMode.Modelview);
            }
        }

        /// <summary>
        /// The MODELVIEW composed from the viewer scale/shift, the camera
        /// exaggeration and the camera view matrix.
        /// </summary>
        private Matrix4 ComposedModelView()
        {
            var scale = m_viewer.Scale;
            var shift = m_viewer.Shift;
            var expo = m_camera3D.Exaggeration;
            // OpenTK multiplies row vectors, so a point is scaled first, then translated, then
            // viewed. The translation by -rh*shift makes this rh*(p - shift). For example,
            // exaggeration 2, viewer scale 4 and shift 100 on X give x' = 0.5*(x - 100).
            double rhx = expo.X / scale.X, rhy = expo.Y / scale.Y, rhz = expo.Z / scale.Z;
            var composed = OpenTK.Mathematics.Matrix4d.CreateScale(rhx, rhy, rhz)
                         * OpenTK.Mathematics.Matrix4d.CreateTranslation(-rhx * shift.X, -rhy * shift.Y, -rhz * shift.Z)
                         * m_camera3D.ViewMatrix;
            // Narrowing to float loses precision at large model coordinates.
            return ToMatrix4(composed);
        }

        /// <summary>OpenTK double matrix to the float matrix GL.LoadMatrix expects.</summary>
        private static Matrix4 ToMatrix4(OpenTK.Mathematics.Matrix4d m) => new Matrix4(
            (float)m.M11, (float)m.M12, (float)m.M13, (float)m.M14,
            (float)m.M21, (float)m.M22, (float)m.M23, (float)m.M24,
            (float)m.M31, (float)m.M32, (float)m.M33, (float)m.M34,
            (float)m.M41, (float)m.M42, (float)m.M43, (float)m.M44);
        #endregion

        #region Scene / light / overlay adapters (pass 3)

        /// <summary>
        /// Builds the VisualizationEngine scene once the overlays exist. The scene
        /// draws the ViewLayers through an inner
        /// <see cref="EVRALIX.Common.ViewLayers.Scene3DStackLayer"/>, plus a sibling
        /// selection layer. Idempotent — cheap every frame.
        /// </summary>
        private void EnsureScene3D()
        {
            // This runs before the early return so a resize is picked up even after the scene
            // exists.
            SyncSceneViewport();
            if (m_scene3D != null || m_overlays3D == null) return;
            m_sceneStack3D = new EVRALIX.Common.ViewLayers.Scene3DStackLayer("View3D layer stack")
            {
                Snapshot = SceneLayerSnapshot,
                State = () => m_frameSceneState,
                OnFault = ReportSceneFault
            };
            m_selectionSceneLayer = new SceneDrawLayer("View3D selection")
            {
                Draw = DrawSelectionScene
            };
            m_scene3D = new EVRALIX.Visualization.Rendering.MapScene(
                m_sceneViewport, null, m_overlays3D)
            {
                // Builds the per-frame scene state and caches it for the layer stack.
                SceneStateProvider = () => m_frameSceneState = BuildSceneState()
            };
            m_scene3D.Layers.Add(m_sceneStack3D);
            m_scene3D.Layers.Add(m_selectionSceneLayer);
        }

        /// <summary>
        /// Live-viewport maintenance: a new scene viewport instance whenever the
        /// client extent changes, repointing the scene's camera at it so the
        /// overlay projection sees the resize.
        /// </summary>
        private void SyncSceneViewport()
        {
            int w = Math.Max(glControl1.ClientRectangle.Width, 1);
            int h = Math.Max(glControl1.ClientRectangle.Height, 1);
            if (m_sceneViewport == null || w != m_sceneViewW || h != m_sceneViewH)
            {
                m_sceneViewport = new ScreenViewport(w, h);
                m_sceneViewW = w;
                m_sceneViewH = h;
                if (m_scene3D != null) m_scene3D.Camera = m_sceneViewport;
            }
        }

        /// <summary>Per-frame scene camera sync, run inside the perspective pass.</summary>
        private void SyncScene3D()
        {
            // Order matters. SyncCamera3DState runs EnsureInteraction3D, which creates the
            // overlays that EnsureScene3D waits for, so the scene cannot be built before this
            // call.
            SyncCamera3DState();
            EnsureScene3D();
            ResetDrawLayers(false);
            SyncOverlays3D();
        }

        /// <summary>Current model/camera as a scene render state, or <c>null</c> when there is no camera.</summary>
        private EVRALIX.Visualization.Rendering.SceneState? BuildSceneState()
        {
            if (m_camera3D == null) return null;
            var b = ViewerBounds3d();
            var anchor = b.Center;

            // The light is built once on first use and replaced only by RefreshSceneLight.
            var effective = m_sceneLight ??= EVRALIX.Common.ViewLayers.SceneLayerBridge.FromLegacyLight();

            return new EVRALIX.Visualization.Rendering.SceneState(
                m_camera3D.AnchorModelView(new EVRALIX.Visualization.Scene3D.WorldAnchor(anchor)),
                m_camera3D.ProjectionMatrix,
                anchor, effective, m_camera3D.Exaggeration);
        }

        /// <summary>Rebuilds the effective light from the live render settings.</summary>
        private void RefreshSceneLight()
        {
            m_sceneLight = EVRALIX.Common.ViewLayers.SceneLayerBridge.FromLegacyLight();
        }

        /// <summary>
        /// Screen-pixel pick tolerance in model units at the orbit target, adjusted for the
        /// horizontal exaggeration. Falls back to the legacy math when the camera isn't up;
        /// 0 when the view is too degenerate to convert.
        /// </summary>
        private float PickTolerance()
        {
            double realPerPixel;
            if (m_camera3D != null)
            {
                double expoX = m_camera3D.Exaggeration.X;
                // This undoes the east exaggeration the same way SyncCamera3DState does, so the
                // pick tolerance and the published world-per-pixel agree.
                realPerPixel = m_camera3D.WorldPerPixelAtTarget() / (expoX > 0d ? expoX : 1d);
            }
            else
            {
                realPerPixel = m_viewer.Distance(1f, null);   // legacy base metres/px
            }
            // The negated test also rejects NaN, not only zero and negative values.
            if (!(realPerPixel > 0d) || double.IsInfinity(realPerPixel)) return 0f;
            // For example, m_sel_tol 4, 0.5 m/px and Scale.X 1 give 1.5*4*0.5*1 = 3 model units.
            double tol = 1.5 * m_sel_tol * realPerPixel * m_viewer.Scale.X;
            return (float)tol;
        }

        /// <summary>Re-fits the camera to the scene (View → Fit All, 3D view).</summary>
        private void FitCamera3D()
        {
            if (m_camera3D == null) return;
            m_camera3D.FitToBounds(ViewerBounds3d(), 1.1);
            // The controller is non-null whenever the camera is, because both are created together
            // in EnsureInteraction3D.
            m_controller3D.NotifyViewChanged();
        }

        /// <summary>Re-stamps the camera's scene bounds from the viewer's current extents.</summary>
        private void SyncSceneBounds3d()
        {
            if (m_camera3D == null) return;
            m_camera3D.SceneBounds = ViewerBounds3d();
        }

        /// <summary>Applies one of the standard camera views by menu tag.</summary>
        private void SetStandardView3D(int tag)
        {
            if (m_camera3D == null) return;
            // The tags of the view buttons: 0 plan (XY), 1 west to east, 2 east to west, 3 south to
            // north, 4 north to south; any other tag falls back to the plan view.
            StandardView view = tag switch
            {
                1 => StandardView.East,
                2 => StandardView.West,
                3 => StandardView.North,
                4 => StandardView.South,
                _ => StandardView.Top,
            };
            m_camera3D.SetStandardView(view);
            m_controller3D.NotifyViewChanged();
        }

        // Moves the camera one fly step in the given direction.
        private void FlyByKey(FlyDirection direction) => m_controller3D?.Fly(direction);

        #endregion
    }
}
