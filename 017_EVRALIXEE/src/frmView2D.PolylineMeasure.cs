/*
 * Draws the 2D view's temporary overlays and runs the polyline and measurement tools on overlay
 * layers. SyncCursor rebuilds the cursor, rubber-band, polyline-preview, station-label and measure
 * shapes from shared state such as m_draw, m_active_mode, m_poly and the measure path. The
 * polyline commands find their target in m_layers, change m_poly, m_selection or an OverlayLayer,
 * and then call glControl1.Invalidate to redraw. WatchOverlayVisibility subscribes
 * OverlayVisibilityToggled, which switches back to InfoSelect when an editable overlay is hidden
 * during a polyline tool.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Interfaces;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawMode = EVRALIX.Common.Enums.DrawMode;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        // -----------------------------------------------------------------------
        #region Private Methods
        /// <summary>
        /// Render the transient drawing overlays (cursor markers, rubber band,
        /// polyline drawing preview) onto their layers.
        /// </summary>
        private void SyncCursor()
        {
            // The transform is created once and then reused. Its lambda reads the _toViewer field
            // each time it runs, so it uses the current viewer transform, not the one set at
            // creation.
            if (m_cursorToView == null)
            {
                m_cursorToView = new ProjNetTransform2D(() => _toViewer);
            }
            // Shapes from the measure path, the label-drag guide and the gesture switch all go
            // into this list. The list then replaces the cursor layer's contents, so nothing from
            // the last frame remains.
            List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();

            // Screen-space rubber band corners.
            Vector2d? rubberMin = null;
            Vector2d? rubberMax = null;

            // The drag rectangle is read first; DrawMode.Box below overwrites these corners,
            // so the switch has to stay after this.
            var dragRect = DragRectangleScreen();
            // With no drag the corners stay null, and the rubber band stays hidden unless the Box
            // case sets them.
            if (dragRect != null)
            {
                rubberMin = dragRect.Value.Item1;
                rubberMax = dragRect.Value.Item2;
            }

            // The polyline preview is drawn on its own layer (m_polyPreviewShapes), so it updates
            // apart from the cursor shapes collected here.
            SyncPolyPreview();

            // ---- Measure path preview: bake into the cursor layer -------------
            if (m_active_mode == MouseMode.Measure && m_hasMeasure)
            {
                // m_hasMeasure keeps an empty or discarded path from being drawn.
                // MeasurePathPoints adds the live cursor point while a path is still growing.
                CursorShapeBridge.BakePath(shapes, MeasurePathPoints(),
                    _toViewer, s_measurePen);
            }

            // The label-drag guide goes in before the gesture shapes, so both share one cursor
            // layer.
            BakeLabelDragGuide(shapes);

            // ---------- 2D rubber-band gesture marker -------------------------
            switch (m_draw)
            {
                case DrawMode.Line:
                case DrawMode.Polyline:
                // Line and Polyline show only the segment from the previous point to the cursor.
                // The rest of a polyline is drawn by SyncPolyPreview.
                CursorShapeBridge.BakeSegment(shapes, m_prev, m_current,
                        _toViewer, s_cursorPen);
                    break;

                case DrawMode.Box:
                    {
                        // The Box gesture is drawn as the screen-space rubber band, not as cursor
                        // shapes. Its two world points are projected to screen and replace any
                        // drag-rectangle corners read above.
                        var a = m_viewer.WorldToScreen(m_prevdraw, _toViewer);
                        var b = m_viewer.WorldToScreen(m_currentdraw, _toViewer);
                        rubberMin = new Vector2d(a.X, a.Y);
                        rubberMax = new Vector2d(b.X, b.Y);
                        break;
                    }

                case DrawMode.Polygon:
                    // The polygon outline is built from the stored m_poly points and the live
                    // cursor point.
                    CursorShapeBridge.BakeOutline(shapes, m_poly, m_current,
                        _toViewer, s_cursorPen);
                    break;

                case DrawMode.Connection:
                    // Mark both endpoints.
                    SymbolShapeBridge.Bake(shapes, SymbolStyle.Circle,
                        m_PtNE.X, m_PtNE.Y, 2.0, m_cursorToView, s_connectionPen, s_connectionPen.Color);
                    // Both endpoints get circle symbols of size 2. These symbols use the lazily
                    // built m_cursorToView, while the segments use _toViewer directly.
                    SymbolShapeBridge.Bake(shapes, SymbolStyle.Circle,
                       m_current.X, m_current.Y, 2.0, m_cursorToView, s_connectionPen, s_connectionPen.Color);
                    // The segment joins the fixed start point m_PtNE to the cursor. Any mode not
                    // listed in this switch adds no gesture shape.
                    CursorShapeBridge.BakeSegment(shapes, m_PtNE, m_current,
                        _toViewer, s_connectionPen);
                    break;

                case DrawMode.Circle:
                    // The circle is defined by the previous point and the current cursor point.
                    CursorShapeBridge.BakeCircle(shapes, m_prev, m_current,
                        _toViewer, s_cursorPen);
                    break;
            }

            // The layer is hidden when no shapes were collected, such as in Measure mode with no
            // path and no drawing gesture.
            m_cursorLayer.SetShapes(shapes);
            m_cursorLayer.Visible = shapes.Count > 0;

            // ----------------- screen-space quad bake ------------------------
            m_rubberBand.SetCorners(rubberMin, rubberMax);
            // Visibility depends only on rubberMin. Both set paths (drag rectangle and Box) assign
            // the two corners together.
            m_rubberBandLayer.Visible = rubberMin.HasValue;

        }



        /// <summary>
        /// Which polyline preview to bake: <see cref="DrawMode.Face"/> while a face
        /// is drawn, <see cref="DrawMode.Polyline"/> when the live polyline has more
        /// than one point, otherwise <see cref="DrawMode.None"/>.
        /// </summary>
        private DrawMode PolyPreviewMode()
        {
            // With no active drawing or no live polyline there is nothing to preview, so m_poly is
            // never used while null.
            if (m_draw == DrawMode.None || m_poly == null) return DrawMode.None;

            if (m_draw == DrawMode.Face)
                return DrawMode.Face;

            // Face is checked before the point count, so a face preview is chosen even with no
            // points. For other drawing modes, a single point gives None and two or more points
            // give Polyline. For example, m_draw = Polygon with 3 points previews as Polyline.
            return m_poly.Points.Count > 1 ? DrawMode.Polyline : DrawMode.None;
        }

        /// <summary>
        /// Keep the polyline-drawing vertex guide in step with the live polyline.
        /// </summary>
        private void SyncPolyPreview()
        {
            List<ShapeSetLayer.Shape> shapes = new List<ShapeSetLayer.Shape>();
            switch (PolyPreviewMode())
            {
                case DrawMode.Polyline:
                    // Draws the editor view of the live polyline, passing black with 1.0 and red
                    // with 4.0.
                    m_poly.BakeEditor(shapes, _toViewer,
                        Color.Black, 1.0f,
                        Color.Red, 4.0f);
                    break;

                case DrawMode.Face:
                    // In Face mode the polyline is drawn as smooth lines, without the editor
                    // markers.
                    m_poly.BakeSmoothLines(shapes, _toViewer);
                    break;
            }

            // For None the list stays empty, so this clears the old preview and hides the layer.
            m_polyPreviewShapes.SetShapes(shapes);
            m_polyPreviewShapes.Visible = shapes.Count > 0;
        }



        /// <summary>
        /// Tell every drawable layer to start a new frame (so their per-frame
        /// shape caches rebuild).
        /// </summary>
        private void ResetDrawLayers()
        {
            // Only entries that are Layer instances are reset. Other items in m_layers are left
            // alone.
            for (int i = 0; i < m_layers.Count; i++)
                if (m_layers[i] is Layer layer)
                    layer.IsReDrawn = false;
        }

        /// <summary>
        /// Put the selection glyphs onto their static GL layers.
        /// </summary>
        private void SyncSelection()
        {
            // The offset is fixed at 0, and m_GridEditing decides how the selection is shown.
            SelectionHighlight.Sync(m_viewer, _toViewer, 0f, m_GridEditing);
        }

        /// <summary>
        /// Rebuild the weighting-station label layer: labels for the wind,
        /// atmospheric and ice station layers that are visible.
        /// </summary>
        private void SyncWeightingStations()
        {
            var shapes = new List<ShapeSetLayer.Shape>();
            // Every station label is placed using the model's horizontal coordinate system.
            CoordinateSystem cs = m_model.JsonInputData.CoordinateSystems.Horizontal;

            // Layers are scanned from last to first. Non-station layers and hidden station layers
            // add nothing.
            for (int i = m_layers.Count - 1; i >= 0; i--)
            {
                if (!(m_layers[i] is StationLayer layer)) continue;
                if (!layer.IsVisible) continue;

                // Each of these three parameter IDs selects which module map is labelled. Every
                // visible station layer with a matching ID adds its labels, and other IDs add
                // none.
                if ((int)layer.Parameter.ID == 555)
                    WeightingStationBaker.BakeLabels(shapes, m_model.WindModule.WindMap, cs, m_viewer, _toViewer);
                else if ((int)layer.Parameter.ID == 519)
                    WeightingStationBaker.BakeLabels(shapes, m_model.AtmModule.AtmMap, cs, m_viewer, _toViewer);
                else if ((int)layer.Parameter.ID == 1214)
                    WeightingStationBaker.BakeLabels(shapes, m_model.IceModule.IceMap, cs, m_viewer, _toViewer);
            }

            // With no matching visible station layer the list is empty and the label layer is
            // hidden.
            m_stationShapes.SetShapes(shapes);
            m_stationShapes.Visible = shapes.Count > 0;
        }

        /// <summary>
        /// background color using the gradient or solid color
        /// </summary>
        private void DrawBackground()
        {
            // ---- Background ---------------------------------------------
            if (m_background != null && m_background.IsVisible)
            {
                // Nothing is drawn when there is no background object or it is hidden.
                m_background.Draw(m_viewer);
            }
        }



        /// <summary>
        /// Set the title texts
        /// </summary>
        /// <param name="mainTitle">main title text</param>
        /// <param name="subTitle">sub title text</param>
        private void SetTitles(string mainTitle, string subTitle)
        {
            m_viewSettings.MainTitle.Text = mainTitle;
            // Each call creates new size-14 Font objects with the shared font name, for both the
            // main title and the subtitle.
            m_viewSettings.MainTitle.Font = new Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 14);
            m_viewSettings.MainTitle.Visible = true;

            m_viewSettings.SubTitle.Text = subTitle;
            m_viewSettings.SubTitle.Font = new Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 14);
            // The subtitle text is stored but kept hidden. Only the main title is shown.
            m_viewSettings.SubTitle.Visible = false;
        }

        /// <summary>
        /// Compose the view from the layer list.
        /// </summary>
        private void RenderLayerStack()
        {
            // The whole layer list is drawn through the tree projection into the viewer.
            m_treeProjection.RenderStack(m_viewer);
        }

        /// <summary>
        /// Subscribe once to the visibility toggle of every <see cref="OverlayLayer"/>
        /// attached to this view.
        /// </summary>
        private void WatchOverlayVisibility()
        {
            foreach (var item in m_layers.Layers)
            {
                if (item is OverlayLayer overlay)
                {
                    // Removing the handler before adding it means repeated calls leave exactly one
                    // subscription per overlay. In C#, removing a handler that is not attached
                    // does nothing.
                    overlay.OnToggleVisibility -= OverlayVisibilityToggled;
                    overlay.OnToggleVisibility += OverlayVisibilityToggled;
                }
            }
        }

        /// <summary>True for the modes that apply to a Polyline3D tool overlay.</summary>
        private static bool IsPolylineToolMode(MouseMode mode) =>
            mode == MouseMode.PolylineDraw ||
            mode == MouseMode.PolylineEdit ||
            mode == MouseMode.PolylineNodeMove ||
            mode == MouseMode.PolylineNodeAdd ||
            mode == MouseMode.PolylineNodeDelete ||
            mode == MouseMode.PolylineDelete ||
            mode == MouseMode.PolylineRiverMiles;

        /// <summary>
        /// Disarm a 2D polyline tool after its target overlay layer is toggled off.
        /// </summary>
        private void OverlayVisibilityToggled(object sender, EventArgs e)
        {
            // Only an editable overlay that has just become hidden matters. Making a layer
            // visible, or toggling a read-only one, is ignored.
            if (!(sender is OverlayLayer overlay) || overlay.IsVisible || !overlay.IsEditable)
                return;

            // PolylineDigitize is not in IsPolylineToolMode, so digitizing is not cancelled here.
            if (!IsPolylineToolMode(m_active_mode))
                return;

            // BeginInvoke needs a window handle and throws without one, so the disarm runs
            // directly before the handle exists. Otherwise it is queued to the UI thread.
            if (IsHandleCreated)
                BeginInvoke(new Action(() => DisarmPolylineTool(overlay)));
            else
                DisarmPolylineTool(overlay);
        }

        /// <summary>UI-thread continuation of <see cref="OverlayVisibilityToggled"/>.</summary>
        private void DisarmPolylineTool(OverlayLayer overlay)
        {
            // Checked again because the queued call runs later. By then the layer may be visible
            // again or the mode may have changed, and then nothing is undone.
            if (overlay.IsVisible || !IsPolylineToolMode(m_active_mode))
                return;

            // Ends any node drag, so a later mouse move does not keep moving a vertex.
            m_moveNodeDragging = false;

            if (m_poly != null)
            {
                // The live polyline loses its selected vertices and can no longer be edited.
                m_poly.ClearSelection();
                m_poly.IsEditable = false;
            }

            // The selection is cleared only when it holds Point3D objects, which are node picks.
            // Other selections are kept.
            if (m_selection.Objects.Any(o => o is Point3D))
                m_selection.Clear(false);

            // InfoSelect is set first, and Active_Mode then applies the new mode to the view.
            ChangeMouseModeState(MouseMode.InfoSelect);
            Active_Mode();

            glControl1.Invalidate();
        }
        /// <summary>
        /// Clear anymore drawing in progess
        /// </summary>
        public void ResetPolyTool()
        {
            if (layerControl1.SelectedLayer is OverlayLayer)
            {
                OverlayLayer overlaylayer = layerControl1.SelectedLayer as OverlayLayer;

                // enable the clear
                if (DialogService.Show("Do you want to clear all lines in selected layer?", "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    overlaylayer.ClearAll();

                // clear the editor
                m_poly.Clear();
                // After the dialog, the editor is cleared and the indexes reset whether or not the
                // layer's lines were removed. This applies only when the selected layer is an
                // overlay.
                m_polyindex = -1;
                m_pointindex = -1;
                m_startdraw = false;   // done or not

                glControl1.Invalidate();
            }
        }

        /// <summary>
        /// Save line objects in Ocean Source file
        /// </summary>
        public void SavePolylines()
        {
            if (layerControl1.SelectedLayer is OverlayLayer)
            {
                OverlayLayer overlaylayer = layerControl1.SelectedLayer as OverlayLayer;

                try
                {
                    // The dialog starts in the shared working folder. The filter list offers the
                    // formats passed on to OverlayLayer.ExportToFile.
                    SaveFileDialog sfd = new SaveFileDialog()
                    {
                        Title = "Export Data File",
                        Filter = "P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|Data Files (*.dat)|*.dat|Text Files (*.txt)|*.txt|All Files (*.*)|*.*",
                        InitialDirectory = FolderSettings.GetWorkingFolder()
                    };

                    // Cancelling the dialog exports nothing and leaves the working folder
                    // unchanged.
                    if (sfd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // ExportToFile returns whether the export worked. The success message
                        // appears only when it returns true, and the chosen model coordinate
                        // system is passed in.
                        if (overlaylayer.ExportToFile(sfd.FileName, _modelCoordSys))
                            DialogService.Show("Exported successfully to\n" + sfd.FileName);

                        // The working folder moves to the chosen file's folder even when the
                        // export returned false.
                        FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(sfd.FileName));

                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the dialog or the export is shown as an error dialog and
                    // not rethrown.
                    DialogService.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Show river miles for the selected polyline
        /// </summary>
        public void ShowRiverMiles(Point3D pt)
        {
            // Only the first overlay that passes IsPolylineEditTarget is used. The break below
            // ends the loop even if no line is found there.
            foreach (object item in m_layers.Layers)
            {
                if (item is OverlayLayer)
                {
                    OverlayLayer layer = item as OverlayLayer;
                    // only on the selected one
                    if (IsPolylineEditTarget(layer))
                    {
                        // The selection tolerance is converted through _fromViewer into a model
                        // distance. The nearest line within that distance is picked.
                        object tempLine = layer.GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
                        if (tempLine is Polyline3D)
                        {
                            Polyline3D polyline = tempLine as Polyline3D;
                            // These defaults apply only if the dialog is cancelled, and in that
                            // case they are not used.
                            double factor = 0.001;
                            double offset = 0.0;
                            double interval = 1.0;

                            frmPolyline3D f = new frmPolyline3D(polyline, 3);
                            SetControlCenter(f);

                            // On OK, the form's offset, interval and factor are applied. The
                            // line's Parent and null are passed on to CreateRiverMiles.
                            if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                            {
                                factor = f.Factor;
                                offset = f.Offset;

                                interval = f.Interval;

                                polyline.Offset = offset;
                                // The layer's label flag follows the polyline's ShowRiverMiles, so
                                // the river-mile labels appear or hide with it.
                                polyline.CreateRiverMiles(polyline.Parent, null, interval, factor);

                                // label and markers
                                layer.IsLabeled = polyline.ShowRiverMiles;

                            }

                            // Whether OK or cancel, hitting a line ends the tool and switches to
                            // InfoSelect.
                            ResetToolStripDropDownButtonCheck(btn2DHPolyTool);
                            ChangeMouseModeState(MouseMode.InfoSelect);

                            glControl1.Invalidate();
                        }
                        // Stops after the first target layer, even when no Polyline3D was found
                        // near the point.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Show river miles for the selected polyline
        /// </summary>
        public bool ShowRiverMiles()
        {
            // Uses the first editable overlay only when the first selected object is a polyline.
            // That polyline sets the dialog's starting values.
            foreach (object item in m_layers.Layers)
            {
                if (item is OverlayLayer)
                {
                    OverlayLayer layer = item as OverlayLayer;
                    // only on the selected one
                    if (layer.IsEditable && m_selection.Objects != null && m_selection.Objects.Count > 0 && m_selection.Objects[0] is Polyline3D)
                    {
                        Polyline3D polyline = m_selection.Objects[0] as Polyline3D;
                        // These defaults are replaced by the form's values on OK and are not used
                        // otherwise.
                        double factor = 0.001;
                        double offset = 0.0;
                        double interval = 1.0;

                        frmPolyline3D form = new frmPolyline3D(polyline, 3);
                        SetControlCenter(form);

                        // Returns true once the dialog has been shown, whether it was confirmed or
                        // cancelled.
                        if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            factor = form.Factor;
                            offset = form.Offset;

                            interval = form.Interval;

                            // Every selected polyline gets the same offset, interval and factor.
                            // Each uses the first polyline's Parent. Selected items that are not
                            // polylines are skipped.
                            foreach (object o in m_selection.Objects)
                                if (o is Polyline3D)
                                {
                                    (o as Polyline3D).Offset = offset;
                                    (o as Polyline3D).CreateRiverMiles(polyline.Parent, null, interval, factor);
                                }

                            // label and markers
                            layer.IsLabeled = polyline.ShowRiverMiles;

                            glControl1.Invalidate();
                        }
                        return true;
                    }
                }
            }
            // False means there was no editable overlay, or the selection did not start with a
            // polyline, so no dialog was shown.
            return false;
        }

        /// <summary>
        /// Add a polyline node at the given point on the edited overlay layer
        /// and make the line it falls on the one being edited.
        /// </summary>
        private void AddPolylineNodeAt(Point3D pt)
        {
            // only on the selected one
            foreach (object item in m_layers.Layers)
            {

                if (item is OverlayLayer)
                {
                    OverlayLayer layer = item as OverlayLayer;

                    // only on the selected one
                    if (IsPolylineEditTarget(layer))
                    {
                        // InsertPoint uses the model tolerance ModelEps. If it fails, the loop
                        // ends without changing m_poly or redrawing.
                        if (!layer.InsertPoint(pt, ModelEps))
                            break;

                        // After the insert, the line under the point within the selection
                        // tolerance becomes the live editable polyline. If there is none, m_poly
                        // is kept.
                        Polyline3D polyline = layer.GetLineAt(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer)) as Polyline3D;
                        if (polyline != null)
                        {
                            m_poly = polyline;
                            m_poly.IsEditable = true;
                        }
                        // Only the first edit-target overlay is changed.
                        glControl1.Invalidate();
                        return;
                    }
                }
            }
        }

        private void DeletePolylineNodeAt(Point3D pt)
        {
            // only on the selected one
            foreach (object item in m_layers.Layers)
            {
                if (item is OverlayLayer)
                {
                    OverlayLayer layer = item as OverlayLayer;

                    // only on the selected one
                    if (IsPolylineEditTarget(layer))
                    {
                        // If no vertex lies within ModelEps, the loop ends and nothing is
                        // refreshed.
                        if (!layer.RemovePointNear(pt, ModelEps))
                            break;

                        // After a removal, the overlay-dependent state is updated and the view is
                        // redrawn.
                        Update4OverlayLayer(null);
                        glControl1.Invalidate();
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Edit a polyline
        /// </summary>
        /// <param name="pt"></param>
        private void EditPolylineAt(Point3D pt)
        {
            // do not change the cursor because scrolling the mouse wheel will not move the picture after change it
            // for zoom and pan both
            Cursor oldcur = this.Cursor;

            // The exact comparison means that only Ctrl alone starts a pan. For example,
            // Ctrl+Shift falls through to the other branches.
            if (ModifierKeys == Keys.Control)
            {
                // panning with control key and left mouse button
                m_temp_mode = MouseMode.Pan;
                this.Cursor = PanCursor;
                m_view_changed = true;
            }
            else if (m_active_mode == MouseMode.PolylineDigitize
                  || m_active_mode == MouseMode.PolylineDraw
                  || m_active_mode == MouseMode.PolylineEdit)
            {
                // custom draw mode for polyline
                if (m_startdraw)
                {
                    // A click ends the current stroke only while a stroke is in progress. Without
                    // one, the polyline modes do nothing here.
                    m_startdraw = false;

                    if (pt != null)
                    {
                        // The pixel selection tolerance is converted to a model distance, so
                        // closing on the first vertex works at any zoom.
                        float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

                        // Clicking near the first vertex closes the line without adding a
                        // duplicate point.
                        if (m_poly.Points.Count > 0 && pt.IsCloseTo(m_poly.Points[0], tol))
                            m_poly.IsClosed = true;
                        else
                        {
                            m_poly.Add(pt);
                            // Otherwise the point is added, and the line is closed only in
                            // digitize mode.
                            m_poly.IsClosed = m_active_mode == MouseMode.PolylineDigitize;
                        }
                    }

                    // create new object
                    if (m_active_mode == MouseMode.PolylineDraw)
                    {
                        // new object
                        Polyline3D tempobj = new Polyline3D(m_poly);
                        // The stored object is a copy of the editor polyline, so the overlay keeps
                        // its own instance.
                        bool found = false;

                        // add to existing overlay
                        foreach (object item in m_layers.Layers)
                        {
                            // The copy goes into the first editable overlay in layer order.
                            if (item is OverlayLayer && (item as OverlayLayer).IsEditable == true)
                            {
                                (item as OverlayLayer).Add(tempobj);
                                found = true;
                                break;
                            }
                        }

                        // add new overlay for the line object
                        if (!found)
                        {
                            // A new overlay is created only when no editable one exists. It shows
                            // red triangle markers of size 4 and uses the model coordinate system,
                            // and the new layer is selected in the layer control.
                            OverlayLayer overlaylayer = new OverlayLayer();
                            overlaylayer.IsShowMarkers = true;
                            overlaylayer.Name = "Overlay";
                            overlaylayer.Add(tempobj);

                            overlaylayer.IsEditable = true;
                            overlaylayer.MarkerStyle = new SymbolObject(SymbolStyle.Triangle, Color.Red) { NoStyle = true, Size = 4 };
                            overlaylayer.IsShowMarkers = true;

                            overlaylayer.SetCoordSys(_modelCoordSys);

                            // update when change view
                            overlaylayer.OnViewExtent += Layer_ViewExtent;

                            overlaylayer.PropertiesChanged += PropertiesChanged;
                            overlaylayer.LayerRemoved += Layer_Remove;

                            m_layers.AddLayer(overlaylayer);

                            layerControl1.ClearSelection();
                            layerControl1.SetSelectedIndex(overlaylayer);
                        }

                        // The stored copy becomes the live polyline, so later edits change the
                        // object held by the overlay.
                        m_poly = tempobj;
                        m_poly.IsEditable = true;
                    }

                    // The gesture ends, so SyncCursor and SyncPolyPreview stop drawing the rubber
                    // segment.
                    m_draw = DrawMode.None;

                    // update the view
                    glControl1.Invalidate();
                }
            }
            else
            {
                // idle zoom mode the first time 
                m_temp_mode = MouseMode.ZoomIn;
                // In other modes a click starts a temporary zoom box, which SyncCursor draws as
                // the rubber band.
                this.Cursor = ZoomCursor;
                m_view_changed = true;

                m_draw = DrawMode.Box;
            }

            // The cursor is restored here, so the pan and zoom cursors set above do not stay after
            // this method.
            this.Cursor = oldcur;
        }

        #region Polyline
        public void GeneratePolylineFromSelectedCells()
        {
            if (m_selection != null && m_selection.Count > 0)
            {
                // The transect from the selected cells replaces m_poly. If it is null or empty,
                // the method returns early and m_draw and the view are left unchanged.
                m_poly = m_selection.CreateTransect();
                if (m_poly == null || m_poly.PointCount == 0) return;

                OverlayLayer overlaylayer = null;
                // A copy of the transect goes into the first editable overlay.
                foreach (object item in m_layers.Layers)
                {
                    if (item is OverlayLayer && (item as OverlayLayer).IsEditable == true)
                    {
                        overlaylayer = (OverlayLayer)item;
                        break;
                    }
                }

                // A new overlay, without the marker settings used when drawing, is made only when
                // there is no editable one.
                if (overlaylayer == null)
                {
                    // create new one
                    overlaylayer = new OverlayLayer();
                    overlaylayer.Name = "Overlay";
                    overlaylayer.Add(new Polyline3D(m_poly));

                    overlaylayer.IsEditable = true;

                    overlaylayer.OnViewExtent += Layer_ViewExtent;

                    overlaylayer.PropertiesChanged += PropertiesChanged;
                    overlaylayer.SetCoordSys(_modelCoordSys);
                    overlaylayer.LayerRemoved += Layer_Remove;

                    m_layers.AddLayer(overlaylayer);

                    // The new layer is expected to be last in the layer control, and it is then
                    // selected explicitly.
                    layerControl1.SelectedLayer = layerControl1.Layers[layerControl1.Layers.Count - 1];
                    layerControl1.SetSelectedIndex(overlaylayer);
                }
                else
                {
                    // add to the selected one
                    overlaylayer.Add(new Polyline3D(m_poly));
                }
            }

            // Also runs when nothing was selected, so the drawing gesture is always reset.
            m_draw = DrawMode.None;
            glControl1.Invalidate();
        }

        /// <summary>
        /// Generate closed-polyline outlines from the selected group of cells
        /// </summary>
        public void GeneratePolygonFromSelectedCells()
        {
            if (m_selection != null && m_selection.Count > 0)
            {
                var polylines = m_selection.CreateOutline();

                // With no outlines the method returns before touching m_draw or the view.
                if (polylines == null || polylines.Count == 0) return;

                OverlayLayer overlaylayer = null;

                // create new one
                overlaylayer = new OverlayLayer();
                overlaylayer.Name = "Overlay";

                // Unlike the transect command, outlines always go into a new editable overlay.
                overlaylayer.IsEditable = true;
                overlaylayer.SetCoordSys(_modelCoordSys);
                overlaylayer.LayerRemoved += Layer_Remove;
                overlaylayer.OnViewExtent += Layer_ViewExtent;
                overlaylayer.PropertiesChanged += PropertiesChanged;

                foreach (Polyline3D polyline in polylines)
                {
                    // Outlines with fewer than two points are skipped. The layer is still added
                    // even if every outline was skipped.
                    if (polyline.PointCount > 1)
                        overlaylayer.Add(new Polyline3D(polyline));
                }

                m_layers.AddLayer(overlaylayer);

                layerControl1.SelectedLayer = layerControl1.Layers[layerControl1.Layers.Count - 1];
                layerControl1.SetSelectedIndex(overlaylayer);
            }

            m_draw = DrawMode.None;
            glControl1.Invalidate();
        }
        #endregion

        #region Measurement

        /// <summary>
        /// Enter measure mode (toolbar entry point).
        /// </summary>
        public void StartMeasurement()
        {
            // Changing the mouse mode is all that is needed to start. The path then builds in
            // m_measurePath.
            ChangeMouseModeState(MouseMode.Measure);
        }
        /// <summary>
        /// Throw the measure path away
        /// </summary>
        private void ResetMeasurement()
        {
            // Clears the kept points and both flags, so SyncCursor draws no path.
            m_measurePath.Clear();
            m_measuring = false;
            m_hasMeasure = false;
        }

        /// <summary>
        /// The full measure path to draw: every point kept so far, plus the
        /// cursor while the path is still growing.
        /// </summary>
        private List<Point3D> MeasurePathPoints()
        {
            // Capacity is one more than the kept points, to hold the cursor point.
            var points = new List<Point3D>(m_measurePath.Count + 1);
            points.AddRange(m_measurePath);
            // While measuring, the cursor point m_measureEnd is added last. For example, two
            // clicked points plus the cursor give a three-point path.
            if (m_measuring) points.Add(m_measureEnd);
            return points;
        }

        /// <summary>
        /// Finish the path: show the measured distance, or drop a path with
        /// fewer than two points and show the prompt again.
        /// </summary>
        private void EndMeasurement()
        {
            m_measuring = false;

            // A path with one or zero points has no length. For example, a single click followed
            // by finishing is discarded.
            if (m_measurePath.Count < 2)
            {
                // Nothing was actually measured.
                ResetMeasurement();
                // The prompt replaces any old status text, ready for a new path.
                tsslStatusLabel.Text = MeasurementPrompt;
            }
            else
            {
                // Replace the status prompt with the measured distance.
                ShowMeasurement();
            }

            glControl1.Invalidate();
        }
        #endregion
        #endregion
    }
}
