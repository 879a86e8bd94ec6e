/*
 * Handles mouse release and wheel input on the 2D OpenGL view, plus a polygon selection check and
 * the Julian date toggle. MouseUp finishes what a press and drag started: it records an undo step
 * for a dragged ship track point, clears a pending selection, applies a zoom rectangle or
 * multi-select for the current mouse mode, resets temporary drawing and mouse modes, and lets
 * background tiles react to the new view. MouseWheel zooms about the world point under the cursor
 * and rescales the stored previous point to match. Both handlers skip their view work when the
 * form is not the active MDI child, and make the GL context current before drawing.
 */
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
    public partial class frmView2D : EVRALIX.Common.frmBase, EVRALIX.Interfaces.IFormInputUpdater
    {
        #region Control events - mouse, key
        #region MouseUp

        /// <summary>
        /// Runs after each button release, whatever mode is active, and ends by calling Active_Mode
        /// so the toolbar and state match the mode that is left.
        /// </summary>
        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {
            #region Middle button (Pan button)

            // Releasing the middle button ends a temporary pan, so the pan button is unchecked.
            if (e.Button == MouseButtons.Middle)
            {
                btn2DHPan.Checked = false;
            }
            #endregion

            // A drag that moved an object, rather than a selection rectangle, is committed here as
            // one undo step.
            if (!m_selectObject && m_movingObject is EVRALIX.Common.SystemHelpers.SelectedObject)
            {
                EVRALIX.Common.SystemHelpers.SelectedObject obj = (EVRALIX.Common.SystemHelpers.SelectedObject)m_movingObject;
                // Only objects at level 3 or deeper carry the three indices used below.
                if (obj.Level > 2)
                {
                    if (obj.Type == Common.SystemHelpers.ObjectType.ShipTrack)
                    {
                        // Indices are zero based, so one is added for display; for example Indices
                        // {0, 1, 4} gives "#5 track #2 of " followed by the ship text.
                        string info = string.Format("#{0} track #{1} of {2}", obj.Indices[2] + 1, obj.Indices[1] + 1, (((object[])obj.Objects)[0] as EFDC.ShipInfo).ToString());
                        if (m_UndoRedo != null) { m_UndoRedo.SaveUndoRedo(obj.Layer, obj.Indices, 4305, info); }
                    }
                }
            }

            // Cleared before the active child check so a drag never stays pending on an inactive
            // form.
            m_movingObject = null;

            // In an MDI host only the active child handles the release further.
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;

            glControl1.MakeCurrent();
            // Set before any view change below.
            m_view_changed = false;
            #region Clear selection

            // A release while a selection is pending clears it and redraws.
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
                // A release within the selection tolerance, converted to world distance, counts as
                // a click and does not zoom, so tiny rectangles are ignored.
                if (!m_prev.NearPoint(m_current, m_viewer.Distance(m_sel_tol, _fromViewer)))
                {
                    // The rectangle runs from the press point m_prev to the release point
                    // m_current and is converted to viewer coordinates before the view is fitted
                    // to it.
                    EVRALIX.Bounds bounds = new EVRALIX.Bounds(m_prev, m_current);

                    ViewExtent(bounds.Transform(_toViewer), false, 0.0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectCell)
            {
                if (m_draw == EVRALIX.Common.Enums.DrawMode.Line)
                {
                    // The argument is true only when Shift is not held at release.
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectElement)
            {
                if (m_draw == EVRALIX.Common.Enums.DrawMode.Box)
                {
                    MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            else if (m_active_mode == Common.OpenGL.MouseMode.SelectContour)
            {
                if (m_draw == EVRALIX.Common.Enums.DrawMode.Polygon)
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
                // In Measure mode only a right click on a face drawing starts a multi-select.
                if (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.Measure && e.Button == MouseButtons.Right)
                {
                    if (m_draw == Common.Enums.DrawMode.Face) MultiSelectTool((ModifierKeys & Keys.Shift) == 0);
                }
            }
            // Move point mode drops the selection flag so the next press starts fresh.
            if (m_active_mode == Common.OpenGL.MouseMode.MovePoint)
            {
                m_selectObject = false;
            }

            if (m_draw != EVRALIX.Common.Enums.DrawMode.None)
            {
                // Polyline and face drawings take several clicks, so they keep their draw mode
                // across releases; every other draw mode ends here.
                if (m_draw != EVRALIX.Common.Enums.DrawMode.Polyline && m_draw != EVRALIX.Common.Enums.DrawMode.Face && m_draw != EVRALIX.Common.Enums.DrawMode.Polyline)
                {
                    m_draw = Common.Enums.DrawMode.None;
                }
                glControl1.Invalidate();
            }
            // Any mode set just for this press, such as a zoom rectangle, goes back to normal.
            m_temp_mode = Common.OpenGL.MouseMode.Normal;

            Cursor = (m_active_mode == EVRALIX.Common.OpenGL.MouseMode.ZoomPan) ? Cursors.SizeAll : Cursors.Default;
            #region Clean up background tiles

            // Tiles are refreshed only once the mouse is released, not during the drag.
            if (m_background != null || m_moved)
            {
                if (m_background != null)
                {
                    m_background.ViewChanged();
                }
                m_moved = false;
            }
            #endregion
            Active_Mode();
        }
        #endregion
        #region MouseWheel

        /// <summary>
        /// Zooms about the cursor position; ignored until the GL control has loaded and when
        /// another MDI child is active.
        /// </summary>
        private void glControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!m_GlLoaded) return;
            if (MdiParent != null && MdiParent.ActiveMdiChild != this) return;
            glControl1.MakeCurrent();

            // Marks that the latest view change came from the wheel.
            m_mousewheel = true;

            Point pt = e.Location;

            // The cursor is turned into a world point before zooming so that point stays fixed
            // under the cursor.
            Common.Geometry.Point3D p = m_viewer.ScreenToWorld(pt, _fromViewer);

            double factor;
            // Positive delta zooms in and negative zooms out with reciprocal factors: delta 120
            // gives 1 − 0.1 = 0.9, delta −120 gives 1 / 0.9 ≈ 1.111, so one notch in and one notch
            // out cancel.
            if (e.Delta > 0)
                factor = 1.0 - (double)e.Delta / 1200.0;
            else
                factor = 1.0 / (1.0 + (double)e.Delta / 1200.0);

            // Zoom in on point p
            //
            m_viewer.ZoomAt(p, factor);

            // Moves m_prev toward p by the same factor as the zoom; with factor 0.9, m_prev.X =
            // 100 and p.X = 0, nx = 90.
            double nx = factor * m_prev.X + (1 - factor) * p.X;
            double ny = factor * m_prev.Y + (1 - factor) * p.Y;

            // The view is rescaled and updated before m_prev is replaced, and Z is kept as it was.
            AutoScaleView(null);
            UpdateView(true);
            m_prev = new Common.Geometry.Point3D(nx, ny, m_prev.Z);
            glControl1.Invalidate();

            // The scale bar is refreshed only when one is present.
            if (m_scalebar != null) m_scalebar.UpdateScale();
        }

        #endregion
        #region KeyDown
                #region Help, window style
                    #region User removes last created point by holding the Esc key
                    #endregion
                #endregion
                #region Julian/Calendar, WGS84 coordinates
                    #region Julian dates
                    #endregion
                    #region WGS84 coordinates
                    #endregion
                #endregion
                #region Arrows
                #endregion
                #region Polygon editing
                    #region A: Move to next point
                    #endregion
                    #region C: Close polygon
                    #endregion
                    #region O: Open polygon
                    #endregion
                    #region D: Delete point
                    #endregion
                    #region Insert: Insert a point after the selected one
                    #endregion
                    #region Delete: Remove polygon
                    #endregion
                #endregion
                #region Time control
                    #region Home key of time control
                    #endregion
                    #region End time control
                    #endregion
                    #region Page Up: Previous timestep
                    #endregion
                    #region Page Down: Next timestep
                    #endregion
                #endregion
                #region Zoom, legend fonts
                #endregion
                #region Letters, undo/redo
                    #region E: Entire grid / Export to bitmap
                    #endregion
                    #region L
                    #endregion
                    #region K
                    #endregion
                    #region H
                    #endregion
                    #region M
                    #endregion
                    #region S
                    #endregion
                    #region T
                    #endregion
                    #region V
                #endregion
                    #region W
                    #endregion
                    #region Z
                    #endregion
                    #region Y Redo
                    #endregion
                    #endregion
        #region Helper routines

        /// <summary>
        /// Checks if Polyline is valid and PointCollection SelectedID is between PointCollection Limits
        /// </summary>
        private bool IsValidPoly_SelectedID()
        {
            // The null check comes first so the later checks never touch a missing polygon; true
            // only for a non-empty, editable polygon whose selected index passes IsBetween against
            // 0 and PointCount.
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
            // The flag is set on the shared time array before the legend, the time control and the
            // time options are refreshed from it.
            timeControl1.TimeArray.IsJulian = isJulian;
            // The legend receives the time control's current text.
            m_legend.Refresh(m_model, m_layers, timeControl1.ToString(), m_viewer);
            m_legend.Invalidate();
            // The same time array is passed back so the control rebuilds its display with the new
            // flag.
            timeControl1.UpdateTimeArray(timeControl1.TimeArray);
            // ToggleJulian
            ChangeTimeOptions(null, null);
            // Redraws the time control last, after the time options have been applied.
            timeControl1.Invalidate();
        }

        #endregion
        #endregion

    }
}
