/*
 * Handles keyboard input, view changes and drawing for the main form's OpenGL map.
 * glControl1_KeyDown maps letter keys, with Ctrl and Alt variants, to tool buttons, grid property
 * displays, project file commands, undo/redo and help. ProcessCmdKey runs first for Escape and the
 * arrow keys, cancelling an in-progress drawing or drag or panning the view. The Draw methods
 * render rasters, vector layers, labels and the selection overlays through m_viewer.
 * ViewFullExtent, ViewExtent, ShiftView and GotoPosition rewrite m_viewer.Bounds between a
 * SaveView() and a SaveView(false) call, and UpdateLayers, AddDefaultLayers and the context-menu
 * builders keep the layer list box in step with m_layers.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Xml.Serialization;
using Image = System.Drawing.Image;
using System.Drawing.Imaging;
using GridPlus.Properties;
namespace GridPlus {
    public partial class frmMain : Form {
        // Define the mouse and menu event handlers
        private void glControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// SuppressKeyPress is critical for avoiding duplicate
			switch (e.KeyCode) {
				// Plain A shows the Area property; Ctrl+A does nothing in this handler.
				case System.Windows.Forms.Keys.A:
                    if (e.Control)
                        break;
                    ShowGridProperties(GridProperties.Area);
                    break;
                // Only Alt+C opens the color scale; plain C and Ctrl+C do nothing here.
                case System.Windows.Forms.Keys.C:
                    if (e.Alt) {
                        SetColorScale_Click(null, null);
                    }
                    break;
                // btnSelect_Click is shared by the tool buttons, and the button passed as sender
                // chooses the tool. Plain D picks the delete tool. After Ctrl+D coarsens the
                // block, the select tool is picked again.
                case System.Windows.Forms.Keys.D:
                    // Coarsen block (Ctrl+D)
                    if (e.Control) {
                        // Marking the key handled and suppressing KeyPress keeps the same
                        // keystroke from also reaching the control as a character.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        CoarsenGridBlock_Click(null, null);
                        btnSelect_Click(btnSelect, null);
                    } else {
                        btnSelect_Click(btnDelete, null);
                    }
                    break;
                case System.Windows.Forms.Keys.I:
                    // Add node
                    btnSelect_Click(btnAdd, null);
                    break;
                // Ctrl+R refines the selected block and then returns to the select tool. Any other
                // R shows the aspect-ratio property.
                case System.Windows.Forms.Keys.R:
                    // Refine block (Ctrl+R = Refine)
                    if (e.Control) {
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        RefineGridBlock_Click(null, null);
                        btnSelect_Click(btnSelect, null);
                    } else {
                        ShowGridProperties(GridProperties.AspectRatio);
                    }
                    break;
				// Ctrl+E zooms to all data layers. Plain E does nothing.
				case System.Windows.Forms.Keys.E:
					if (e.Control) 
						ViewFullExtent();
					break;
                // Ctrl+G opens the go-to-position prompt. Ctrl+V opens the same prompt further
                // down.
                case System.Windows.Forms.Keys.G:
                    if (!e.Control)
                        break;
                    GotoPosition();
                    break;
                // Alt+L toggles grid lines. Without Alt the key is ignored.
                case System.Windows.Forms.Keys.L:
                    if (e.Alt) 
                        ToggleGridLines(null, null);
                    break;
                // Ctrl+M enters geographic measuring mode. Every other M, including Alt+M, picks
                // the edit tool.
                case System.Windows.Forms.Keys.M:
                    if (e.Control) {
                        SetMouseMode(MouseMode.MeasureGeography);
                        break;
                    }
                    btnSelect_Click(btnEdit, null);
                    break;
				// Ctrl+N starts a new project. Plain N shows grid properties with
				// GridProperties.None.
				case System.Windows.Forms.Keys.N:
                    if (e.Control) {
                        newProjectToolStripMenuItem_Click(null, null);
                        break;
                    }
                    ShowGridProperties(GridProperties.None);
                    break;
                // Ctrl+O opens a project. Plain O shows the orthogonality property.
                case System.Windows.Forms.Keys.O:
                    if (e.Control) {
                        openProjectToolStripMenuItem_Click(null, null);
                        break;
                    }
                    ShowGridProperties(GridProperties.Orthogonal);
                    break;
                // Ctrl+Alt+S is Save As and Ctrl+S is Save. S without Ctrl, including Alt+S,
                // returns to the select tool.
                case System.Windows.Forms.Keys.S:
                    if (e.Control) {
                        if (e.Alt) {
                            saveProjectAsToolStripMenuItem_Click(null, null);
                        } else {
                            saveProjectToolStripMenuItem_Click(null, null);
                        }
                    } else {
                        btnSelect_Click(btnSelect, null);
                    }
                    break;
                case System.Windows.Forms.Keys.V:
                    if (e.Control)
                        GotoPosition();
                    break;
                // Ctrl+X is left alone. Every other X shows the DX property.
                case System.Windows.Forms.Keys.X:
                    if (e.Control)
                        break;
                    ShowGridProperties(GridProperties.DX);
                    break;
				// After redo, both toolbar buttons are re-enabled from the stack states so they
				// match what can still be redone or undone. The map is then repainted.
				case System.Windows.Forms.Keys.Y:
					if (e.Control) {
                        // Redo
                        m_Undo.Redo();
                        btnUndo.Enabled = !m_Undo.UndoEmpty;
                        btnRedo.Enabled = !m_Undo.RedoEmpty;
                        glControl1.Invalidate();
                        break;
                    }
                    ShowGridProperties(GridProperties.DY);
                    break;
                // Ctrl is tested first, so Ctrl+Alt+Z undoes rather than refreshing the scale bar.
                // Alt+Z refreshes the scale bar, and plain Z shows node Z values.
                case System.Windows.Forms.Keys.Z:
                    if (e.Control) {
                        // Undo
                        m_Undo.Undo();
                        btnUndo.Enabled = !m_Undo.UndoEmpty;
                        btnRedo.Enabled = !m_Undo.RedoEmpty;
                        glControl1.Invalidate();
                    } else if (e.Alt) {
                        UpdateScaleBarValue();
                    } else {
                        ShowGridProperties(GridProperties.NodeZ);
                    }
                    break;
                // The help page path is built from the executable's folder plus
                // "Documents/HelpGrid.htm". The file's existence is not checked here.
                case System.Windows.Forms.Keys.F2:
                    // Help (F2)
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    string tagPath = Path.GetDirectoryName(Application.ExecutablePath);
                    tagPath = Path.Combine(tagPath, "Documents/HelpGrid.htm");
                    frmReport.ShowShortcutKeys(this, tagPath, "Help");
                    break;
                // F5 refreshes the active layer's data and repaints. Nothing happens when there is
                // no active layer.
                case System.Windows.Forms.Keys.F5:
                    EVRALIX.Common.ViewLayers.Layer layer = GetActiveLayer(true);
                    if (layer != null) {
                        layer.RefreshClick(sender, e);
                        glControl1.Invalidate();
                    }
                    break;
			}
        }

        /// <summary>
        /// The scale bar value is updated first, then the viewer is reset to the control's client
        /// rectangle, and only then is the scale recomputed, so the scale is measured against the
        /// refreshed view.
        /// </summary>
        public void UpdateScaleBarValue() {
            m_scalebar.UpdateValue();
            m_viewer.SetView(glControl1.ClientRectangle, false);
            m_scalebar.UpdateScale();
            glControl1.Invalidate();
        }

        /// <summary>
        /// WinForms calls ProcessCmdKey before KeyDown. Every key that reaches it moves focus to
        /// glControl1, even when another control such as the layer list had focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys key) {
            bool bRetValue = false;
            glControl1.Focus();
            glControl1.Select();

            switch (key) {
                // Escape is always reported as handled, even when there is nothing to cancel.
                case Keys.Escape:
                    switch (m_currState) {
                            // Stop drawing a spline
                        case MouseState.DrawingSpline:
                        case MouseState.DrawingPolyline:
                            m_points.Clear();
                            bRetValue = true;
                            break;
                            // Restore node position to previous if dragging the node
                        case MouseState.EditingSpline:
                            if (m_workingPoint != null) {
                                EVRALIX.Common.ViewLayers.Layer layer = GetActiveLayer(true);
                                m_workingPoint.Assign(m_backup, true);
                                if (layer is SplineLayer) {
                                    SplineLayer spllayer = (SplineLayer)layer;
                                    spllayer.UpdateData();
                                }
                                bRetValue = true;
                            }
                            break;
							// Restore grid block position to previous if grid block is dragging
						case MouseState.Editing:
							if (m_workingNode != null) {
								EVRALIX.Common.ViewLayers.Layer layer = GetActiveLayer(true);
								if (m_selectedObject is GridBlock gridBlock) {
									gridBlock.DeleteTransform();
								} else {
									m_workingNode.X = m_backup.X;
									m_workingNode.Y = m_backup.Y;
								}
								if (layer is CurvilinearGrid grid) {
									grid.ReDraw();
								}
								bRetValue = true;
							}
							break;
                    }
                    // The mouse state is reset only when something was actually cancelled. Escape
                    // during another state, such as Selecting, leaves that state unchanged.
                    if (bRetValue) {
                        m_currState = MouseState.None;
                        glControl1.Invalidate();
                    }
                    glControl1.Invalidate();
                    return true;
                // Each arrow key pans by a quarter of the visible span, with Up meaning +Y.
                // Returning true stops the arrow keys from moving focus between controls.
                case Keys.Up:
                    ShiftView(0, 1);
                    return true;
                case Keys.Down:
                    ShiftView(0, -1);
                    return true;
                case Keys.Left:
                    ShiftView(-1, 0);
                    return true;
                case Keys.Right:
                    ShiftView(1, 0);
                    return true;
            }
            // All other keys go to the base class, which lets the normal KeyDown handling run.
            return base.ProcessCmdKey(ref msg, key);
        }

        /// <summary>
        /// Clears the IsReDrawn flag on every entry that is a Layer. Entries of any other type are
        /// skipped.
        /// </summary>
        private void ResetDrawLayers() {
            for (int i = 0; i < m_layers.Count; i++) {
                if (m_layers[i] is EVRALIX.Common.ViewLayers.Layer) {
                    (m_layers[i] as EVRALIX.Common.ViewLayers.Layer).IsReDrawn = false;
                }
            }
        }
        /// <summary>
        /// The online tile background is drawn only when it exists and is visible.
        /// </summary>
        public void DrawRasters() {
            if (m_tile != null && m_tile.IsVisible) {
                m_tile.Draw(m_viewer);
            }
        }

        /// <summary>
        /// Layers are drawn in list order. Because the type tests form one else-if chain, each
        /// layer is drawn once, through the first branch it matches, and the generic Layer branch
        /// catches every other Layer. Entries that are not Layers are skipped. Label layers are
        /// drawn here and again in DrawTexts.
        /// </summary>
        public void DrawVectors() {
            for (int x = 0; x < m_layers.Count; x++) {
                object layer = m_layers[x];
                if (layer is CVL_Grid)
                    (layer as CVL_Grid).Draw(m_viewer);
                else if (layer is RadialGrid)
                    (layer as RadialGrid).Draw(m_viewer);
                else if (layer is RegularGrid)
                    (layer as RegularGrid).Draw(m_viewer);
                else if (layer is CurvilinearGrid)
                    (layer as CurvilinearGrid).Draw(m_viewer);
                else if (layer is SplineLayer)
                    (layer as SplineLayer).Draw(m_viewer);
                else if (layer is OverlayLayer)
                    (layer as OverlayLayer).Draw(m_viewer);
                else if (layer is LabelLayer)
                    (layer as LabelLayer).Draw(m_viewer);
                else if (m_layers[x] is GeoImageLayer)
                    (m_layers[x] as GeoImageLayer).Draw(m_viewer);
                else if (m_layers[x] is DemLayer)
                    (m_layers[x] as DemLayer).Draw(m_viewer);
                else if (m_layers[x] is EVRALIX.Common.ViewLayers.RasterLayer)
                    (m_layers[x] as EVRALIX.Common.ViewLayers.RasterLayer).Draw(m_viewer);
                else if (layer is EVRALIX.Common.ViewLayers.Layer)
                    (layer as EVRALIX.Common.ViewLayers.Layer).Draw(m_viewer);
            }
        }

        /// <summary>
        /// Runs after the vectors. Label layers are drawn again, walking the list backwards, so
        /// labels sit on top of overlapping spline layers. Screen-space text through DrawText2DH
        /// comes last.
        /// </summary>
        public void DrawTexts() {
            // First, make sure the use can see labels when label and spline layers overlap. 
            for (int i = m_layers.Count - 1; i >= 0; i--) {
                object layer = m_layers[i];
                if (layer is LabelLayer)
                    (layer as LabelLayer).Draw(m_viewer);
            }
            m_viewer.DrawText2DH(_toViewer);
        }

        /// <summary>
        /// Draws, in order: the single selection, the multi-selection highlights, any in-progress
        /// spline, polyline or measure line, the working point, the snap marker and the selection
        /// rectangle. Splines and points use _toViewer, while grid and layer objects use a
        /// transform from their own coordinate system.
        /// </summary>
        public void DrawSelection() {
            ICoordinateTransformation transform = null;
            Color c = Color.Red;
            EVRALIX.Common.ViewLayers.Layer layer = GetActiveLayer(true);
            // Draw selected objects (can be multiple if there are overlapping layers)
            if (m_selectedObject is SelectedObject so) {

                // A selected spline is remembered in m_selectedSpline, and a spline collection
                // clears it. Other SelectedObject types draw nothing here.
                switch (so.Type) {
                    case ObjectType.Spline:
                        m_selectedSpline = so;
                        Spline sp = (Spline)so.Objects[0];
                        sp.Draw(m_viewer, _toViewer, c, 2f, 6f);
                        break;
                    case ObjectType.SplineCollection:
                        m_selectedSpline = null;
                        SplineCollection splines = (SplineCollection)so.Objects[0];
                        if (splines == null)
                            break;
                        splines.Draw(m_viewer, _toViewer);
                        break;
                }
            } else if (m_selectedObject is Spline) {
                Spline spline = (Spline)m_selectedObject;
                spline.Draw(m_viewer, _toViewer, c, 2f, 6f);
            } else if (m_selectedObject is GridBlock gridBlock) {
                // The block is drawn through a transform from its grid's coordinate system to the
                // viewer's.
                CurvilinearGrid grid = gridBlock.Grid;
                transform = Cartography.GetCoordTrans(grid.CoordSys, m_viewer.CoordSys);
                gridBlock.Draw(m_viewer, transform);
            } else if (m_selectedObject is GridNode gridNode) {
                CurvilinearGrid grid = gridNode.Grid;
				transform = Cartography.GetCoordTrans(grid.CoordSys, m_viewer.CoordSys);
				// This line width stays in effect for the rest of the method until it is reset to
				// 1 further down.
				GL.LineWidth(2);
				GL.Color3(Color.Black);
				grid.DrawLineStripI(m_viewer, gridNode.I, 0, grid.NY - 1, transform);
				GL.Color3(Color.Blue);
				grid.DrawLineStripJ(m_viewer, gridNode.J, 0, grid.NX - 1, transform);
				GL.PointSize(10.0f);
				GL.Color3(c);
				GL.Begin(PrimitiveType.Points);
				m_viewer.Vertex(gridNode.X, gridNode.Y, 0.0, transform);
				GL.End();
			} else if (m_selectedObject is Polyline3D polyline) {
                // The local layer is replaced by the polyline's own parent so the outline uses
                // that layer's coordinate system.
                layer = polyline.Parent;
                transform = Cartography.GetCoordTrans(layer.CoordSys, m_viewer.CoordSys);
                m_viewer.DrawOutline(new Pen(Color.Red, 2), polyline, transform);
            } else if (m_selectedObject is Point3D point) {
                GL.PointSize(10.0f);
                GL.Color3(c);
                GL.Begin(PrimitiveType.Points);
                m_viewer.Vertex(point.X, point.Y, 0.0, _toViewer);
                GL.End();
			}
            // Highlight all selected objects
            if (m_multiSel.Layer is CurvilinearGrid) {
                transform = Cartography.GetCoordTrans(((CurvilinearGrid)m_multiSel.Layer).CoordSys, m_viewer.CoordSys);
                GL.PointSize(5.0f);
                GL.Color3(c);
                GL.Begin(PrimitiveType.Points);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is GridNode) {
                        GridNode gn = (GridNode)obj;
                        m_viewer.Vertex(gn.X, gn.Y, 0.0, transform);
                    }
                }
                GL.End();
            } else if (m_multiSel.Layer is SplineLayer) {
                transform = Cartography.GetCoordTrans(((SplineLayer)m_multiSel.Layer).CoordSys, m_viewer.CoordSys);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is Spline) {
                        Spline spl = (Spline)obj;
                        spl.Draw(m_viewer, _toViewer, c, 2f, 6f);
                    }
                }
                GL.PointSize(5.0f);
                GL.Color3(c);
                GL.Begin(PrimitiveType.Points);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is Point3D) {
                        Point3D pt = (Point3D)obj;
                        m_viewer.Vertex(pt.X, pt.Y, 0.0, transform);
                    }
                }
                GL.End();
            }
            // Highlight all selected objects
            if (m_multiSel.Layer is ScatterLayer) {
                transform = Cartography.GetCoordTrans(((ScatterLayer)m_multiSel.Layer).CoordSys, m_viewer.CoordSys);
                GL.PointSize(3.0f);
                GL.Color3(Color.Black);
                GL.Begin(PrimitiveType.Points);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is Point3D) {
                        Point3D pt = (Point3D)obj;
                        m_viewer.Vertex(pt.X, pt.Y, 0.0, transform);
                    }
                }
                GL.End();
            } else if (m_multiSel.Layer is OverlayLayer) {
                transform = Cartography.GetCoordTrans(((OverlayLayer)m_multiSel.Layer).CoordSys, m_viewer.CoordSys);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is Polyline3D) {
                        Polyline3D ply = (Polyline3D)obj;
                        m_viewer.DrawOutline(new Pen(Color.Red, 2), ply, transform);
                    }
                }
                GL.PointSize(5.0f);
                GL.Color3(c);
                GL.Begin(PrimitiveType.Points);
                foreach (object obj in m_multiSel.Objects) {
                    if (obj is Point3D) {
                        Point3D pt = (Point3D)obj;
                        m_viewer.Vertex(pt.X, pt.Y, 0.0, transform);
                    }
                }
                GL.End();
            }
            // While drawing, the collected points are shown together with the working point as a
            // live preview. The measure line appears only when no spline or polyline is being
            // drawn.
            if (m_currState == MouseState.DrawingSpline) {
                Point3D w = m_workingPoint;
                Spline.Draw(m_viewer, _toViewer, m_points, w, c, 1f, 6f);
            } else if (m_currState == MouseState.DrawingPolyline) {
                Point3D w = m_workingPoint;
                Polyline3D.Draw(m_viewer, _toViewer, m_points, w, c, 1f, 6f);
			} else if (m_mode == MouseMode.MeasureGeography && m_hasMeasure) {
				GL.Color3(Color.Yellow);
				GL.LineWidth(3);
				m_viewer.DrawLine(m_measureStart, m_measureEnd, _toViewer);
				GL.LineWidth(1);
			}
            if (m_workingPoint != null) {
                GL.Color3(c);
                Point3D w = m_workingPoint;
                m_viewer.Vertex(w, _toViewer);
            }
            // The snap target is marked in magenta. For a SelectedObject the point comes from
            // GetSnapPoint and is drawn in that layer's coordinate system.
            if (m_snapObject is SelectedObject) {
                transform = Cartography.GetCoordTrans(((SelectedObject)m_snapObject).Layer.CoordSys, m_viewer.CoordSys);
                GL.Color3(Color.Magenta);
                Point3D p = GetSnapPoint();
                m_viewer.Vertex(p, transform);
            } else if (m_snapObject is GridNode) {
                transform = Cartography.GetCoordTrans(((GridNode)m_snapObject).Grid.CoordSys, m_viewer.CoordSys);
                GL.Color3(Color.Magenta);
                GridNode p = (GridNode)m_snapObject;
                m_viewer.Vertex(p.X, p.Y, 0.0, transform);
            }
            // Restores the default width after the selected-node line strips.
            GL.LineWidth(1);
            // Draw mouse selection rectangle in Black
            if (m_currState == MouseState.Selecting) {
                m_viewer.DrawRectangle(m_prev, m_curr, Color.Black, _toViewer);
            }
        }

        /// <summary>
        /// The fallback extent is given in the project system, and ViewFullExtent converts it with
        /// _toViewer.
        /// </summary>
        private static Bounds DefaultBackgroundBounds() {
            // Default background bounds
            return new Bounds(-169.3, 178.89, -43.371, 78.627, -100.0, 100.0);
        }

        /// <summary>
        /// Collects the union of the bounds of every grid, spline, overlay and scatter layer, each
        /// converted into _coordSys. The first such layer is passed with firstLayer true so it
        /// seeds m_layers.Bounds. Tile and raster layers never count toward the extent.
        /// </summary>
        private void ViewFullExtent() {
            bool hasBounds = false;
            bool firstLayer = true;
            foreach (EVRALIX.Common.ViewLayers.Layer layer in m_layers) {
                if (layer is CurvilinearGrid || layer is SplineLayer || layer is OverlayLayer || layer is ScatterLayer) {
                    layer.UpdateBounds();
                    ICoordinateTransformation transform = Cartography.GetCoordTrans(layer.CoordSys, _coordSys);
                    Bounds tempBounds = layer.Bounds.Transform(transform);
                    m_layers.Bounds.Check(tempBounds, firstLayer);
                    firstLayer = false;
                    hasBounds = true;
                }
            }
            // With no qualifying layer, the view falls back to the default background extent and
            // is resized directly.
            if (hasBounds) {
                ViewExtent(m_layers.Bounds);
            } else {
                m_viewer.Bounds.Assign(DefaultBackgroundBounds().Transform(_toViewer));
				glControl_Resize(null, null);
			}
			glControl1.Invalidate();
            // A visible scale bar is reset to 180 by 40 and its scale recomputed for the new view.
            if (m_scalebar != null && m_scalebar.Visible) {
                m_scalebar.Width = 180;
                m_scalebar.Height = 40;
                m_scalebar.UpdateScale();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only when the project system is geographic is a 5% buffer added and the result clamped
        /// to ±XMAX in X and ±YMAX in Y. For example, X 10..20 and Y 0..10 become X 9.5..20.5 and Y
        /// -0.5..10.5. A maximum X of 179 plus a buffer of 2 would be capped at 180. In other
        /// systems the bounds are used unchanged.
        /// </summary>
        public void ViewExtent(Bounds bounds, bool ismoving = false) {
            double facZoom = 0.05;   // Small buffer of 5%
            double YMAX = 85.05112878;
            double XMAX = 180;
            Bounds b0 = new Bounds(bounds);
            if (_toViewer != null && _coordSys != null && _coordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem) {
                // This condition occurs when current projection is Geographic
                double xbuf = facZoom * b0.SizeX;
                double ybuf = facZoom * b0.SizeY;
                double xmin = b0.Min.X;
                double ymin = b0.Min.Y;
                double xmax = b0.Max.X;
                double ymax = b0.Max.Y;
                b0.Min.Assign(xmin - xbuf, ymin - ybuf, -1);
                b0.Max.Assign(xmax + xbuf, ymax + ybuf, -1);
                if (b0.Max.X > XMAX)
                    b0.Max.X = XMAX;
                // If clamping leaves the minimum above the maximum, or below -XMAX, the minimum is
                // pinned to -XMAX. The Y test below does the same.
                if (b0.Min.X > b0.Max.X || b0.Min.X < -XMAX)
                    b0.Min.X = -XMAX;
                // Set MAX.Y, which is the northern boundary
                if (b0.Max.Y > YMAX)
                    b0.Max.Y = YMAX;
                if (b0.Min.Y > b0.Max.Y || b0.Min.Y < -YMAX)
                    b0.Min.Y = -YMAX;
            }
            // The bounds change is wrapped between SaveView() and SaveView(false). With ismoving
            // true, the resize is skipped.
            SaveView();
            m_viewer.Bounds.Assign(this._toViewer == null ? b0 : b0.Transform(_toViewer));
            SaveView(false);
            if (ismoving)
                return;
            glControl_Resize(null, null);
        }

        /// <summary>
        /// The shift is taken in project coordinates. With a visible width of 1000 units, dirI = 1
        /// moves the view 250 units right. The Z range is set to -1..1.
        /// </summary>
        public void ShiftView(int dirI, int dirJ) {
            double facPan = 0.25;  // Roughly 25% of the screen, for keyboard panning
            Bounds bd = m_viewer.Bounds.Transform(_fromViewer);
            double di = (dirI) * facPan * bd.SizeX;
            double dj = (dirJ) * facPan * bd.SizeY;
            double xmin = bd.Min.X;
            double ymin = bd.Min.Y;
            double xmax = bd.Max.X;
            double ymax = bd.Max.Y;
            bd.Min.Assign(xmin + di, ymin + dj, -1);
            bd.Max.Assign(xmax + di, ymax + dj, 1);
            SaveView();
            m_viewer.Bounds.Assign(bd.Transform(_toViewer));
            SaveView(false);
            glControl_Resize(null, null);
        }
        /// <summary>
        /// SaveView forwards straight to the viewer. RestoreView also re-applies the control's
        /// client rectangle, notifies the tile layer and repaints.
        /// </summary>
        public void SaveView(bool previous = true) {
            m_viewer.SaveView(previous);
        }
        public void RestoreView(bool previous = true) {
            m_viewer.RestoreView(previous);
            m_viewer.SetView(glControl1.ClientRectangle, false);
            UpdateView(true);
            glControl1.Invalidate();
        }

        /// <summary>
        /// Only the visible tile background is told that the view changed.
        /// </summary>
        public void UpdateView(bool changezoom = true) {
            if (m_tile == null || !m_tile.IsVisible)
                return;
            m_tile.ViewChanged();
        }

        private void GotoPosition() {
            // The prompt starts at the current view centre, shown as "lat, lon" with six decimals,
            // which is Y before X. The view is taken in WGS84 degrees, whatever the project's system.
            ICoordinateTransformation toGeo = _coordSys == null ? null : Cartography.GetCoordTrans(m_viewer.CoordSys, GeographicCoordinateSystem.WGS84);
            Point3D p = m_viewer.Bounds.Transform(toGeo).Center;
            double x = p.X;
            double y = p.Y;
            string str = string.Format("{0:F6}, {1:F6}", y, x);
            InputBoxResult result = InputBox.Show("Enter Latitude, Longitude coordinates: ", "Go to Position", str);
            if (result.ReturnCode == DialogResult.OK) {
                // Input is split on runs of spaces or commas, so both "45.5, -122.6" and "45.5
                // -122.6" give two parts. Latitude must lie strictly between -90 and 90, and
                // longitude between -180 and 360. Any other input closes the prompt without moving
                // the view.
                string[] lonlats = Regex.Split(result.Text.Trim(), @"[\s,]+");
                if (lonlats.Length == 2 && double.TryParse(lonlats[0], out y) && y > -90 && y < 90 &&
                    double.TryParse(lonlats[1], out x) && x >= -180 && x <= 360) {
                    // The view is moved by the offset between the entered point and the old
                    // centre, so the zoom level is kept. The centre and the offset are both taken
                    // in WGS84 degrees.
                    double dxVal = x - p.X;
                    // For example, with the centre at longitude 20 and latitude 10, entering "12,
                    // 25" gives dx = 5 and dy = 2.
                    double dyVal = y - p.Y;
                    SaveView();
                    Bounds newbounds = m_viewer.Bounds.Transform(toGeo);
                    newbounds.Offset(dxVal, dyVal, 0);
                    // The shifted WGS84 bounds are converted back into the viewer's system with
                    // the inverse of toGeo.
                    m_viewer.Bounds.Assign(newbounds.Transform(Cartography.GetInvCoordTrans(toGeo)));
                    m_viewer.SetView(glControl1.ClientRectangle, false);
                    UpdateView(true);
                    glControl1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Adds the online tile background. When createOnline is false and a tile layer already
        /// exists, that layer is reused rather than rebuilt. The new tile layer is hidden when
        /// m_ISWGS84 equals 3. Tile invalidations trigger a repaint through map_Invalidated.
        /// </summary>
        private void AddDefaultLayers(bool createOnline = true) {
            // EFDC regular grids are too dense, cannot afford
            // to load background data.
            // Because this is setup at the beginning, other grid types may still benefit from this
            if (m_efdc_grid != null && m_efdc_grid.IsNonGeographic)
                return;

            if (createOnline || m_tile == null) {
                m_tile = new TileLayer(m_viewer);
				m_tile.Name = "Online Background";
                m_tile.Type = LayerType.Tile;
                m_tile.Invalidated += new EventHandler(map_Invalidated);
                m_tile.IsVisible = (m_ISWGS84 != 3);
            }

            m_layers.AddLayer(m_tile, true, true);
            AddLayerHandlers(m_tile);
            UpdateLayers(null, null);
        }

        /// <summary>
        /// Repaints the map. When the sending layer's Parent is a TreeNode, the node's text is
        /// updated to the layer's current name.
        /// </summary>
        private void map_Invalidated(object sender, EventArgs e) {
            glControl1.Invalidate();
            if (sender is EVRALIX.Common.ViewLayers.Layer && ((EVRALIX.Common.ViewLayers.Layer)sender).Parent is TreeNode) {
                EVRALIX.Common.ViewLayers.Layer l = (EVRALIX.Common.ViewLayers.Layer)sender;
                TreeNode node = (TreeNode)l.Parent;
                node.Text = l.Name;
            }
        }

        /// <summary>
        /// Appends the layer-list menu entries. By default a separator is added first.
        /// </summary>
        private void AddContextItems(ContextMenuStrip menu, bool firstSeparator = true) {
            // Normally, context menu for the entire layers has an empty space on top
            if (firstSeparator)
                menu.Items.Add("-"); //clear the top empty entry
            AddMenuItem(menu, "Create New Spline Layer", new EventHandler(CreateNewSplineLayerClick));
            AddMenuItem(menu, "Create New Overlay Layer", new EventHandler(CreateNewOverlayLayerClick));
            menu.Items.Add("-");
            AddMenuItem(menu, "Turn All Layers Off", new EventHandler(TurnAllLayersOff_Click));
            AddMenuItem(menu, "Turn All Layers On", new EventHandler(TurnAllLayersOn_Click));
        }
        /// <summary>
        /// Builds the menu used when several layers are selected. It adds removal and on/off
        /// commands for the selection.
        /// </summary>
        private void AddMultiContextItems(ContextMenuStrip menu, bool firstSeparator = true) {
            if (firstSeparator)
                menu.Items.Add("-"); //clear the top empty entry
            AddMenuItem(menu, "Remove Selected Layers", new EventHandler(RemoveSelectedLayers_Click));
            menu.Items.Add("-");
            AddMenuItem(menu, "Turn Selected Layers On", new EventHandler(TurnSelectedLayersOn_Click));
            AddMenuItem(menu, "Turn Selected Layers Off", new EventHandler(TurnSelectedLayersOff_Click));
        }

        /// <summary>
        /// Rebinds the list box to m_layers.Layers and tries to reselect the previously selected
        /// item. Any exception from reselecting, for example when that layer was removed, is
        /// ignored, and the list is left with no selection.
        /// </summary>
        private void UpdateLayers(object sender, EventArgs e) {
            object targ = lbxLayers.SelectedItem;
            // This change affects indexing of the ListBox, if there's no change, nothing happens here
            lbxLayers.DataSource = new BindingSource(m_layers.Layers, null);
            // When the selected index is the same after refresh, redrawing cannot update because
            // the index doesn't change.  This property setting workaround fixes the issue
            lbxLayers.ClearSelected();
            try {
                lbxLayers.SelectedItem = targ;
            } catch {

            }
            lbxLayers.Refresh();
            glControl1.Invalidate();
        }

        /// <summary>
        /// Acts only when exactly one layer is selected. A multi-selection leaves the active layer
        /// and legend unchanged.
        /// </summary>
        private void lbxLayers_SelectedIndexChanged(object sender, EventArgs e) {
            if (lbxLayers.SelectedItems.Count == 1) {
                EVRALIX.Common.ViewLayers.Layer layer = (EVRALIX.Common.ViewLayers.Layer)lbxLayers.SelectedItem;
                SelectedLayer(layer);
                glControl1.Invalidate();
                ctlLegend.Invalidate();
            }
        }

    }
}
