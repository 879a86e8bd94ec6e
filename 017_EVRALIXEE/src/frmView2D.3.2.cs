using EVRALIX;
using EVRALIX.Common.OpenGL;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using OpenTK.WinForms;

namespace EVRALIX.EE
{
    public partial class frmView2D : EVRALIX.Controls.frmBase, EVRALIX.Interfaces.IFormInputUpdater
    {
        #region Control events - mouse, key
        #region MouseUp

        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {
            #region Middle button (Pan button)

            if (e.Button == MouseButtons.Middle)
            {
                btn2DHPan.Checked = false;
                ChangeMouseModeState(Common.OpenGL.MouseMode.Normal);
                return;
            }
            #endregion

            // A moved ship-track point is recorded for undo on release, and only when the object
            // is at least three levels deep. Indices[1] and Indices[2] are shown one-based in the
            // undo label.
            if (!m_selectObject && m_movingObject is EVRALIX.Common.SystemHelpers.SelectedObject)
            {
                EVRALIX.Common.SystemHelpers.SelectedObject obj = (EVRALIX.Common.SystemHelpers.SelectedObject)m_movingObject;
                if (obj.Level > 2)
                {
                    if (obj.Type == Common.SystemHelpers.ObjectType.ShipTrack)
                    {
                        // Assumes Objects is an object array whose first element is a ShipInfo;
                        // any other type gives null and the ToString call throws.
                        string info = string.Format("#{0} track #{1} of {2}", obj.Indices[2] + 1, obj.Indices[1] + 1, (((object[])obj.Objects)[0] as EFDC.ShipInfo).ToString());
                        if (m_UndoRedo != null) { m_UndoRedo.SaveUndoRedo(obj.Layer, obj.Indices, 4305, info); }
                    }
                }
            }

            // The moving object is cleared before the active-window check, so a drag never
            // survives a release that lands in another MDI child.
            m_movingObject = null;

            // Only the active MDI child handles the rest. The OpenGL context is made current
            // before any drawing state changes.
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;

            glControl1.MakeCurrent();
            m_view_changed = false;
            #region Clear selection

            if (m_selectObject)
            {
                m_selection.Clear(false);
                m_selectObject = false;
                glControl1.Invalidate();
            }
            #endregion

            AddUserDefinedLabel();
            if (m_active_mode == Common.OpenGL.MouseMode.ZoomReact || m_temp_mode == Common.OpenGL.MouseMode.ZoomReact)
            {
                // A box smaller than the viewer tolerance is treated as a click and does not zoom,
                // which avoids a degenerate extent.
                if (!m_prev.NearPoint(m_current, m_viewer.Eps))
                {
                    EVRALIX.Bounds bounds = new EVRALIX.Bounds(m_prev, m_current);

                    // The rubber rectangle is in this view's coordinates and is converted to
                    // viewer coordinates before the extent is applied.
                    ViewExtent(bounds.Transform(_toViewer), false, 0.0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectCell)
            {
                if (m_draw == EVRALIX.Common.OpenGL.DrawMode.RubberLine)
                {
                    // Shift held adds to the current selection; without Shift the selection is
                    // replaced. The same rule applies to the other selection modes below.
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectElement)
            {
                if (m_draw == EVRALIX.Common.OpenGL.DrawMode.RubberRectangle)
                {
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectContour)
            {
                if (m_draw == EVRALIX.Common.OpenGL.DrawMode.RubberPolygon)
                {
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.Normal)
            {
            }
            else if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.Measure ||
                m_active_mode == EVRALIX.Common.OpenGL.MouseMode.AddPoint ||
                m_active_mode == EVRALIX.Common.OpenGL.MouseMode.SelectProfile)
            {
                if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.Measure && e.Button == MouseButtons.Right)
                {
                    // In Measure mode only a right-button release finishes a spline measurement.
                    if (m_draw == Common.OpenGL.DrawMode.LinesPolyspline) MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            if (m_active_mode == Common.OpenGL.MouseMode.MovePoint)
            {
                m_selectObject = false;
            }

            if (m_draw != EVRALIX.Common.OpenGL.DrawMode.None)
            {
                // Polyline, spline and floor-polyline drawing stay active across releases because
                // they take several clicks. Every other rubber shape ends here.
                if (m_draw != EVRALIX.Common.OpenGL.DrawMode.LinesPolyline && m_draw != EVRALIX.Common.OpenGL.DrawMode.LinesPolyspline && m_draw != EVRALIX.Common.OpenGL.DrawMode.PolylineOnFloor)
                {
                    m_draw = Common.OpenGL.DrawMode.None;
                }
                glControl1.Invalidate();
            }
            m_temp_mode = Common.OpenGL.MouseMode.Normal;

            Cursor = (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.ZoomPan) ? Cursors.SizeAll : Cursors.Default;
            #region Clean up background tiles

            // The background tiles are refreshed once the mouse is released, not on every move.
            // m_moved is reset either way.
            if (m_background != null || m_moved)
            {
                if (m_background != null)
                {
                    m_background.ViewChanged();
                }
                m_moved = false;
            }
            #endregion
            // Active_Mode is called last so it sees the final mode, draw state and cursor.
            Active_Mode();
        }
        #endregion
        #region MouseWheel

        private void glControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!m_GlLoaded) return;
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;
            glControl1.MakeCurrent();

            m_mousewheel = true;

            Point pt = e.Location;

            Common.Geometry.Point3D p = m_viewer.ScreenToWorld(pt);

            double factor;
            // Wheel-up gives a factor below 1 and wheel-down a factor above 1. One standard notch
            // (Delta 120) gives 1 - 120/1200 = 0.9 going in, and 1 / (1 - 0.1) ≈ 1.111 going out,
            // so one notch in followed by one notch out cancels exactly. A Delta of -1200 or less
            // would divide by zero or go negative.
            if (e.Delta > 0)
                factor = 1.0 - (double)e.Delta / 1200.0;
            else
                factor = 1.0 / (1.0 + (double)e.Delta / 1200.0);

            // Zoom in on point p
            //
            m_viewer.ZoomAt(p, factor);

            // Moves the stored previous point by the same zoom about p, so a drag still in
            // progress keeps its anchor in the new view. Example: with factor 0.9, prev.X 100 and
            // p.X 0, nx becomes 90.
            double nx = factor * m_prev.X + (1 - factor) * p.X;
            double ny = factor * m_prev.Y + (1 - factor) * p.Y;

            AutoScaleView(null);
            UpdateView(true);
            // m_prev is replaced only after AutoScaleView and UpdateView, which still see the old
            // anchor.
            m_prev = new Common.Geometry.Point3D(nx, ny, m_prev.Z);
            glControl1.Invalidate();

            if (m_scalebar != null) m_scalebar.UpdateScale();
        }

        public void IncreaseLegendFonts()
        {
            Font f = m_legend.TextFont;
            // A new Font is created each time; the old Font objects are not disposed here.
            m_legend.TextFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);
            f = m_legend.HeaderFont;
            m_legend.HeaderFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);
            f = m_legend.TimeFont;
            m_legend.TimeFont = new Font(f.Name, f.Size + 1, f.Style, GraphicsUnit.Point);
            m_legend.Invalidate();
        }

        public void DecreaseLegendFonts()
        {
            Font f = m_legend.TextFont;
            // The method stops at the first font already below 1 pt. Fonts earlier in the sequence
            // may already have shrunk while later ones are left unchanged.
            if (f.Size < 1) return;
            m_legend.TextFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);
            f = m_legend.HeaderFont;
            if (f.Size < 1) return;
            m_legend.HeaderFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);
            f = m_legend.TimeFont;
            if (f.Size < 1) return;
            m_legend.TimeFont = new Font(f.Name, f.Size - 1, f.Style, GraphicsUnit.Point);
            m_legend.Invalidate();
        }

