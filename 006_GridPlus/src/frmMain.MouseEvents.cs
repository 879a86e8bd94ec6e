/*
 * Turns mouse input on the OpenGL view into navigation, selection, drawing, editing and measuring
 * for the main form. The press, move and release handlers work together through shared fields.
 * m_mode picks the tool and m_currState tracks the gesture in progress. m_prev and m_curr hold
 * world points, m_points collects vertices, and m_workingPoint and m_workingNode hold whatever is
 * being dragged. MouseDown starts a gesture or makes a one-click edit, MouseMove updates previews
 * and drags, and MouseUp commits drags, restores the earlier state and saves undo snapshots.
 * Right-click finishes shapes or opens a menu chosen from the selected or snapped object, and the
 * wheel zooms around the cursor.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using MongoDB.Bson;
using OpenTK.Graphics;
using OpenTK.Mathematics;
using OpenTK.WinForms;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Media;
using System.Windows.Forms;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using FileDialog = System.Windows.Forms.FileDialog;

namespace GridPlus {
    public partial class frmMain {
        #region Events

        private void glControl_MouseDown(object? sender, MouseEventArgs e) {
            // Nothing is handled until the GL control reports ready, so clicks during start-up are
            // ignored.
            if(!m_glReady) {
                return;
            }

            // Any press clears the object info label before the new click is processed.
            lblObjectInfo.Text = "";

            glControl1.MakeCurrent();
            // The press point is stored in m_curr before any snap lookup, so later handlers and
            // the snap helpers see this click's world position.
            Point3D? pt = m_viewer.ScreenToWorld(e.Location, _fromViewer);
            m_curr = pt;
            // Only DrawOutline mode passes true to the snap search; every other mode uses the
            // default search.
            m_snapObject = GetSnapObject(pt, m_mode == MouseMode.DrawOutline);
            // GetSnapPoint takes no arguments, so it is called only after m_curr and m_snapObject
            // hold this click's values.
            Point3D? snapPoint = GetSnapPoint();
            // The selection tolerance is converted by the viewer into a world distance. It is used
            // below only when inserting nodes into splines or polylines.
            float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

            if(e.Button == MouseButtons.Left) {
                // m_prev anchors every later drag: the zoom box in MouseUp, and pan, translate and
                // control-point deltas in MouseMove.
                m_prev = pt;
                m_last = e.Location;
                // Every left press empties the multi-selection, including in Lasso mode, before a
                // new lasso starts.
                m_multiSel.Clear(false);

                switch(m_mode) {
                    case MouseMode.ZoomOut:
                        // The view is saved first. MouseUp then zooms to the box spanned from
                        // m_prev to the release point.
                        SaveView(true);
                        m_currState = MouseState.ZoomOut;

                        break;

                    case MouseMode.Move:
                        // Move mode only saves the view here. MouseMove switches to PanWorld once
                        // the left button is dragged.
                        SaveView(true);
                        break;

                    case MouseMode.Select:
                        SelectObject(pt);
                        break;

                    case MouseMode.AddPolyline:
                    case MouseMode.DrawOutline:
                        // The first left click starts a shape and later clicks add vertices. For
                        // example, click A (no snap) gives [A]; click B gives [A,B]; a click on
                        // snap point C gives [A,B,C], builds the shape and resets the state. A
                        // first click that lands on a snap point only starts the shape there.
                        if(m_currState != MouseState.RubberBand && m_currState != MouseState.RubberLine) {
                            m_points.Clear();
                            // DrawOutline uses RubberBand and AddPolyline uses RubberLine. The
                            // right-click handler reads this state to decide whether a spline or a
                            // polyline is built.
                            m_currState = m_mode == MouseMode.DrawOutline ? MouseState.RubberBand : MouseState.RubberLine;
                            m_workingPoint = pt;
                        }

                        if(snapPoint != null) {
                            pt = snapPoint;

                            if(m_points.Count > 0) {
                                m_points.Add(pt);

                                if(m_mode == MouseMode.DrawOutline) {
                                    AddSpline();
                                } else if(m_mode == MouseMode.AddPolyline) {
                                    AddPolyline();
                                }

                                // Resetting the state and the snap object means the next left
                                // click starts a fresh shape rather than extending the finished
                                // one.
                                m_currState = MouseState.None;
                                m_snapObject = null;
                            } else {
                                m_points.Add(pt);
                            }
                        } else {
                            m_points.Add(pt);
                        }

                        glControl1.Invalidate();

                        break;

                    case MouseMode.Lasso:
                        // The lasso polygon grows by one vertex per left click. A right click
                        // closes it and runs the selection.
                        if(m_currState != MouseState.RubberLine) {
                            m_multiSel.Clear(false);
                            m_points.Clear();
                            m_currState = MouseState.RubberLine;
                            m_workingPoint = pt;
                        }

                        m_points.Add(pt);
                        glControl1.Invalidate();

                        break;

                    case MouseMode.AddPoint:
                        // AddPoint acts only on a snapped object. Grid hits insert a cell at the
                        // hit node's I/J. Spline and polyline hits need Fraction > 0, while
                        // DeletePoint needs Fraction == 0, so the two modes respond to different
                        // kinds of hit.
                        if(m_snapObject is SelectedObject so) {
                            if(so.Type == ObjectType.OverlayGridBlock) {
                                CurvilinearGrid gr = (CurvilinearGrid)so.Layer;
                                GridNode node = (GridNode)so.Objects[0];
                                gr.InsertGridCellAt(node.I, node.J);
                                gr.ReDraw();
                                glControl1.Invalidate();

                                // The undo snapshot is taken after the edit and the redraw, so it
                                // records the layer as it is after the edit.
                                m_Undo.Save(gr, ActionType.AddGridNode);

                                EnabledExport4Demo(gr);
                            } else if(so.Type == ObjectType.SplineObject && so.Fraction > 0) {
                                SplineLayer sl = (SplineLayer)so.Layer;
                                EVRALIX.Common.Geometry.Spline spline = (EVRALIX.Common.Geometry.Spline)so.Objects[0];
                                spline.InsertNodeAt(pt, tol);
                                sl.UpdateData();
                                glControl1.Invalidate();

                                m_Undo.Save(sl, ActionType.AddSplineNode);
                            } else if(so.Type == ObjectType.OverlayPolyLine3D && so.Fraction > 0) {
                                OverlayLayer ol = (OverlayLayer)so.Layer;
                                Polyline3D pl = (Polyline3D)so.Objects[0];

                                pl.InsertNodeAt(pt, tol);
                                ol.ReDraw();
                                glControl1.Invalidate();
                                m_Undo.Save(ol, ActionType.AddPolylineNode);
                            }
                        }

                        break;

                    case MouseMode.EditPoint:
                        // The priority order is: a selected polyline starts a whole-polyline
                        // translate, then a snapped grid node starts a node move, then any snap
                        // point is dragged on its own.
                        if(m_selectedObject is Polyline3D) {
                            m_currState = MouseState.TranslatePolyline;
                        } else if(m_snapObject is GridNode gn) {
                            m_workingNode = gn;
                            // The node's starting X/Y is copied into m_backup before the drag
                            // changes the node.
                            m_backup.Assign(m_workingNode.X, m_workingNode.Y, 0);

                            if(m_selectedObject is GridBlock gb2) {
                                // When a grid block is selected, the node moves through the
                                // block's transform. MouseMove calls TransformTo, and MouseUp
                                // calls ApplyTransform followed by DeleteTransform.
                                gb2.CreateTransform(m_workingNode);
                            }

                            m_currState = MouseState.MoveGridNode;
                        } else if(snapPoint != null) {
                            // m_workingPoint refers to the snap point object itself. MouseMove
                            // assigns the new coordinates into that same object.
                            m_workingPoint = snapPoint;
                            m_backup.Assign(m_workingPoint, true);
                            m_currState = MouseState.MovePolylineNode;
                        }

                        break;

                    case MouseMode.DeletePoint:
                        if(m_snapObject is SelectedObject so2) {
                            if(so2.Type == ObjectType.SplineObject && so2.Fraction == 0) {
                                SplineLayer sl = (SplineLayer)so2.Layer;
                                EVRALIX.Common.Geometry.Spline hitSpline = (EVRALIX.Common.Geometry.Spline)so2.Objects[0];
                                // Indices[1] holds the hit node's position in the node list. It is
                                // range-checked before removal, so a stale index does nothing.
                                int nodeIdx = so2.Indices[1];

                                if(nodeIdx >= 0 && nodeIdx < hitSpline.Controls.Count) {
                                    hitSpline.Remove(hitSpline.Controls[nodeIdx]);

                                    // A spline left with fewer than two control nodes is removed
                                    // from its layer entirely. For example, deleting one node of a
                                    // two-node spline removes the whole spline.
                                    if(hitSpline.Controls.Count < 2) {
                                        sl.RemoveSpline(hitSpline);
                                    }

                                    // The stored index is reset to 0 so the snap record no longer
                                    // points past the shortened list.
                                    so2.Indices[1] = 0;
                                    sl.UpdateData();
                                    glControl1.Invalidate();

                                    m_Undo.Save(sl, ActionType.DeleteSplineNode);
                                }
                            } else if(so2.Type == ObjectType.OverlayPolyLine3D && so2.Fraction == 0) {
                                OverlayLayer ol = (OverlayLayer)so2.Layer;
                                Polyline3D poly = (Polyline3D)so2.Objects[0];
                                int indx = so2.Indices[1];

                                if(indx >= 0 && indx < poly.Points.Count) {
                                    poly.Points.Remove(poly.Points[indx]);

                                    // A polyline follows the same rule: one remaining point
                                    // removes the polyline from the overlay.
                                    if(poly.Points.Count < 2) {
                                        ol.Objects.Remove(poly);
                                    }

                                    so2.Indices[1] = 0;
                                    ol.ReDraw();
                                    glControl1.Invalidate();

                                    m_Undo.Save(ol, ActionType.DeletePolylineNode);
                                }
                            }
                        } else if(m_snapObject is GridNode gn2) {
                            // A snapped grid node is deleted only when the active layer is a
                            // curvilinear grid. Otherwise the click does nothing.
                            Layer? la = GetActiveLayer(true);

                            if(la is CurvilinearGrid) {
                                (la as CurvilinearGrid).DeleteGridNode(gn2.I, gn2.J);
                                la.ReDraw();
                                glControl1.Invalidate();

                                m_Undo.Save(la, ActionType.DeleteGridNode);

                                EnabledExport4Demo(la);
                            }
                        }

                        break;
                        
                        // Measurement tool handling
                    case MouseMode.Measure:
                        // The first click fixes both ends at the press point. The second click
                        // fixes the end and stops tracking. While m_measuring is true, MouseMove
                        // with no button held keeps moving the end. m_hasMeasure stays set after
                        // the second click.
                        if(!m_measuring) {
                            m_measureStart = pt;
                            m_measureEnd = pt;
                            m_measuring = true;
                            m_hasMeasure = true;
                        } else {
                            m_measureEnd = pt;
                            m_measuring = false;
                        }

                        ShowMeasurement();
                        glControl1.Invalidate();

                        break;
                }
            } else if(e.Button == MouseButtons.Right) {
                // The modifier check uses equality, so Shift+Ctrl or Alt+Shift fall through to the
                // tool handling. The current state is saved in m_prevState so MouseUp can restore
                // it after the pan or zoom.
                if(ModifierKeys == Keys.Shift) {
                    m_prev = pt;
                    SaveView(true);
                    m_prevState = m_currState;
                    m_currState = MouseState.PanWorld;
                    glControl1.Cursor = Cursors.SizeAll;
                } else if(ModifierKeys == Keys.Alt) {
                    m_prev = pt;
                    SaveView(true);
                    m_prevState = m_currState;
                    m_currState = MouseState.ZoomOut;
                    glControl1.Cursor = Cursors.Cross;
                } else {
                    switch(m_mode) {
                        case MouseMode.Lasso:
                            // A right click during a lasso adds the final vertex and selects by
                            // the polygon when at least two points exist. Otherwise an existing
                            // multi-selection opens the edit menu. Lasso mode never reaches the
                            // general context menus.
                            if(m_currState == MouseState.RubberLine) {
                                m_points.Add(pt);

                                if(m_points.Count > 1) {
                                    SelectObjectByPolygon();
                                    glControl1.Invalidate();
                                }

                                m_currState = MouseState.None;
                                return;
                            } else if(m_multiSel.Count > 0) {
                                HandleEditMenu(pt, e.Location);
                                return;
                            }

                            return;

                        case MouseMode.AddPolyline:
                        case MouseMode.DrawOutline:
                            // A right click finishes the shape with the clicked (or snapped) point
                            // as the last vertex. For example, left A then right B gives [A,B] and
                            // the shape is built. When no shape is being drawn, the click is
                            // ignored and no menu opens.
                            if(m_currState != MouseState.RubberBand && m_currState != MouseState.RubberLine) {
                                return;
                            }

                            if(snapPoint != null) {
                                pt = snapPoint;
                                m_snapObject = null;
                            }

                            m_points.Add(pt);

                            if(m_points.Count > 1) {
                                if(m_currState == MouseState.RubberBand) {
                                    AddSpline();
                                } else if(m_currState == MouseState.RubberLine) {
                                    AddPolyline();
                                }

                                glControl1.Invalidate();
                            }

                            m_currState = MouseState.None;

                            return;
                    }

                    // Single selection or snap object selection
                    ObjectType type = ObjectType.None;
                    // From here on, an ObjectType is derived from the selection, or from a snapped
                    // spline, and used to pick the menu.
                    Layer? active_layer = GetActiveLayer(true);

                    // If active layer is spline layer, and is in edit mode, select spline immediately.
                    if(active_layer is SplineLayer && m_snapObject is SelectedObject sel) {
                        if(sel.Type == ObjectType.SplineObject) {
                            m_selectedObject = m_snapObject;
                        }
                    }

                    // A SelectedObject wrapper supplies its own type. Bare grid or polyline
                    // objects are mapped to a type. A bare Spline leaves the type as None, which
                    // opens the default context menu.
                    if(m_selectedObject is SelectedObject so) {
                        type = so.Type;

                        if(so.Type == ObjectType.SplineObject) {
                            m_selectedSpline = so;
                        }
                    } else if(!(m_selectedObject is EVRALIX.Common.Geometry.Spline)) {
                        if(m_selectedObject is GridBlock) {
                            type = ObjectType.GridBlock;
                        } else if(m_selectedObject is GridNode) {
                            type = ObjectType.GridNode;
                        } else if(m_selectedObject is Polyline3D) {
                            type = ObjectType.OverlayPolyLine3D;
                        } else if(m_snapObject is SelectedObject so_snap) {
                            if(so_snap.Type == ObjectType.SplineObject) {
                                m_selectedSpline = so_snap;
                                type = so_snap.Type;
                            }
                        }
                    }

                    switch(type) {
                        case ObjectType.GridNode:
                            if(m_selectedObject is GridNode) {
                                ShowGridPointMenu(pt, e.Location);
                            }

                            break;

                        case ObjectType.GridBlock:
                            if(m_selectedObject is GridBlock) {
                                ShowGridEditMenu(pt, e.Location);
                            }

                            break;

                        case ObjectType.SplineObject:
                            // The menu opens only when a spline wrapper was recorded in
                            // m_selectedSpline.
                            if(m_selectedSpline is null)
                                break;
                            glControl1.Invalidate();        // Highlight Selected Spline

                            ShowSplineEditMenu(pt, e.Location);

                            break;

                        case ObjectType.SplineObjectCollection:
                            ShowSplineCollectionMenu(pt, e.Location);

                            break;

                        case ObjectType.OverlayPolyLine3D:
                            ShowPolylineMenu(pt, e.Location);
                            break;

                        default:
                            ShowContextMenu(pt, e.Location);
                            break;
                    }
                }
            } else if(e.Button == MouseButtons.Middle) {
                // The middle button does not pan directly. It switches the tool to Move and checks
                // the pan button to match.
                btnPan.Checked = true;
                SetMouseMode(MouseMode.Move);
            }
        }

        // Show the cursor coordinates.
        private void ShowCoords(double lon, double lat) {
            string info = string.Empty;

            // If either value is NaN, the label is cleared rather than showing a partial reading.
            if(!double.IsNaN(lon) && !double.IsNaN(lat)) {
                // Geographic degrees get six decimals. Projected metres get three, and the UTM
                // zone prefix is added only when it is non-zero.
                if(m_ISWGS84 == 1) {
                    info = $"Lon./Lat.: {lon:F6}  {lat:F6}";
                } else {
                    if(m_UtmZone != 0) {
                        info = $"UTM Zone: {m_UtmZone}; X/Y: {lon:F3}  {lat:F3}";
                    } else {
                        info = $"X/Y: {lon:F3}  {lat:F3}";
                    }
                }
            }

            lblGeoCoords.Text = info;
            lblGeoCoords.Visible = true;

            // Only the combined coordinates label stays visible. The separate UTM labels are
            // hidden on every update.
            toolStripStatusLabel2.Visible = false;
            lblUtmCoords.Visible = false;
            lblUTMZone.Visible = false;
        }

        // Show the measurement
        private void ShowMeasurement() {
            string unit = "m";
            // The factor converts metres into the display unit. It stays 1 for metres under 1000.
            double factor = 1;

            // Measure in right units (meters at least for X/Y and angle)
            // 1. Take the coordinates in project coordinate system
            double x1 = m_measureStart.X;
            double y1 = m_measureStart.Y;
            double x2 = m_measureEnd.X;
            double y2 = m_measureEnd.Y;

            // The midpoint of the segment is used only to choose the UTM zone and hemisphere for
            // the conversion.
            double x_center = (m_measureStart.X + m_measureEnd.X) / 2.0f;
            double y_center = (m_measureStart.Y + m_measureEnd.Y) / 2.0f;

            // Transform the project system to UTM (no system: the project coordinates are metres)
            GeographicCoordinateSystem gcs = GeographicCoordinateSystem.WGS84;
            var (lon, lat) = EVRALIX.Cartography.Transform(EVRALIX.Cartography.GetCoordTrans(_coordSys, gcs), x_center, y_center);
            // GetZone's sign is dropped. The hemisphere comes from lat > 0 alone, so a midpoint
            // exactly on the equator uses the southern projection.
            int gcs_zone = Math.Abs(EVRALIX.Cartography.GetZone(lon, lat));
            ProjectedCoordinateSystem pro = ProjectedCoordinateSystem.WGS84_UTM(gcs_zone, lat > 0);
            ICoordinateTransformation trans = EVRALIX.Cartography.GetCoordTrans(_coordSys, pro);

            // An endpoint that fails the validity check in the project system keeps its
            // untransformed coordinates.
            if(EVRALIX.Cartography.IsCoordinatesValid(m_measureStart.X, m_measureStart.Y, _coordSys)) {
                (x1, y1) = EVRALIX.Cartography.Transform(trans, m_measureStart.X, m_measureStart.Y);
            }

            if(EVRALIX.Cartography.IsCoordinatesValid(m_measureEnd.X, m_measureEnd.Y, _coordSys)) {
                (x2, y2) = EVRALIX.Cartography.Transform(trans, m_measureEnd.X, m_measureEnd.Y);
            }

            double dx = x2 - x1;
            double dy = y2 - y1;
            double length = Math.Sqrt(dx * dx + dy * dy);
            // Atan2 returns radians counter-clockwise from +X, and the result is converted to
            // degrees here despite the name. For example, dx=3 and dy=4 give Length 5 and Angle
            // 53.13°.
            double angle_rad = (Math.Atan2(dy, dx) * 180) / Math.PI;

            // Unit choice depends on the metre length. For example, 2000 m shows as 1.243 miles in
            // English units, 500 m as 1640.420 feet, and 2500 m metric as 2.500 km.
            if(m_unit == UnitSystem.English) {
                if(length > 1609.34) {
                    unit = "miles";
                    factor = 1.0 / 1609.34;
                } else {
                    unit = "feet";
                    factor = 1.0 / 0.3048;
                }
            } else {
                if(length > 1000) {
                    unit = "km";
                    factor = 0.001;
                }
            }

            // ΔX, ΔY and Length share one factor. The angle is unitless and is not scaled.
            lblStatus.Text =
                $"ΔX = {factor * dx:F3} {unit}, " +
                $"ΔY = {factor * dy:F3} {unit}, " +
                $"Angle = {angle_rad:F2}°, " +
                $"Length = {factor * length:F3} {unit}";
        }

        private void glControl_MouseUp(object? sender, MouseEventArgs e) {
            if(!m_glReady) {
                return;
            }

            Point3D? pt = m_viewer.ScreenToWorld(e.Location, _fromViewer);
            // Mouse movements must be processed by world coords.
            m_curr = pt;
            Layer? layer = GetActiveLayer(true);

            // Releasing a control point ends a grid drag. Rotation and Resize repeat the calls
            // MouseMove makes, passing true instead of false. The selection is then cleared and
            // the method returns before the state handling.
            if(m_selectedObject is ControlPoint cp) {
                switch(cp.Type) {
                    case ControlType.Focal:
                        glControl1.Invalidate();

                        break;

                    case ControlType.Rotation:
                        cp.Grid.Rotate(m_prev, m_curr, true);
                        glControl1.Invalidate();

                        break;

                    case ControlType.Resize:
                        cp.Grid.Resize(true, _coordSys);
                        glControl1.Invalidate();

                        break;
                }

                m_selectedObject = null;

                return;
            }

            switch(m_currState) {
                case MouseState.ZoomOut:
                    SaveView(true);
                    // The zoom box runs from the press point to the release point. The state set
                    // before the zoom began is then restored.
                    Bounds bb = new Bounds(m_prev, m_curr);
                    ViewExtent(bb);

                    m_currState = m_prevState;
                    glControl1.Cursor = Cursors.Default;

                    break;

                case MouseState.PanWorld:
                    // Ending a pan only restores the earlier state and cursor, because MouseMove
                    // has already moved the view.
                    m_currState = m_prevState;
                    glControl1.Cursor = Cursors.Default;

                    break;

                case MouseState.MoveGridNode:
                    // The block transform created on MouseDown is applied once and then discarded,
                    // so the next node drag starts a new one.
                    if(m_selectedObject is GridBlock gb) {
                        gb.ApplyTransform();
                        gb.DeleteTransform();
                    }

                    if(layer is CurvilinearGrid) {
                        CurvilinearGrid gr = (CurvilinearGrid)layer;
                        gr.ReDraw();
                        glControl1.Invalidate();
                        // The undo snapshot is saved only for curvilinear grid layers.
                        m_Undo.Save(layer, ActionType.MoveGridNode);
                    }

                    m_currState = MouseState.None;

                    break;

                case MouseState.MovePolylineNode:
                    if(layer != null) {
                        // The undo entry is saved under the MoveSplineNode action whatever kind of
                        // layer is active.
                        m_Undo.Save(layer, ActionType.MoveSplineNode);
                    }

                    m_currState = MouseState.None;

                    break;

                case MouseState.TranslatePolyline:
                    if(layer != null) {
                        m_Undo.Save(layer, ActionType.MovePolylineNode);
                    }

                    m_currState = MouseState.None;

                    break;
            }
        }

        private void glControl_MouseMove(object? sender, MouseEventArgs e) {
            if(!m_glReady) {
                return;
            }

            bool redraw = false;

            Point3D? pt = m_viewer.ScreenToWorld(e.Location, _fromViewer);
            m_curr = pt;
            Layer? active_layer = GetActiveLayer(true);
            // A snap point found while hovering forces a repaint at the end of the method, even
            // with no gesture active.
            Point3D? pt_snap = GetSnapPoint();

            // Handle measurement rubberband update (even when buttons are up)
            if(m_mode == MouseMode.Measure && e.Button == MouseButtons.None) {
                if(m_measuring) {
                    m_measureEnd = pt;
                    ShowMeasurement();
                    glControl1.Invalidate();
                }

                return;
            }

            if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
                if(e.Button == MouseButtons.Left) {
                    if(m_selectedObject is ControlPoint cp) {
                        // Drag points are converted from the view system into the grid's own
                        // system. The validity test uses the active layer's system, and points
                        // that fail it stay unconverted.
                        CurvilinearGrid? grd = cp.Grid;
                        CoordinateSystem? gridCoordSys = grd.CoordSys;
                        var transform = EVRALIX.Cartography.GetCoordTrans(_coordSys, gridCoordSys);

                        double prevX = m_prev.X;
                        double prevY = m_prev.Y;
                        double currX = m_curr.X;
                        double currY = m_curr.Y;

                        if(EVRALIX.Cartography.IsCoordinatesValid(m_prev.X, m_prev.Y, active_layer.CoordSys)) {
                            (prevX, prevY) = EVRALIX.Cartography.Transform(transform, m_prev.X, m_prev.Y);
                        }

                        if(EVRALIX.Cartography.IsCoordinatesValid(m_curr.X, m_curr.Y, active_layer.CoordSys)) {
                            (currX, currY) = EVRALIX.Cartography.Transform(transform, m_curr.X, m_curr.Y);
                        }

                        switch(cp.Type) {
                            case ControlType.Focal:
                                // The offset is the incremental delta, and m_prev then advances.
                                // For example, prev (10,10) and curr (12,15) shift the grid by
                                // (2,5), and the next move measures from (12,15).
                                grd.Offset(currX - prevX, currY - prevY);
                                m_prev = m_curr;

                                glControl1.Invalidate();
                                return;

                            case ControlType.Rotation:
                                grd.Rotate(new Point3D(prevX, prevY, 0), new Point3D(currX, currY, 0), false);
                                m_prev = m_curr;
                                glControl1.Invalidate();

                                return;

                            case ControlType.Resize:
                                // Resize moves the control point to the cursor and does not
                                // advance m_prev. The grid then recomputes from the new control
                                // position.
                                cp.Assign(currX, currY, 0);
                                grd.Resize(false, _coordSys);
                                glControl1.Invalidate();

                                return;
                        }
                    } else if(m_mode == MouseMode.Move) {
                        glControl1.Cursor = Cursors.SizeAll;
                        // Dragging in Move mode enters PanWorld here rather than on press, so a
                        // plain click does not pan.
                        m_currState = MouseState.PanWorld;
                    }
                }
            }

            switch(m_currState) {
                case MouseState.ZoomOut:
                    redraw = true;

                    break;

                case MouseState.PanWorld:
                    // The viewer bounds are converted to world coordinates, shifted by m_prev
                    // minus m_curr, and converted back. m_prev is not advanced, so the point
                    // grabbed on press stays under the cursor as the view moves.
                    Bounds b = m_viewer.Bounds.Transform(_fromViewer);

                    if(m_prev != null) {
                        b.Offset(m_prev.X - m_curr.X, m_prev.Y - m_curr.Y, 0);
                    }

                    m_viewer.Bounds.Assign(b.Transform(_toViewer));
                    m_viewer.SetView(glControl1.ClientRectangle, false);
                    UpdateView(false);
                    redraw = true;

                    break;

                case MouseState.RubberBand:
                case MouseState.RubberLine:
                    // In rubber states, only the live end point follows the cursor for the
                    // preview.
                    m_workingPoint = pt;
                    redraw = true;

                    break;

                case MouseState.MovePolylineNode:
                    if(m_workingPoint != null) {
                        Point3D backup = m_workingPoint;
                        SplineLayer? sl =
                            (active_layer is SplineLayer ? (SplineLayer)active_layer : null);
                        OverlayLayer? ol = (active_layer is OverlayLayer
                            ? (OverlayLayer)active_layer
                            : null);

                        // Casting to object forces a reference comparison, so the point never
                        // snaps onto itself. Any other snap point wins over the raw cursor
                        // position.
                        if(pt_snap != null && (object)pt_snap != (object)m_workingPoint) {
                            backup.Assign(pt_snap, true);
                        } else {
                            backup.Assign(pt, true);
                        }

                        if(sl != null) {
                            sl.UpdateData();
                        } else if(ol != null) {
                            ol.ReDraw();
                        }

                        redraw = true;
                    }

                    break;

                case MouseState.MoveGridNode:
                    if(m_workingNode != null) {
                        // The cursor position is converted into the active layer's system before
                        // it is written to the node.
                        var destTrans = EVRALIX.Cartography.GetCoordTrans(_coordSys, active_layer.CoordSys);

                        var worldX = pt.X;
                        var worldY = pt.Y;

                        if(EVRALIX.Cartography.IsCoordinatesValid(worldX, worldY, active_layer.CoordSys)) {
                            (worldX, worldY) =
                                EVRALIX.Cartography.Transform(destTrans, worldX, worldY);
                        }

                        // A selected block moves the node through its transform. Otherwise the
                        // node's coordinates are set directly.
                        if(m_selectedObject is GridBlock b2) {
                            b2.TransformTo(worldX, worldY);
                        } else {
                            m_workingNode.X = worldX;
                            m_workingNode.Y = worldY;
                        }

                        if(active_layer is CurvilinearGrid) {
                            CurvilinearGrid gr = (CurvilinearGrid)active_layer;
                            gr.ReDraw();
                        }

                        redraw = true;
                    }

                    break;

                case MouseState.TranslatePolyline:
                    if(m_selectedObject is Polyline3D pl) {
                        // The polyline moves by the delta since the last event, and m_prev then
                        // advances so each move adds only the new distance.
                        pl.Translate(m_curr.X - m_prev.X, m_curr.Y - m_prev.Y);
                        m_prev = m_curr;
                        active_layer.ReDraw();
                        glControl1.Invalidate();
                    }

                    break;
            }

            if(redraw || pt_snap != null) {
                glControl1.Invalidate();
            }

            // The label shows m_curr in view coordinates, whatever the active tool.
            ShowCoords(m_curr.X, m_curr.Y);
        }

        private void glControl_MouseWheel(object? sender, MouseEventArgs e) {
            // A standard wheel notch reports 120, giving delta 0.1.
            double delta = e.Delta / 1200.0;
            // A forward notch gives k = 0.9 and a backward notch gives 1 / 0.9 ≈ 1.111. Because
            // the two factors are reciprocal, one notch each way returns to the same scale.
            double k = (e.Delta > 0 ? (1 - delta) : (1 / (1 + delta)));

            glControl1.MakeCurrent();
            // The viewer conversion is passed null instead of _fromViewer, so ZoomAt receives the
            // cursor in the viewer's own coordinates.
            var pos = m_viewer.ScreenToWorld(e.Location, null);
            m_viewer.ZoomAt(pos, k);
            m_viewer.UpdateBounds();
            UpdateView(true);
            glControl1.Invalidate();

            // The scale bar is refreshed only when one exists, after the view has changed.
            if(m_scalebar != null) {
                m_scalebar.UpdateScale();
            }
        }

        #endregion Events
    }
}
