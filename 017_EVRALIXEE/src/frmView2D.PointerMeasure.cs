/*
 * Handles pointer input for the 2D map view and sets up the library view controller that drives
 * it. Move events with a button held go to PointerDragTail, which moves a grabbed ship-track
 * point, pans the view or drags the selection. PointerRelease records the undo snapshot for a
 * track drag, finishes rubber-band zoom and selection, and resets the temporary mode. The
 * measurement handlers grow a click-by-click path with a live end point. EnsureInteraction builds
 * the camera, controller, per-mode tool table and overlays once, and m_viewer and the camera are
 * kept in step in both directions through SyncCameraFromViewer and OnViewChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using OpenTK.GLControl;
using Point3D = EVRALIX.Common.Geometry.Point3D;
using Polygon = EVRALIX.Common.Geometry.Polygon;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Input.Tools;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Overlays;
using GdiBitmap = System.Drawing.Bitmap;
using GdiColor = System.Drawing.Color;

using EVRALIX.Visualization.Input;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
  {
    /// <summary>
    /// Returns the raw pick tolerance in m_sel_tol; PointerRelease converts the same value through
    /// m_viewer.Distance into a world length before comparing zoom-band corners.
    /// </summary>
    internal double SelectTolerancePx { get { return m_sel_tol; } }

    /// <summary>
    /// Runs after the move handler has resolved the event into a screen location and world point,
    /// and only for moves with a button held. Outside a selection drag it handles track-point
    /// moves, panning and the zoom cursor; during a selection drag it forwards the world-space
    /// delta to each selected Object3D.
    /// </summary>
    void PointerDragTail(PointerEvent e, Point location, Point3D pt)
    {
      if (!m_selectObject)
      {
        if (e.Button == PointerButton.Left
            && m_movingObject is SelectedObject so)
        {
          // Indices[1] and Indices[2] are read as the track and the point within it, the same pair
          // that PointerRelease writes into the undo description.
          if (so.Level > 2 && so.Type == ObjectType.Track)
          {
            // Mutates the ship track grid while dragging.
            ((so.Objects[0] as ShipInfo)).MoveTrackPoint(so.Indices[1], so.Indices[2], pt.X, pt.Y);
            // The layer is redrawn and the control invalidated so the moved point shows at once;
            // GetCellInfo(true) then refreshes the cell information for the new position.
            so.Layer.ReDraw();
            glControl1.Invalidate();
            GetCellInfo(true);
          }
        }
        else if (m_temp_mode == MouseMode.Pan)
        {
          m_mousewheel = true;
          m_moved = true;
          Cursor = PanCursor;
          // The bounds are shifted by the last world point minus the current one, so the spot
          // under the cursor stays under it: if the world X under the cursor goes from 100 to 110,
          // the bounds move by -10.
          Point3D t1 = m_viewer.ScreenToWorld(m_lastLoc, _fromViewer), t2 = m_viewer.ScreenToWorld(location, _fromViewer);
          m_viewer.Bounds.Offset(t1.X - t2.X, t1.Y - t2.Y, 0);
          // Storing the location makes each pan step incremental; otherwise every move would
          // re-apply the whole drag distance.
          m_lastLoc = location;
          m_viewer.SetView(glControl1.ClientRectangle);
          AutoScaleView();
          UpdateView(false);
        }
        else if (m_temp_mode == MouseMode.Zoom)
          Cursor = ZoomCursor;
        // When the view has changed or a draw mode is active, a repaint is all the move needs.
        if (m_view_changed || m_draw != DrawMode.None)
        {
          glControl1.Invalidate();
          return;
        }
      }
      else
      {
        foreach (object obj in m_selection)
        {
          if (obj is Object3D o3d)
          {
            // The delta here is the current point minus the previous one, the reverse of the pan
            // case, so selected objects follow the cursor instead of the view moving.
            Point3D t1 = m_viewer.ScreenToWorld(location, _fromViewer), t2 = m_viewer.ScreenToWorld(m_lastLoc, _fromViewer);
            o3d.OnMouseMove((float)(t1.X - t2.X), (float)(t1.Y - t2.Y), 0);
            m_lastLoc = location;
            glControl1.Invalidate();
          }
        }
      }
    }
    #region GLControl

    /// <summary>
    /// Returns false for the right button so the caller can handle it some other way; every other
    /// release returns true. The undo snapshot is taken before m_movingObject is cleared, because
    /// it reads the grabbed object.
    /// </summary>
    internal bool PointerRelease(PointerEvent e)
    {
      if (e.Button == PointerButton.Right)
        return false;
      if (m_labelDrag != null)
        EndLabelDrag();
      if (!m_selectObject)
      {
        // Record an undo snapshot for a ship-track drag.
        if (m_movingObject is SelectedObject mvc
            && mvc.Level > 2 && mvc.Type == ObjectType.Track
            && m_UndoRedo != null)
        {
          // With Indices[1] = 0 and Indices[2] = 2 the text reads "#3 track #1 of " followed by
          // the ship's string.
          StringBuilder descr = new StringBuilder();
          descr.AppendFormat("#{0} track #{1} of {2}",
            mvc.Indices[2] + 1, mvc.Indices[1] + 1, ((ShipInfo)(mvc.Objects[0])).ToString());
          m_UndoRedo.SaveUndoRedo(mvc.Layer, mvc.Indices, 4305, descr.ToString());
        }
      }
      // Cleared before the active-child check so a grab never outlasts the release, even when
      // another MDI child is active and the method returns early.
      m_movingObject = null;
      if (MdiParent != null && MdiParent.ActiveMdiChild != this)
        return true;
      // Makes this control's GL context current before the zoom and redraw work that follows.
      glControl1.MakeCurrent();
      m_view_changed = false;
      if (m_selectObject)
      {
        // Ending a rubber-band selection discards m_selection and clears the flag, so the next
        // move is not treated as a selection drag.
        m_selection.Clear(false);
        m_selectObject = false;
        glControl1.Invalidate(); // remove the rubber-band
      }
      AddUserDefinedLabel();
      // Zooms only when the band corners lie farther apart than the tolerance converted to world
      // units, so a plain click in zoom mode leaves the view unchanged.
      if (m_temp_mode == MouseMode.Zoom && !m_prev.NearPoint(m_current, m_viewer.Distance(m_sel_tol, _fromViewer)))
      {
        ZoomToBand(m_prev, m_current);
      }
      if (m_draw != DrawMode.None)
      {
        // Clear transient draw visuals; the selection draw modes
        // (Rectangle/Line/Polygon) persist.
        if (m_draw != DrawMode.Box
            && m_draw != DrawMode.Line
            && m_draw != DrawMode.Polygon)
          m_draw = DrawMode.None;
        glControl1.Invalidate();
      }
      // Zoom and pan are temporary modes; every release returns to Select and then calls
      // Active_Mode.
      m_temp_mode = MouseMode.Select;
      Cursor = Cursors.Default;
      Active_Mode();
      return true;
    }

    /// <summary>
    /// Adds a vertex to the measurement path on a left press; PointerDownPreamble resolves the
    /// world point and location and can abort the whole click.
    /// </summary>
    internal void MeasureClick(PointerEvent e)
    {
      Point3D pt;
      Point location;
      if (!PointerDownPreamble(e, out pt, out location))
        return;
      if (!m_selectObject)
      {
        // A fresh measurement starts a new path; clicking again extends it.
        if (!m_measuring)
          m_measurePath.Clear();
        m_measurePath.Add(pt);
        // Setting the live end to the new vertex starts the rubber band at zero length until the
        // next hover move updates it.
        m_measureEnd.Assign(pt, true);
        m_measuring = true;
        m_hasMeasure = true;
        ShowMeasurement();
        glControl1.Invalidate();
      }
      Active_Mode();
    }

    /// <summary>
    /// A finishing press first drops any stray selection drag, then ends an active measurement, or
    /// edits the polyline at the point when no measurement is running.
    /// </summary>
    internal void MeasureEndOrEditPolyline(PointerEvent e)
    {
      Point3D pt;
      Point location;
      if (!PointerDownPreamble(e, out pt, out location))
        return;
      if (m_selectObject)
      {
        m_selection.Clear(false);
        m_selectObject = false;
        glControl1.Invalidate();
      }
      if (m_measuring)
      {
        EndMeasurement();
      }
      else
      {
        EditPolylineAt(pt);
      }
      Active_Mode();
    }

    /// <summary>
    /// Returns false only for the right button; a move rejected by PointerMoveHead still counts as
    /// handled and returns true.
    /// </summary>
    internal bool MeasureMove(PointerEvent e)
    {
      if (e.Button == PointerButton.Right)
        return false;
      Point location;
      Point3D pt;
      if (!PointerMoveHead(e, out location, out pt))
        return true;
      // With no button held this is a hover: the cursor becomes a cross and only the live
      // measurement end is updated.
      if (e.Button == PointerButton.None)
      {
        Cursor = Cursors.Cross;
        // Live rubber-band: from the last committed measurement vertex to the cursor.
        if (m_measuring)
        {
          m_measureEnd.Assign(pt, true);
          ShowMeasurement();
          glControl1.Invalidate();
        }
        return true;
      }
      PointerDragTail(e, location, pt);
      return true;
    }

    #endregion

    /// <summary>
    /// Builds the controller at most once. It returns early while GL is not loaded or the viewer
    /// bounds have no width or height, so a later call retries until the view is usable.
    /// </summary>
    void EnsureInteraction()
    {
      if ((m_controller != null) || !m_GlLoaded)
        return;
      EVRALIX.Bounds b = m_viewer.Bounds;
      if (b == null || (b.Max.X - b.Min.X) <= 0 || (b.Max.Y - b.Min.Y) <= 0)
        return;

      Rectangle rc = glControl1.ClientRectangle;
      // Width and height are clamped to at least 1, so a zero-size client area still gives the
      // camera a valid viewport.
      var camera = new EVRALIX.Visualization.Rendering.Camera2D(ViewerBox(),
        Math.Max(rc.Width, 1), Math.Max(rc.Height, 1));
      camera.RotationDegrees = m_viewer.Angle;
      camera.ExaggerationX = m_viewer.EastExaggeration;
      camera.ExaggerationY = m_viewer.NorthExaggeration;

      m_controller = new EVRALIX.Visualization.Input.ViewController(camera);
      m_selectionAdapter = new SelectionGestureAdapter(m_controller.Selection, m_selection);

      // Library-driven context menu.
      m_controller.ContextRequested += OnLibraryContextRequested;

      m_controller.Navigation.WheelZoomFactor = 0.9;
      m_chord = new NavigationChordTool();
      // The chord tool becomes the active tool; DragRectangleScreen reads its drag rectangle
      // first.
      m_controller.ActiveTool = m_chord;
      m_controller.ViewChanged += OnViewChanged;

      // The binder connects glControl1 to the controller; it is created after the context-menu and
      // view-change handlers are subscribed.
      m_binder = new EVRALIX.Visualization.Hosting.WinForms.ViewControllerBinder(glControl1, m_controller);

      // Select, Info, EditCell and SetSource share one tool instance, so state held by that tool
      // carries across those modes.
      m_modeTools[MouseMode.Zoom] = m_zoomTool;
      m_modeTools[MouseMode.Pan] = m_panTool;
      var viewSelect = new View2DSelectTool(this);
      m_modeTools[MouseMode.Select] = viewSelect;
      m_modeTools[MouseMode.Info] = viewSelect;
      m_modeTools[MouseMode.EditCell] = viewSelect;
      m_modeTools[MouseMode.SetSource] = viewSelect;
      m_modeTools[MouseMode.SelRect] = new View2DRegionSelectTool(this, View2DRegionSelectTool.Region.Rectangle);
      m_modeTools[MouseMode.SelCircle] = new View2DRegionSelectTool(this, View2DRegionSelectTool.Region.Circle);
      m_modeTools[MouseMode.SelLine] = new View2DRegionSelectTool(this, View2DRegionSelectTool.Region.Line);
      m_modeTools[MouseMode.SelPolygon] = new View2DRegionSelectTool(this, View2DRegionSelectTool.Region.Polygon);
      m_modeTools[MouseMode.MoveNode] = new View2DMoveNodeTool(this);
      m_modeTools[MouseMode.Measurement] = new View2DMeasurementTool(this);
      m_modeTools[MouseMode.DrawPolyline] = new View2DClickTool("DrawPolyline",
        tl => EditDrawAddVertex(tl, false), EditEndPolyline);
      m_modeTools[MouseMode.DrawPolyspline] = new View2DClickTool("DrawSpline",
        tl => EditDrawAddVertex(tl, true), EditEndPolyline);
      m_modeTools[MouseMode.AddNode] = new View2DClickTool("AddNode", EditAddNode, EditEndPolyline);
      m_modeTools[MouseMode.DeleteNode] = new View2DClickTool("DeleteNode", EditDeleteNode, EditNodeRightClear);
      m_modeTools[MouseMode.DeletePoly] = new View2DClickTool("DeletePolyline", EditDeletePolyline, EditEndPolyline);
      m_modeTools[MouseMode.ShowRiverMiles] = new View2DClickTool("ShowRiverMiles",
        EditShowRiverMiles, EditEndPolyline);
      m_modeTools[MouseMode.AddConnection] = new View2DClickTool("AddConnection", EditAddConnection, EditEndPolyline);
      m_modeTools[MouseMode.CopyCell] = new View2DClickTool("CopyCell", EditCopyCellLeft, EditCopyCellRight);

      // Called after the table is filled so the current mode can find its tool.
      ChangeMouseModeState(m_active_mode);
      m_scene = BuildScene(camera);
      m_titleOverlay = new TextOverlay();  m_subTitleOverlay = new TextOverlay();
      m_controller.Overlays.Add(m_titleOverlay);
      m_controller.Overlays.Add(m_subTitleOverlay);

      // Demo watermark overlay.
      m_watermarkOverlay = new ImageOverlay();
      m_controller.Overlays.Add(m_watermarkOverlay);
      // A watermark is used only when the parent is frmMain and WaterMark returns an image. Its
      // aspect is height over width, so an 800×200 image gives 0.25 for SyncWatermarkOverlay; with
      // no image the overlay is hidden and later syncs skip it.
      var watermark = m_parent is frmMain ? DemoWatermark.WaterMark() : null;
      if (watermark != null)
      {
        m_watermarkOverlay.Image = EVRALIX.Common.ViewLayers.MapLayerBridge.ToImageBuffer(watermark);
        m_watermarkAspect = (double)watermark.Height / watermark.Width;
      }
      else
        m_watermarkOverlay.Visible = false;

      // Decorations and comments are attached last, after the camera, scene and overlays exist.
      Decorations.Attach(m_controller);
      AttachComments();
    }

    /// <summary>
    /// Converts only the X and Y limits of m_viewer.Bounds into the library's Bounds2d; Z is
    /// dropped.
    /// </summary>
    EVRALIX.Visualization.Geometry.Bounds2d ViewerBox()
    {
      EVRALIX.Bounds b = m_viewer.Bounds;
      return new EVRALIX.Visualization.Geometry.Bounds2d(b.Min.X, b.Min.Y, b.Max.X, b.Max.Y);
    }

    /// <summary>
    /// This is the reverse of SyncCameraFromViewer: only the camera's view box is copied back, and
    /// rotation and exaggeration stay as the viewer has them.
    /// </summary>
    void OnViewChanged(object sender, EventArgs e)
    {
      // Library pan/zoom interaction: mirror the new map view into the viewer, recompute
      // the pixel scale, and redraw.
      var view = m_controller.Camera.ViewBox;
      m_viewer.Bounds.SetLimX(view.MinX, view.MaxX);
      m_viewer.Bounds.SetLimY(view.MinY, view.MaxY);
      m_viewer.SetView(glControl1.ClientRectangle);
      AutoScaleView();
      UpdateView(true);
      glControl1.Invalidate();
      UpdateScaleBar();
    }

    void SyncCameraFromViewer()
    {
      // Does nothing until EnsureInteraction has created the controller.
      if (m_controller == null)
        return;
      m_controller.Camera.SetViewBox(ViewerBox());
      m_controller.Camera.RotationDegrees = m_viewer.Angle;
      m_controller.Camera.ExaggerationX = m_viewer.EastExaggeration;
      m_controller.Camera.ExaggerationY = m_viewer.NorthExaggeration;
    }

    // Rubber-band zoom between two world corners, routed through the library camera.
    void ZoomToBand(Point3D worldPt1, Point3D worldPt2)
    {
      if (m_controller == null)
        return;
      // The band corners are projected with m_viewer, so the camera is first given the same box,
      // rotation and exaggeration to make those screen points mean the same thing to it.
      SyncCameraFromViewer();
      var p1 = m_viewer.WorldToScreen(worldPt1, _toViewer);
      var p2 = m_viewer.WorldToScreen(worldPt2, _toViewer);
      SaveView(true);
      var camera = m_controller.Camera;
      camera.ZoomToScreenRect(new OpenTK.Mathematics.Vector2d(p1.X, p1.Y), new OpenTK.Mathematics.Vector2d(p2.X, p2.Y));
      m_controller.NotifyViewChanged();
      SaveView(false);
    }

    (OpenTK.Mathematics.Vector2d a, OpenTK.Mathematics.Vector2d b)? DragRectangleScreen()
    {
      // Prefers the chord tool's drag rectangle and falls back to the zoom tool's; before
      // EnsureInteraction m_chord is null, so the zoom tool is used.
      var r = m_chord?.DragRectangle;
      return r.HasValue ? r : m_zoomTool.DragRectangle;
    }

    /// <summary>
    /// Does nothing until the controller exists; the decorations step is skipped while
    /// m_decorations is null.
    /// </summary>
    void SyncOverlays()
    {
      if (m_controller == null)
        return;
      SyncTitleOverlays();
      SyncWatermarkOverlay();
      m_decorations?.Sync();
    }

    void SyncTitleOverlays()
    {
      EVRALIX.Common.ViewLayers.TitleOverlaySync.Sync(m_titleOverlay, m_subTitleOverlay, m_viewSettings);
    }

    // Keep the demo watermark centered on the world area, sized to fit the viewport
    // (aspect preserved).
    void SyncWatermarkOverlay()
    {
      if (m_watermarkOverlay == null || !m_watermarkOverlay.Visible)
        return;
      int vw = m_viewer.Viewport.Width, vh = m_viewer.Viewport.Height;
      // The corners of m_bounds, not the current view, are projected, so the watermark follows the
      // whole world area as the view pans and zooms.
      Point3D[] corners = {
        new Point3D(m_bounds.Min.X, m_bounds.Min.Y, 0), new Point3D(m_bounds.Max.X, m_bounds.Min.Y, 0),
        new Point3D(m_bounds.Min.X, m_bounds.Max.Y, 0), new Point3D(m_bounds.Max.X, m_bounds.Max.Y, 0) };
      var pts = new List<OpenTK.Mathematics.Vector2d>(corners.Length);
      foreach (Point3D c in corners)
      {
        var s = m_viewer.WorldToScreen(c, _toViewer);
        pts.Add(new OpenTK.Mathematics.Vector2d(s.X, s.Y));
      }
      var wl = EVRALIX.Common.ViewLayers.WatermarkLayout.Compute(pts, vw, vh, m_watermarkAspect);
      // When the layout gives no result, the overlay keeps its previous size and placement.
      if (!wl.HasValue)
        return;
      var (center, size) = wl.Value;
      m_watermarkOverlay.DisplaySize = size;
      // The placement is an offset from the viewport centre: in an 800×600 viewport, a centre at
      // (500, 250) gives an offset of (100, -50).
      m_watermarkOverlay.Placement = OverlayPlacement.At(OverlayAnchor.Center,
        center.X - vw / 2.0, center.Y - vh / 2.0);
    }

    /// <summary>
    /// Query the 2D layer tree with a spatial filter.
    /// </summary>
    internal IEnumerable<EVRALIX.Visualization.Query.FeatureHit> QueryLayerTree(
      EVRALIX.Visualization.Query.SpatialFilter filter)
    {
      // Hits are resolved against the controller's current camera.
      return m_layerTree.Query(filter, m_controller.Camera);
    }

    // Bridge each external render adapter to the view's coordinate domains so
    // world-space picks land in the adapter-local frame.
    void ConfigureSelectionAdapter(LegacyLayerMapAdapter adapter)
    {
      // Tile and station layers are not rendered by the adapter.
      if (adapter.LegacyLayer is TileLayer || adapter.LegacyLayer is StationLayer)
        adapter.RenderEnabled = false;

      // World -> layer-local.
      adapter.WorldToLayer = w => m_viewer.TransformPoint(new Point3D(w.X, w.Y, w.Z), _fromViewer);
      // World distance -> layer-local distance, measured along +X from the view's centre.
      adapter.WorldToLayerDistance = d =>
      {
        // Example: with a view centre of (50, 20) and d = 5, the points (50, 20) and (55, 20) are
        // both transformed, and the result is the distance between them in the layer's frame.
        EVRALIX.Bounds b = m_viewer.Bounds;
        var c = new Point3D((b.Min.X + b.Max.X) / 2, (b.Min.Y + b.Max.Y) / 2, 0);
        return m_viewer.TransformPoint(c, _fromViewer).Distance(m_viewer.TransformPoint(new Point3D(c.X + d, c.Y, 0), _fromViewer));
      };
    }

    /// <summary>
    /// The library's context request is routed into the same menu path used by the view.
    /// </summary>
    void OnLibraryContextRequested(object sender, ContextRequest request)
    {
      ShowSelectContextMenu(request.ScreenPoint);
    }

    /// <summary>
    /// Cancels any label drag and stray selection drag before the menu opens. The screen point is
    /// turned into a world point with Z set to 0, and HandleContextMenu gets both forms.
    /// </summary>
    void ShowSelectContextMenu(OpenTK.Mathematics.Vector2d screenPt)
    {
      CancelLabelDrag();
      if (m_selectObject)               // drop a stray in-flight drag
      {
        m_selection.Clear(false);
        m_selectObject = false;
        glControl1.Invalidate();
      }
      var pt = new Point((int)screenPt.X, (int)screenPt.Y);
      Point3D loc = m_viewer.ScreenToWorld(pt, _fromViewer);
      loc.Z = 0;
      HandleContextMenu(loc, pt);
    }
  }
}
