/*
 * Handles painting and mouse presses and moves for a 2D OpenGL map view. Paint applies any
 * incoming linked view and brings the retained scene up to date, then renders it, swaps buffers
 * and refreshes the legend, compass and rose frames. Afterwards it shares the view and selection
 * outward. MouseDown turns the press into world coordinates, stores it in the shared point fields,
 * and acts on the active mouse mode and modifier keys: select, zoom, pan, draw or edit. MouseMove
 * reads those same fields, plus m_lastLoc, m_temp_mode, m_selectObject and m_view_changed, to pan,
 * drag selected objects or move polyline nodes.
 */
using EVRALIX.Common;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using OpenTK.Mathematics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using static EVRALIX.Common.Utilities;
using EVRALIX.Controls;
using OpenTK.Graphics.OpenGL;
using HtmlAgilityPack;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Timer = System.Windows.Forms.Timer;
using Application = System.Windows.Forms.Application;
using Rectangle = System.Drawing.Rectangle;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EE
{
  public partial class frmView2D : frmBase, IFormInputUpdater
  {
    #region - Events -

    /// <summary>
    /// Nothing is drawn until m_GlLoaded is set. The GL context is made current first, so every GL
    /// call below targets this control.
    /// </summary>
    private void glControl1_Paint(object sender, PaintEventArgs e)
    {
      if (!m_GlLoaded)
        return;

      glControl1.MakeCurrent();

      // The incoming linked view is applied before the frame is drawn so this frame uses it.
      ApplyPendingLinkedView();

      // The Light.LightOn value is read before fixed-function lighting is turned off, so it can be
      // switched back on after the frame; it is only restored when it was on.
      var talight = Light.LightOn;

      GL.Disable(EnableCap.Light0);
      GL.Disable(EnableCap.Lighting);
      GL.Disable(EnableCap.ColorMaterial);
      GL.ClearColor(m_viewer.BackgroundColor);

      GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

      GL.MatrixMode(MatrixMode.Modelview);

      // These pushes are matched by PopAttrib and PopMatrix after rendering, so the transform and
      // enable flags set by FocusOnObject and the scene do not carry over into the next frame.
      GL.PushMatrix();
      GL.PushAttrib(AttribMask.EnableBit);
      FocusOnObject();

      // The retained scene draws, in its layer order, the background, the layer stack, the rose
      // leaders, the previews, the cursor, the selection and the stations; SyncScene brings them
      // up to date first, except while an overlay is being dragged.
      if (m_scene != null)
      {
        // While an overlay is being dragged, the world is neither invalidated nor re-synced, so
        // the scene is redrawn with its existing content.
        if (m_controller == null || !m_controller.IsOverlayDragging)
        {
          m_scene.InvalidateWorld();
          SyncScene();
        }
        MapLayerBridge.TryRenderFrame(m_viewer, m_scene, m_viewSettings.BackgroundColor);
        // The text the layers wrote into the viewer's text image (labels) is drawn on top.
        DrawTexts();
      }
      
      if (m_scalebar != null)
        m_scalebar.Invalidate();

      // The time frames are updated with the viewer's current angle after every frame.
      UpdateTimeFrames(m_viewer.Angle);

      GL.PopAttrib();
      GL.PopMatrix();

      if (talight)
        Light.LightOn = true;

      GL.Flush();

      // CaptureBackground runs before SwapBuffers, while the frame just rendered is still in the
      // back buffer.
      if (m_compass != null && m_compass.Visible)
        m_compass.CaptureBackground();

      glControl1.SwapBuffers();
      RefreshLegend();

      if (lblCellInfo.Visible) lblCellInfo.Invalidate();

      if (m_compass != null && m_compass.Visible)
      {
        m_compass.UpdateCompass(m_compass.ClientRectangle);
        m_compass.Refresh();
      }

      // These run after the frame has been presented, so rose frames and linked views receive the
      // view that was actually drawn.
      RefreshRoseFrames();
      ShareLinkedView();
      ShareLinkedSelection();
    }

    /// <summary>
    /// Rebuilds the legend from the model, the layers and the viewer, but only when the legend
    /// exists and is visible. Update forces it to repaint at once instead of waiting for the next
    /// message loop.
    /// </summary>
    private void RefreshLegend()
    {
      if (m_legend != null && m_legend.Visible)
      {
        var time_str = timeControl1.ToString();

        // If the time control gives a null or empty string, the manager's time array text is used
        // instead.
        if (string.IsNullOrEmpty(time_str))
          time_str = m_manager.TimeArray.ToString();

        m_legend.Refresh(m_model, m_layers, time_str, m_viewer);
        m_legend.Invalidate();
        ((Control)m_legend).Update();
      }
    }

    /// <summary>
    /// Returns the screen position of the centroid of m_bounds, projected through the viewer with
    /// the _toViewer transform.
    /// </summary>
    private PointF BoundCenter()
    {
      var c = new Vector3();
      c = m_bounds.Centroid;
      var p = new Point3D(c.X, c.Y, c.Z);
      return m_viewer.WorldToScreen(p, _toViewer);
    }

    /// <summary>
    /// A press is ignored while another MDI child is active. Select then gives this form focus, so
    /// ModifierKeys and later key handling apply here.
    /// </summary>
    private void glControl1_MouseDown(object sender, MouseEventArgs e)
    {
      if (MdiParent != null && MdiParent.ActiveMdiChild != this)
        return;

      Select();

      glControl1.MakeCurrent();

      var mp = e.Location;

      if (!m_GlLoaded)
        return;

      var mouse = m_viewer.ScreenToWorld(e.Location, _fromViewer);
      var mouse_t = m_viewer.WorldToScreen(mouse, _toViewer);
      mouse.Z = 0;

      // The draw points and m_prev, m_last and m_current all start at the press point with Z set
      // to 0, so the first drag delta measured from any of them is zero.
      m_prevdraw.Assign(mouse, true);
      m_currentdraw.Assign(mouse, true);

      var pos = m_viewer.ScreenToWorld(mp, _fromViewer);
      pos.Z = 0;
      m_prev.Assign(pos, true);
      m_last.Assign(pos, true);
      m_current.Assign(pos, true);

      // m_lastLoc keeps the press in screen pixels. MouseMove pans and drags from it and then
      // moves it forward on each move.
      m_lastLoc = e.Location;

      // Left presses are only handled when no object drag is active. The else branch acts only on
      // the middle button, so right presses and left presses during a drag do nothing here.
      if (!m_selectObject && e.Button == MouseButtons.Left)
      {
        switch (m_active_mode)
        {
          case Common.OpenGL.MouseMode.MovePoint:
          case Common.OpenGL.MouseMode.Measuring:
          case Common.OpenGL.MouseMode.DrawPolyline:
          case Common.OpenGL.MouseMode.DrawSplinedPolyline:
          case Common.OpenGL.MouseMode.InsertNode:
          case Common.OpenGL.MouseMode.DeleteNode:
          case Common.OpenGL.MouseMode.DeletePolyline:
            // The mode's tool (frmView2D.PointerMeasure.cs) handles these presses.
            break;
          case Common.OpenGL.MouseMode.Zoom:
            // The view is saved before the zoom box starts. Box draw mode makes MouseMove
            // invalidate on every move so the rubber band is redrawn.
            SaveView(); 
            m_draw = Common.Enums.DrawMode.Box;
            m_view_changed = true;
            break;
          case Common.OpenGL.MouseMode.Pan:
            SaveView();
            m_view_changed = true;
            break;
          // Only an exact Ctrl press copies the value. Otherwise a new selection is tried at the
          // point, and a miss clears the selection.
          case Common.OpenGL.MouseMode.CellValue:
            //	Copy Cell Layer Value
            if (ModifierKeys == Keys.Control)
            {
              m_selection.Clear();
              CopyCellValue(pos);
              break;
            }

            if (SelectObjectAtPoint(pos, mp, 0)) break;
            m_selection.Clear(true);
            break;
          case Common.OpenGL.MouseMode.View:
          case Common.OpenGL.MouseMode.SelectObject:
          case Common.OpenGL.MouseMode.SelectCell:
            // The modifiers are tested in order Shift, then Control, then Alt. A Shift+Ctrl press
            // therefore continues the selection from m_selection.Last rather than adding to it.
            if ((ModifierKeys & Keys.Shift) != 0)
            {
              // Continue Selection.
              SelectObjectAtPoint(pos, mp, 2, m_selection.Last);
            }
            else if ((ModifierKeys & Keys.Control) != 0)
            {
              // Add to Current Selection
              SelectObjectAtPoint(pos, mp, 1);
            }
            else if ((ModifierKeys & Keys.Alt) != 0)
            {
              // Subtract From Selection
              SelectObjectAtPoint(pos, mp, -1);
            }
            else
            {
              // New Selection
              var new_selection = new EE_Selection();
              var m_last_selection = m_selection;

              // On a hit in SelectObject mode the mode state is refreshed. Cell info is shown only
              // when the temporary mode is View and something was selected.
              if (SelectObjectAtPoint(pos, mp, 0))
              {
                if (m_active_mode == Common.OpenGL.MouseMode.SelectObject)
                  ChangeMouseModeState(Common.OpenGL.MouseMode.SelectObject);

                if (m_temp_mode == Common.OpenGL.MouseMode.View && m_selection.Count > 0)
                  GetCellInfo(true);
              }
              else
                m_selection.Clear(true);
            }

            break;
          case Common.OpenGL.MouseMode.SelectByLine:
            m_draw = Common.Enums.DrawMode.Line;
            break;
          case Common.OpenGL.MouseMode.SelectByRectangle:
            m_draw = Common.Enums.DrawMode.Box;
            break;
          case Common.OpenGL.MouseMode.SelectByPolygon:
            // The first press creates an editable polygon with markers. Because m_startdraw stays
            // true, each later press appends one more vertex to the same polyline until a middle
            // click finishes it.
            if (!m_startdraw)
            {
              m_poly = new Polyline3D(PolylineType.Polyline)
              {
                ShowMarkers = true,
                IsEditable = true
              };
              m_startdraw = true;
            }
            m_draw = Common.Enums.DrawMode.Polyline;
            m_poly.Add(pos);
            glControl1.Invalidate();
            break;
          case Common.OpenGL.MouseMode.SelectByCircle:
            m_draw = Common.Enums.DrawMode.Polygon;
            break;

          case Common.OpenGL.MouseMode.RiverMile:
            ShowRiverMiles(pos);
            break;
          // This only acts when the layer being edited is a ConnectionLayer. It adds both an NS
          // and an EW connector at the point, redraws, and drops back to View mode, so each tool
          // use places one connection.
          case Common.OpenGL.MouseMode.AddConnectionTool:
            var m_cx_layer = layerControl1.EditingLayer;
            if (m_cx_layer is ConnectionLayer)
            {
              (m_cx_layer as ConnectionLayer).AddConnectorNS(pos);
              (m_cx_layer as ConnectionLayer).AddConnectorEW(pos);

              (m_cx_layer as ConnectionLayer).ReDraw();
              glControl1.Invalidate();

              m_active_mode = Common.OpenGL.MouseMode.View;
            }
            break;
          default:
            // Any other mode discards the current polyline and starts a new one at the press
            // point.
            m_poly.Clear();
            CreateNewPolylineAt(pos);
            glControl1.Invalidate();
            break;
        }
      }

      else
      {

        //	Pan
        if (e.Button == MouseButtons.Middle)
        {
          // A middle press cancels an object drag in progress by clearing the selection and the
          // m_selectObject flag.
          if (m_selectObject)
          {
            m_selection.Clear();
            m_selectObject = false;
            glControl1.Invalidate();
          }

          // An exact Shift+middle press sets a temporary Pan mode. MouseMove keeps panning while
          // m_temp_mode is Pan, whatever the active mode is.
          if (ModifierKeys == Keys.Shift)
          {
            SaveView();
            m_temp_mode = Common.OpenGL.MouseMode.Pan;
            Cursor = Cursors.SizeAll;
            m_view_changed = true;
          }

          else if (ModifierKeys == Keys.Alt)
          {
            // An exact Alt+middle press sets a temporary Zoom mode and starts a zoom box, the same
            // way a left press does in Zoom mode.
            SaveView();
            m_temp_mode = Common.OpenGL.MouseMode.Zoom;
            Cursor = Cursors.Cross;
            m_view_changed = true;
            m_draw = Common.Enums.DrawMode.Box;
          }

          else
          {
            switch (m_active_mode)
            {
              case Common.OpenGL.MouseMode.View:
              case Common.OpenGL.MouseMode.SelectCell:
              case Common.OpenGL.MouseMode.SelectByLine:
              case Common.OpenGL.MouseMode.SelectByRectangle:
              case Common.OpenGL.MouseMode.SelectByPolygon:
              case Common.OpenGL.MouseMode.SelectByCircle:
                // In polygon selection with a polygon in progress, the middle click closes it and
                // selects with MultiSelectTool, passing true when Shift is not held. With no
                // polygon in progress it opens the context menu.
                if (m_active_mode == Common.OpenGL.MouseMode.SelectByPolygon)
                {
                  if (m_draw == Common.Enums.DrawMode.Polyline)
                  {
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                    glControl1.Invalidate();
                    break;
                  }

                  HandleContextMenu(pos, e.Location);
                  break;
                }

                HandleContextMenu(pos, e.Location);
                break;
              case Common.OpenGL.MouseMode.CellValue:
                // Values are pasted into the selected cells only on an exact Ctrl+middle press.
                if (ModifierKeys != Keys.Control)
                  break;
                // Paste Values to cells in selection.
                PasteCellValue(pos);
                break;
              case Common.OpenGL.MouseMode.DeleteNode:
              case Common.OpenGL.MouseMode.MovePoint:
                // In node moving or deleting, a middle click drops the picked point and the
                // polyline's own selection.
                m_selection.Clear();
                m_poly.ClearSelection();
                Cursor = Cursors.Default;
                break;
              default:
                EditPolylineAt(pos);
                break;
            }
          }
        }

      }


      // Active_Mode runs after every press handled above, but not after the early returns at the
      // top.
      Active_Mode();
    }

    /// <summary>
    /// Searches the layers in order for an editable OverlayLayer line within the m_sel_tol
    /// tolerance passed through m_viewer.Distance, and stops at the first point found on such a
    /// line. Each line hit replaces m_poly, with its type taken from the layer's IsSmooth, even
    /// when no point on it matches.
    /// </summary>
    private Point3D FindPointAt(Point3D pt)
    {
      Point3D	point 	= null;
      var		found	= false;

      foreach (var layer in m_layers.Layers)
      {
        if (layer is OverlayLayer)
        {
          var	lyr	= layer as OverlayLayer;

          if (lyr.IsEditable)
          {
            // found is set by the presence of any editable overlay, not by a hit, so IsEditable is
            // cleared on the old m_poly only when no layer is editable.
            found = true;
            var l = (layer as OverlayLayer).GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));

            if (l is Polyline3D)
            {
              m_poly = l as Polyline3D;
              m_poly.Type = lyr.IsSmooth ? PolylineType.Spline : PolylineType.Polyline;
              m_poly.IsEditable = true;

              point = (l as Polyline3D).GetPointAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
              if (point != null)
                break;
            }
          }
        }
      }

      if (!found && m_poly != null)
        m_poly.IsEditable = found;

      return point;
    }

    /// <summary>
    /// This uses the same MDI guard and GL checks as MouseDown.
    /// </summary>
    private void glControl1_MouseMove(object sender, MouseEventArgs e)
    {
      if (MdiParent != null && MdiParent.ActiveMdiChild != this)
        return;

      glControl1.MakeCurrent();

      if (!m_GlLoaded)
        return;

      var pos = m_viewer.ScreenToWorld(e.Location, _fromViewer);

      pos.Z = 0;
      // m_currentdraw gets the point with Z set to 0. m_current gets a second conversion whose Z
      // is left as returned.
      m_currentdraw.Assign(pos, true);

      var mp = e.Location;
      pos = m_viewer.ScreenToWorld(mp, _fromViewer);
      m_current.Assign(pos, true);

      ShowPointerCoordinates(pos);

      // The cursor is reset on every move, then overridden by the mode checks below.
      Cursor = m_active_mode == Common.OpenGL.MouseMode.Pan || m_temp_mode == Common.OpenGL.MouseMode.Pan ? Cursors.SizeAll : Cursors.Default;

      // In measuring with no button held, the end point follows the cursor live. The early return
      // skips all the drag handling below.
      if (m_active_mode == Common.OpenGL.MouseMode.Measuring && e.Button == MouseButtons.None)
      {
        Cursor = Cursors.Cross;

        if (m_measuring)
        {
          m_measureEnd.Assign(pos, true);
          ShowMeasurement();
          glControl1.Invalidate();
        }
        return;
      }

      else if (m_active_mode == Common.OpenGL.MouseMode.MovePoint)
      {
        // Hovering in MovePoint picks the node under the cursor as the only selected item. Holding
        // the left button sets m_selectObject, which sends the move into the object-drag branch
        // and the ChangePoint call at the end.
        m_movingObject = FindPointAt(pos);
        if (m_movingObject != null)
        {
          Cursor = Cursors.NoMove2D;
          m_selection.Clear();
          m_selection.Add(m_movingObject);

          if (e.Button == MouseButtons.Left)
            m_selectObject = true;

          m_startdraw = true;
          m_view_changed = true;
        }
        else
          Cursor = Cursors.Default;
      }

      else if (m_active_mode == Common.OpenGL.MouseMode.DeleteNode)
      {
        if (FindPointAt(pos) != null)
        {
          Cursor = Cursors.No;
          if (e.Button == MouseButtons.Left)
            m_selectObject = true;

          m_startdraw = true;
          m_view_changed = true;
        }
        else
          Cursor = Cursors.Default;
      }

      if (!m_selectObject)
      {
        if (e.Button == MouseButtons.Left && m_movingObject is SelectedObject)
        {
          // Moving Ship Track
          var s = (SelectedObject)m_movingObject;
          // Only a selection at level 3 or deeper on a ship track moves a track point. Indices 1
          // and 2 locate the point inside the first object's track.
          if (s.Level > 2 && s.Type == ObjectType.ShipTrack)
          {
            (s.Objects[0] as ShipInfo).MoveTrackPoint(s.Indices[1], s.Indices[2], pos.X, pos.Y);
            s.Layer.ReDraw();
            glControl1.Invalidate();
            GetCellInfo(true);
          }
        }
        else if ((m_view_changed && m_active_mode == Common.OpenGL.MouseMode.Pan) || m_temp_mode == Common.OpenGL.MouseMode.Pan)
        {
          m_mousewheel = true; m_moved = true;
          Cursor = Cursors.SizeAll;
          // Both screen points are converted with the current view, and the bounds are shifted by
          // prev minus curr so the map follows the cursor. For example, a move that raises world X
          // by 10 offsets the bounds by -10. Updating m_lastLoc makes each step incremental.
          var prev = m_viewer.ScreenToWorld(m_lastLoc, _fromViewer);
          var curr = m_viewer.ScreenToWorld(mp, _fromViewer);
          m_viewer.Bounds.Offset(prev.X - curr.X, prev.Y - curr.Y, 0);
          m_lastLoc = mp;
          m_viewer.SetView(glControl1.ClientRectangle, false);
          AutoScaleView();
          UpdateView(false);
        }
        else if (m_active_mode == Common.OpenGL.MouseMode.Zoom || m_temp_mode == Common.OpenGL.MouseMode.Zoom)
        {
          Cursor = Cursors.Cross;
        }
        else if (m_active_mode == Common.OpenGL.MouseMode.DrawPolyline || m_active_mode == Common.OpenGL.MouseMode.DrawSplinedPolyline)
        {
          Cursor = Cursors.Cross;
        }
        else if (m_active_mode == Common.OpenGL.MouseMode.MovePoint)
        {

        }
        else if (m_active_mode == Common.OpenGL.MouseMode.DeletePolyline)
        {
          Cursor = Cursors.No;
        }
        else if (m_active_mode == Common.OpenGL.MouseMode.InsertNode)
        {
          Cursor = Cursors.Cross;
        }

        // Redraws while the view is changing, while a rubber band or polyline is being drawn, or
        // while a node is being moved.
        if (m_view_changed || m_draw != Common.Enums.DrawMode.None || (m_startdraw && m_active_mode == Common.OpenGL.MouseMode.MovePoint))
        {
          glControl1.Invalidate();
        }
      }
      else
      {
        // Each selected Object3D gets the world-space difference between m_lastLoc and the cursor,
        // and m_lastLoc is then set to the cursor.
        foreach (object o in m_selection)
        {
          if (o is Object3D)
          {
            var p1 = new Ray3D(mp.X, mp.Y);
            var p0 = new Ray3D(m_lastLoc.X, m_lastLoc.Y);
            double dx, dy;

            dx = p1.Start.X - p0.Start.X;
            dy = p1.Start.Y - p0.Start.Y;

            pos = m_viewer.ScreenToWorld(mp, _fromViewer);
            var pos1 = m_viewer.ScreenToWorld(m_lastLoc, _fromViewer);

            dx = pos.X - pos1.X;
            dy = pos.Y - pos1.Y;

            (o as Object3D).OnMouseMove((float)dx, (float)dy, 0);
            m_lastLoc = e.Location;
            glControl1.Invalidate();
          }
        }
      }

      if (m_active_mode == Common.OpenGL.MouseMode.MovePoint)
      {
        // While the left button drags in MovePoint mode, the selected node of m_poly is moved to
        // m_current.
        if (m_selectObject && e.Button == MouseButtons.Left)
        {
          // Move Polyline Point.
          m_poly.ChangePoint(m_poly.SelectedID, m_current);
        }
      }
    }



    #endregion- Events -






  }
}