        #endregion
        #region KeyDown

        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;
            // Keys typed into the copy-cell box or the time control must not also drive the map.
            if (txtCopyCell.Focused) return;
            Common.Geometry.Point3D pnt;
            Point p;

            float dis;
            int w, h;
            // Ctrl+arrow moves the selected point by a tenth of the viewport height, converted to
            // world units, so each step covers the same screen distance at any zoom.
            dis = m_viewer.Viewport.Height * 0.1f;
            w = m_viewer.Viewport.Width;
            h = m_viewer.Viewport.Height;

            if (timeControl1.IsKeyActive) return;

            switch (e.KeyCode)
            {
                #region Help, window style

                case Keys.Escape:
                    #region User removes last created point by holding the Esc key

                    // Each Esc press while a polyline is being added removes its last point.
                    if (m_startdraw && m_active_mode == Common.OpenGL.MouseMode.AddPoint)
                    {
                        EditPolylineAt(null);
                    }

                    #endregion
                    break;

                case Keys.F2:
                    EVRALIX.Controls.frmReport.ShowShortcutKeys(m_parent, "Help2DH.htm", "Help");
                    break;
                case Keys.F4:
                    ChangeFormStyle(FormBorderStyle == FormBorderStyle.None);
                    break;
                case Keys.F5:
                    glControl1.Invalidate();
                    break;
                #endregion
                #region Julian/Calendar, WGS84 coordinates

                case Keys.F7:
                    #region Julian dates

                    // Julian mode is flipped on this control first. When global time is in use,
                    // the main form then pushes the new state to every view; otherwise only this
                    // view updates.
                    timeControl1.TimeArray.IsJulian = !timeControl1.TimeArray.IsJulian;
                    if (timeControl1.UseGlobal)
                    {
                        if (m_parent is frmMain)
                        {
                            ((frmMain)m_parent).ToggleJulianDates(timeControl1.TimeArray.IsJulian);
                        }
                    }
                    else
                    {
                        ToggleJulianDates(timeControl1.TimeArray.IsJulian);
                    }
                    #endregion
                    break;
                case Keys.F9:
                    #region WGS84 coordinates

                    // Switching to WGS84 display is possible only when the model has a UTM zone.
                    // The 0/1 flag is flipped with 1 - x.
                    if (m_model.UTMZ != 0)
                    {
                        m_model.Grid.ISWGS84 = 1 - m_model.Grid.ISWGS84;
                        ShowPointerCoordinates(m_current);
                        GetCellInfo(lblCellInfo.Visible);
                        glControl1.Invalidate();
                    }
                    #endregion
                    break;
                #endregion
                #region Arrows

                case Keys.Left:
                    if (e.Shift)
                    {
                        // Shift+arrow pans by converting two screen points 20% of the viewport
                        // apart into world units, so the step stays the same on screen. Shift+Down
                        // uses -10% instead of 20%.
                        p = new Point(w, h);
                        pnt = m_viewer.ScreenToWorld(p, _fromViewer);
                        p = new Point((int)(w - m_viewer.Viewport.Width * 0.2), h);
                        Common.Geometry.Point3D pnt1 = m_viewer.ScreenToWorld(p, _fromViewer);
                        ChangeZoom(pnt1.X - pnt.X, pnt1.Y - pnt.Y);
                    }
                    else if (e.Control)
                    {
                        if (m_active_mode == Common.OpenGL.MouseMode.MovePoint && IsValidPoly_SelectedID())
                        {
                            pnt = m_poly.Points[m_poly.SelectedID];
                            float K = (float)m_viewer.Distance(dis, _fromViewer);
                            pnt.X += -K;
                            m_poly.ChangePoint(m_poly.SelectedID, pnt);
                            StringBuilder v = new StringBuilder();
                            v.Append(m_poly.GetInfo());
                            lblCellInfo.Text = v.ToString();
                            lblCellInfo.Visible = true;
                        }
                    }
                    else if (e.Alt)
                    {
                        // ±999 and ±9999 are passed to MoveCell as large steps, unlike the ±1
                        // single-cell step.
                        MoveCell(-999, 0);
                    }
                    else
                    {
                        MoveCell(-1, 0);
                    }
                    e.Handled = true;
                    break;

                case Keys.Right:
                    if (e.Shift)
                    {
                        p = new Point(w, h);
                        pnt = m_viewer.ScreenToWorld(p, _fromViewer);
                        p = new Point((int)(w + m_viewer.Viewport.Width * 0.2), h);
                        Common.Geometry.Point3D pnt1 = m_viewer.ScreenToWorld(p, _fromViewer);
                        ChangeZoom(pnt1.X - pnt.X, pnt1.Y - pnt.Y);
                    }
                    else if (e.Control)
                    {
                        if (m_active_mode == Common.OpenGL.MouseMode.MovePoint && IsValidPoly_SelectedID())
                        {
                            pnt = m_poly.Points[m_poly.SelectedID];
                            float K = (float)m_viewer.Distance(dis, _fromViewer);
                            pnt.X += K;
                            m_poly.ChangePoint(m_poly.SelectedID, pnt);
                            StringBuilder v = new StringBuilder();
                            v.Append(m_poly.GetInfo());
                            lblCellInfo.Text = v.ToString();
                            lblCellInfo.Visible = true;
                        }
                    }
                    else if (e.Alt)
                    {
                        MoveCell(999, 0);
                    }
                    else
                    {
                        MoveCell(1, 0);
                    }
                    e.Handled = true;
                    break;

                case Keys.Up:
                    // Up checks that the modifiers are exactly Shift, while the other arrows only
                    // check whether Shift is held.
                    if (e.Modifiers == Keys.Shift)
                    {
                        p = new Point(w, h);
                        pnt = m_viewer.ScreenToWorld(p, _fromViewer);
                        p = new Point(w, (int)(h + m_viewer.Viewport.Height * 0.2));
                        Common.Geometry.Point3D pnt1 = m_viewer.ScreenToWorld(p, _fromViewer);
                        ChangeZoom(pnt1.X - pnt.X, pnt1.Y - pnt.Y);
                    }
                    else if (e.Alt)
                    {
                        MoveCell(0, 999);
                    }
                    else if (e.Control)
                    {
                        // Ctrl+Up also moves the cell by 9999 before nudging the point; the other
                        // Ctrl+arrows only nudge the point.
                        MoveCell(0, 9999);

                        if (m_active_mode == Common.OpenGL.MouseMode.MovePoint && IsValidPoly_SelectedID())
                        {
                            pnt = m_poly.Points[m_poly.SelectedID];
                            float K = (float)m_viewer.Distance(dis, _fromViewer);
                            pnt.Y += K;
                            m_poly.ChangePoint(m_poly.SelectedID, pnt);
                            StringBuilder v = new StringBuilder();
                            v.Append(m_poly.GetInfo());
                            lblCellInfo.Text = v.ToString();
                            lblCellInfo.Visible = true;
                        }
                    }
                    else
                    {
                        MoveCell(0, 1);
                    }
                    e.Handled = true;
                    break;

                case Keys.Down:
                    if (e.Shift)
                    {
                        p = new Point(w, h);
                        pnt = m_viewer.ScreenToWorld(p, _fromViewer);
                        p = new Point(w, (int)(h + m_viewer.Viewport.Height * -0.1));
                        Common.Geometry.Point3D pnt1 = m_viewer.ScreenToWorld(p, _fromViewer);
                        ChangeZoom(pnt1.X - pnt.X, pnt1.Y - pnt.Y);
                    }
                    else if (e.Alt)
                    {
                        MoveCell(0, -999);
                    }
                    else if (e.Control)
                    {
                        if (m_active_mode == Common.OpenGL.MouseMode.MovePoint && IsValidPoly_SelectedID())
                        {
                            pnt = m_poly.Points[m_poly.SelectedID];
                            float K = (float)m_viewer.Distance(dis, _fromViewer);
                            pnt.Y += -K;
                            m_poly.ChangePoint(m_poly.SelectedID, pnt);
                            StringBuilder v = new StringBuilder();
                            v.Append(m_poly.GetInfo());
                            lblCellInfo.Text = v.ToString();
                            lblCellInfo.Visible = true;
                        }
                    }
                    else
                    {
                        MoveCell(0, -1);
                    }
                    e.Handled = true;
                    break;

                #endregion
                #region Polygon editing

                case Keys.A:
                    #region A: Move to next point

                    if (m_poly != null)
                    {
                        m_poly.MovePointID(1);
                        m_selection.Clear(false);
                        m_selection.Add(m_movingObject);
                        if (IsValidPoly_SelectedID())
                        {
                            m_selection.Add(m_poly.Points[m_poly.SelectedID]);
                        }
                        StringBuilder str = new StringBuilder();
                        str.Append(m_poly.GetInfo());
                        lblCellInfo.Text = str.ToString();
                        lblCellInfo.Visible = true;
                    }
                    #endregion
                    e.Handled = true;
                    break;
                case Keys.C:
                    #region C: Close polygon

                    // A polygon counts as closed when its first and last points lie within Eps of
                    // each other. Closing appends a copy of the first point, and opening removes
                    // that last point. Both rely on the polygon having at least one point.
                    if (m_polyindex > -1 && !m_lstPoly[m_polyindex].Points[0].NearPoint(m_lstPoly[m_polyindex].Points[m_lstPoly[m_polyindex].PointCount - 1], m_viewer.Eps))
                    {
                        m_lstPoly[m_polyindex].Add(m_lstPoly[m_polyindex].Points[0]);
                        glControl1.Invalidate();
                    }
                    #endregion
                    break;
                case Keys.O:
                    #region O: Open polygon

                    if (m_polyindex > -1 && m_lstPoly[m_polyindex].Points[0].NearPoint(m_lstPoly[m_polyindex].Points[m_lstPoly[m_polyindex].PointCount - 1], m_viewer.Eps))
                    {
                        m_lstPoly[m_polyindex].RemoveAt(m_lstPoly[m_polyindex].PointCount - 1);
                        glControl1.Invalidate();
                    }
                    #endregion
                    break;
                case Keys.D:
                    #region D: Delete point

                    if (m_pointindex > -1 && m_polyindex > -1)
                    {
                        // A point picked by index takes priority over Ctrl+D deletion of the
                        // selected vertex.
                        m_lstPoly[m_polyindex].RemoveAt(m_pointindex);
                    }
                    else if (e.Control && IsValidPoly_SelectedID())
                    {
                        pnt = m_poly.Points[m_poly.SelectedID];
                        m_poly.RemovePoint(pnt, m_viewer.Eps);
                        m_poly.MovePointID(-1);
                        m_selection.Clear(false);
                        // After removal and stepping back, the selected vertex is used without
                        // checking its range again.
                        m_selection.Add(m_poly.Points[m_poly.SelectedID]);
                        StringBuilder str = new StringBuilder();
                        str.Append(m_poly.GetInfo());
                        lblCellInfo.Text = str.ToString();
                        lblCellInfo.Visible = true;
                    }
                    #endregion
                    break;
                case Keys.Insert:
                    #region Insert: Insert a point after the selected one

                    // A midpoint is inserted only when a following vertex exists, so the last
                    // vertex has no Insert.
                    if (e.Control && IsValidPoly_SelectedID() && m_poly.SelectedID + 1 < m_poly.PointCount)
                    {
                        Common.Geometry.Point3D mid = m_poly.GetMidPoint(m_poly.Points[m_poly.SelectedID], m_poly.Points[m_poly.SelectedID + 1]);
                        m_poly.InsertPoint(mid, m_viewer.Eps);
                        m_poly.MovePointID(1);
                        m_selection.Clear(false);
                        m_selection.Add(m_poly.Points[m_poly.SelectedID]);
                        StringBuilder str = new StringBuilder();
                        str.Append(m_poly.GetInfo());
                        lblCellInfo.Text = str.ToString();
                        lblCellInfo.Visible = true;
                    }
                    #endregion
                    break;
                case Keys.Delete:
                    #region Delete: Remove polygon

                    if (m_polyindex > -1)
                    {
                        m_lstPoly.RemoveAt(m_polyindex);
                        glControl1.Invalidate();
                    }
                    #endregion
                    break;

                #endregion
                #region Time control

                case Keys.Home:
                    #region Home key of time control

                    timeControl1.GoFirst();
                    SetTime(timeControl1.Value);
                    if (timeControl1.UseGlobal)
                    {
                        // Jumping to the first step under global time also updates the
                        // initial-condition controls for the current layer and selection count.
                        ControlsIC(timeControl1.Index, layerControl1.SelectedLayer, m_selection.Objects.Count);
                    }
                    #endregion
                    break;
                case Keys.End:
                    #region End time control

                    timeControl1.GoLast();
                    SetTime(timeControl1.Value);
                    #endregion
                    break;
                case Keys.PageUp:
                    #region Page Up: Previous timestep
                    if (e.Control)
                    {
                        // Ctrl steps 100 time steps, Shift 10, and no modifier 1.
                        timeControl1.Go(-100);
                    }
                    else if (e.Shift)
                    {
                        timeControl1.Go(-10);
                    }
                    else
                    {
                        timeControl1.Go(-1);
                    }
                    SetTime(timeControl1.Value);
                    #endregion
                    break;
                case Keys.PageDown:
                    #region Page Down: Next timestep
                    if (e.Control)
                    {
                        timeControl1.Go(100);
                    }
                    else if (e.Shift)
                    {
                        timeControl1.Go(10);
                    }
                    else
                    {
                        timeControl1.Go(1);
                    }
                    SetTime(timeControl1.Value);
                    #endregion
                    break;

                #endregion
                #region Zoom, legend fonts

                case Keys.OemMinus:
                    if (e.Control)
                    {
                        // Ctrl+minus and Ctrl+plus widen or narrow the view by 0.2 on each side.
                        ChangeZoom(-0.2f, -0.2f, 0.2f, 0.2f);
                    }
                    break;
                case Keys.Oemplus:
                    if (e.Control)
                    {
                        ChangeZoom(0.2f, 0.2f, -0.2f, -0.2f);
                    }
                    break;
                case Keys.OemCloseBrackets:
                    if (e.Shift)
                    {
                        DecreaseLegendFonts();
                    }
                    break;
                case Keys.OemOpenBrackets:
                    if (e.Shift)
                    {
                        IncreaseLegendFonts();
                    }
                    break;

                #endregion
                #region Letters, undo/redo

                case Keys.E:
                    #region E: Entire grid / Export to bitmap

                    if (e.Control)
                    {
                        ViewFullExtent();
                    }
                    else if (e.Alt)
                    {
                        ExportBitmap();
                    }
                    #endregion
                    break;
                case Keys.G:
                    if (e.Control)
                    {
                        GotoTime();
                    }
                    break;
                case Keys.I:
                    if (e.Control)
                    {
                        lblCellInfo.Visible = !lblCellInfo.Visible;
                    }
                    break;
                case Keys.L:
                    #region L
                    if (e.Alt)
                    {
                        LayoutSettings.ShowDialog(this, m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", true);
                    }
                    #endregion
                    break;
                case Keys.K:
                    #region K
                    if (e.Alt)
                    {
                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(m_model.WorkPath);
                        LayoutSettings.ShowDialog(this, m_model, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", false);
                    }
                    #endregion
                    break;
                case Keys.H:
                    #region H
                    if (e.Control)
                    {
                        ShowHabitatOptions();
                    }
                    #endregion
                    break;
                case Keys.M:
                    #region M
                    if (e.Control)
                    {
                        StartMeasurement();
                    }
                    #endregion
                    break;
                case Keys.S:
                    #region S
                    if (e.Control)
                    {
                        ChangeMouseModeState(Common.OpenGL.MouseMode.Contour);
                    }
                    #endregion
                    break;
                case Keys.T:
                    #region T
                    // Alt+T alone is required; Ctrl+Alt+T is ignored. Every layer is redrawn after
                    // the cell shape changes.
                    if (e.Control == false && e.Alt)
                    {
                        m_model.Grid.ChangeTriangularCells();

                        foreach (Common.ViewLayers.Layer l in m_layers)
                        {
                            l.ReDraw();
                        }

                        glControl1.Invalidate();
                    }
                    #endregion
                    break;
                case Keys.V:
                    #region V
                    if (e.Control && !timeControl1.IsKeyActive)
                    {
                        GoToCell();
                    }
                #endregion
                    break;
                case Keys.W:
                    #region W
                    if (e.Control)
                    {
                        SetWindowSize();
                    }
                    #endregion
                    break;
                case Keys.Z:
                    #region Z
                    if (e.Alt)
                    {
                        UpdateScaleBarValue();
                        // Alt+Z returns early so it does not also trigger undo or point stepping.
                        break;
                    }

                    if (e.Control)
                    {
                        Undo(1);
                    }
                    else if (m_poly != null)
                    {
                        // Z without modifiers steps the selection back one vertex.
                        m_poly.MovePointID(-1);
                        m_selection.Clear(false);
                        if (IsValidPoly_SelectedID())
                        {
                            m_selection.Add(m_poly.Points[m_poly.SelectedID]);
                        }
                        StringBuilder str = new StringBuilder();
                        str.Append(m_poly.GetInfo());
                        lblCellInfo.Text = str.ToString();
                        lblCellInfo.Visible = true;
                    }
                    #endregion
                    break;
                case Keys.Y:
                    #region Y Redo
                    if (e.Control)
                    {
                        Redo(1);
                    }
                    #endregion
                    break;
                    #endregion
            }

            // Every key repaints and refreshes the mode, including keys that no case handles.
            glControl1.Invalidate();
            Active_Mode();
        }
        #region Helper routines

        /// <summary>
        /// Checks if Polyline is valid and PointCollection SelectedID is between PointCollection Limits
        /// </summary>
        private bool IsValidPoly_SelectedID()
        {
            // A selection is valid only for a non-empty, editable polyline whose SelectedID passes
            // IsBetween against PointCount.
            return (m_poly != null 
                && m_poly.PointCount > 0 
                && Common.Utilities.IsBetween(m_poly.SelectedID, 0, m_poly.PointCount)
                && m_poly.IsEditable);
        }

        #endregion
        /// <summary>
        /// Do not write the file
        /// </summary>
        public void ToggleJulianDates(bool isJulian)
        {
            // The legend is refreshed before the time array is reapplied, so it shows the new date
            // format.
            timeControl1.TimeArray.IsJulian = isJulian;
            m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
            m_legend.Invalidate();
            timeControl1.UpdateTimeArray(timeControl1.TimeArray);
            // ToggleJulian
            ChangeTimeOptions(null, null);
            timeControl1.Invalidate();
        }

        #endregion
        #endregion

    }
}
