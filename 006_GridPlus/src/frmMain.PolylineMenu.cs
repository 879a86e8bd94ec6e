/*
 * Context-menu handlers and helpers for the main form that edit polylines, splines and curvilinear
 * grids, interpolate or clear grid elevations inside a selected polygon, plot profiles and set the
 * colour scale. Most handlers first check that m_selectedObject is a Polyline3D, or that the
 * active layer has the right type, and return silently when it is not. They then change a layer,
 * set IsModified, call ReDraw and invalidate glControl1 so the OpenGL view repaints. Many of the
 * edits then record the changed layer with m_Undo.Save, after the change has been made.
 * ShowContextMenu builds the popup whose menu item Tag values the handlers later read back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Mathematics;
using OpenTK.WinForms;

using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Concurrent;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerical;
using System.Text.RegularExpressions;
using MongoDB.Bson.IO;
using MongoDB.Bson;

namespace GridPlus
{
    public partial class frmMain : global::System.Windows.Forms.Form
    {
        #region Polyline and spline menu event handler
        /// <summary>
        /// Shifts the selected polyline by a distance the user types in metres. In a geographic
        /// layer, metres cannot be added to degrees, so the bounding-box centre is projected to a
        /// UTM zone, shifted there and projected back. The resulting difference in degrees is then
        /// applied to every point.
        /// </summary>
        private void TranslatePolyline_Click(object sender, EventArgs e) //translate spline or polyline
        {
            if (!(m_selectedObject is Polyline3D)) return;
            Polyline3D cp = (Polyline3D)m_selectedObject;

            double tx = 0, ty = 0;
            double dx, dy, xm, ym, x, y, ldx, ldy;

            // The default prompt text is "0.000, 0.000", because tx and ty start at zero.
            string defaultAnswer = string.Format("{0:F3}, {1:F3}", tx, ty);
            var result = InputBox.Show("Enter Translation Distances (m): ", "Specify Distances", defaultAnswer);
            if (result.ReturnCode != System.Windows.Forms.DialogResult.OK) return;

            // The input is split on runs of spaces and commas, so "100, -50" and "100 -50" both
            // give two values. A comma therefore cannot be used as a decimal mark. Any count other
            // than two values, or a value that fails to parse, ends the handler with no change.
            string[] vals = Regex.Split(result.Text.Trim(), @"[\s,]+");  //white space(s) and/or comma;
            if (vals.Length != 2) return;
            if (!double.TryParse(vals[0], out tx)) return;
            if (!double.TryParse(vals[1], out ty)) return;

            Layer activeLayer = GetActiveLayer(true);
            var cs = activeLayer.CoordSys;
            if (cs is GeographicCoordinateSystem) //lat lon
            {
                Point3D origin = ((PointCollection)cp).Bounds.Center;
                // The zone is chosen from the centre point. The hemisphere flag is true only for Y
                // strictly above zero, so a centre lying exactly on the equator counts as
                // southern.
                int zone = Cartography.GetZone(origin.X, origin.Y);
                var utm = ProjectedCoordinateSystem.WGS84_UTM(zone, origin.Y > 0);
                CoordinateTransformationFactory fac = new CoordinateTransformationFactory();
                var trans = fac.CreateFromCoordinateSystems(cs, utm);
                var trans_r = fac.CreateFromCoordinateSystems(utm, cs);

                // When the centre is not valid in the layer's system, xm and ym keep the raw
                // degree values and the metre offsets are added to them directly.
                xm = origin.X; ym = origin.Y;
                if(Cartography.IsCoordinatesValid(origin.X,origin.Y,cs))
                {
                    var r = Cartography.Transform(trans, origin.X, origin.Y);
                    xm = r.Item1; ym = r.Item2;
                }
                dx = xm + tx;
                dy = ym + ty;

                x = dx;
                y = dy;
                // This validity check uses the UTM system, since the values are UTM metres. When
                // it fails, x and y keep the metre values, and the shift becomes those metres
                // minus the original degrees.
                if(Cartography.IsCoordinatesValid(dx, dy, utm))
                {
                    var rt = Cartography.Transform(trans_r, dx, dy);
                    x = rt.Item1; y = rt.Item2;
                }

                // The shift in degrees is measured at the centre only, and every point gets that
                // same offset. Points far from the centre therefore move by a metric distance
                // slightly different from the one entered.
                ldx = x - origin.X;
                ldy = y - origin.Y;
                cp.Translate(ldx, ldy);
            }
            else if (cs is ProjectedCoordinateSystem) //UTM?
            {
                // In a projected layer the units are taken as metres, so the offsets are applied
                // unchanged. For any other kind of system nothing moves, but the layer is still
                // flagged and redrawn.
                cp.Translate(tx, ty);
            }

            activeLayer.IsModified = true;
            activeLayer.ReDraw();
            glControl1.Invalidate();
        }

        /// <summary>
        /// Copies the selected polyline, point by point, into a new Spline. New Point3D objects are
        /// built, so the spline holds its own points rather than the polyline's.
        /// </summary>
        private void CopyPolylineToSpline_Click(object sender, EventArgs e) //copy polyline to spline layer, spline layer can be a new layer.
        {
            if (!(m_selectedObject is Polyline3D)) return;

            Polyline3D cp = (Polyline3D)m_selectedObject;

            Spline newSpl = new Spline();
            foreach (var pt in cp.Points)
                newSpl.Add(new Point3D(pt.X, pt.Y, pt.Z));
            // Fewer than two points ends the handler before any layer dialog is shown.
            if (newSpl.Count < 2) return;

            var form = new frmSelectLayer(m_viewer, m_layers.Layers, typeof(SplineLayer), true);
            if (form.ShowDialog(this) != DialogResult.OK) return;

            var spl = (SplineLayer)form.Layer;
            if (spl == null) return;

            // A layer made by the dialog is named from its ID, for example ID 7 gives "Spline
            // 007". It is registered with handlers and the layer list, and a first undo snapshot
            // is saved while the layer is still empty.
            if (form.IsNewLayer)
            {
                spl.Name = string.Format("Spline {0:D3}", spl.ID);
                m_layers.AddLayer(spl);
                AddLayerHandlers(spl);
                UpdateLayers(null, null);
                m_Undo.Save(spl, ActionType.CopyPolyline);
            }

            // UpdateData is called after the add and before the second undo snapshot, so the saved
            // state includes the new spline.
            spl.Add(newSpl);
            spl.UpdateData();
            spl.IsModified = true;
            m_Undo.Save(spl, ActionType.AddSpline);
            glControl1.Invalidate();
        }

        /// <summary>
        /// Copies every Polyline3D in the multi-selection into one chosen or new spline layer,
        /// making one spline per polyline.
        /// </summary>
        private void CopyMultiPolylineToSpline_Click(object sender, EventArgs e) //copy multipleselected polylines to Spline layer, spline layer can be a new layer.
        {
            if (m_multiSel == null || m_multiSel.Count == 0) return;

            var form = new frmSelectLayer(m_viewer, m_layers.Layers, typeof(SplineLayer), true);
            if (form.ShowDialog(this) != DialogResult.OK) return;

            var spl = (SplineLayer)form.Layer;
            if (spl == null) return;

            if (form.IsNewLayer)
            {
                spl.Name = string.Format("Spline {0:D3}", spl.ID);
                m_layers.AddLayer(spl);
                AddLayerHandlers(spl);
                UpdateLayers(null, null);
                m_Undo.Save(spl, ActionType.CreateSplineLayer);
            }


            foreach (var o in m_multiSel.Objects)
            {
                // Objects that are not polylines, and polylines with fewer than two points, are
                // skipped. If none qualify, the layer is still updated, flagged and saved to undo.
                if (o is Polyline3D)
                {
                    Polyline3D cp1 = (Polyline3D)o;
                    if (cp1.PointCount < 2) continue;
                    Spline newSpl = new Spline();
                    foreach (var pt in cp1.Points)
                        newSpl.Add(new Point3D(pt.X, pt.Y, pt.Z));
                    spl.Add(newSpl);
                }
            }

            spl.UpdateData();
            spl.IsModified = true;
            m_Undo.Save(spl, ActionType.CopySpline);
            glControl1.Invalidate();
        }

        /// <summary>
        /// Same flow as the spline copy above, but it copies point-by-point duplicates of each
        /// selected polyline into a chosen or new overlay layer as Polyline3D objects.
        /// </summary>
        private void CopyMultiPolylineToLayer_Click(object sender, EventArgs e) //copy multipleselected polylines to a new polyline layer.
        {
            if (m_multiSel == null || m_multiSel.Count == 0) return;

            var form = new frmSelectLayer(m_viewer, m_layers.Layers, typeof(OverlayLayer), true);
            if (form.ShowDialog(this) != DialogResult.OK) return;

            var ol = (OverlayLayer)form.Layer;
            if (ol == null) return;

            if (form.IsNewLayer)
            {
                ol.Name = string.Format("Overlay Layer {0:D3}", ol.ID);
                m_layers.AddLayer(ol);
                AddLayerHandlers(ol);
                UpdateLayers(null, null);
                m_Undo.Save(ol, ActionType.CreateOverlayLayer);
            }


            foreach (var o in m_multiSel.Objects)
            {
                if (o is Polyline3D)
                {
                    Polyline3D cp1 = (Polyline3D)o;
                    if (cp1.PointCount < 2) continue;
                    Polyline3D newSpl = new Polyline3D();
                    foreach (var pt in cp1.Points)
                        newSpl.Add(new Point3D(pt.X, pt.Y, pt.Z));
                    ol.Add(newSpl);
                }
            }
            
            ol.IsModified = true;
            ol.ReDraw();
            m_Undo.Save(ol, ActionType.CopyPolyline);

            glControl1.Invalidate();
        }

        /// <summary>
        /// The menu item's Tag must hold the clicked Point3D, because the cast throws otherwise.
        /// The selection tolerance is m_sel_tol passed through m_viewer.Distance. SplitAt with
        /// false here, and with true in BreakPolyline_Click, is the only difference between
        /// deleting a segment and breaking the line.
        /// </summary>
        private void DeleteSegment_Click(object sender, EventArgs e) //delete a segment of the active overlay layer.
        {
            Layer activeLayer = GetActiveLayer(true);
            if (!(activeLayer is OverlayLayer)) return;
            if (!(sender is ToolStripMenuItem)) return;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            Point3D selPt = (Point3D)item.Tag;
            float tol = (float)(m_viewer.Distance(m_sel_tol, _fromViewer));
            OverlayLayer ol = (OverlayLayer)activeLayer;
            ol.SplitAt(selPt, tol, false);
            ol.IsModified = true;
            ol.ReDraw();
            glControl1.Invalidate();
            m_Undo.Save(activeLayer, ActionType.DeletePolylineSegment);
        }

        private void BreakPolyline_Click(object sender, EventArgs e) //split active overlay layer at the cliked point.
        {
            Layer activeLayer = GetActiveLayer(true);
            if (!(activeLayer is OverlayLayer)) return;
            if (!(sender is ToolStripMenuItem)) return;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            Point3D selPt = (Point3D)item.Tag;
            float tol = (float)(m_viewer.Distance(m_sel_tol, _fromViewer));
            OverlayLayer ol = (OverlayLayer)activeLayer;
            ol.SplitAt(selPt, tol, true);
            ol.IsModified = true;
            ol.ReDraw();
            glControl1.Invalidate();
            m_Undo.Save(activeLayer, ActionType.BreakPolyline);
        }

        /// <summary>
        /// Removal is attempted only when the active layer is an overlay layer. The selection is
        /// cleared afterwards, so handlers that check m_selectedObject no longer act on the removed
        /// line.
        /// </summary>
        private void DeletePolyline_Click(object sender, EventArgs e) //delete selected polyline from the active overlay layer.
        {
            if (!(m_selectedObject is Polyline3D)) return;

            Polyline3D cp = (Polyline3D)m_selectedObject;
            Layer activeLayer = GetActiveLayer(true);
            if (activeLayer is OverlayLayer)
            {
                OverlayLayer ol = (OverlayLayer)activeLayer;
                ol.Objects.Remove(cp);
                ol.IsModified = true;
                ol.ReDraw();
                m_selectedObject = null;
                glControl1.Invalidate();
                m_Undo.Save(ol, ActionType.DeletePolyline);
            }
        }

        /// <summary>
        /// Sets Z to NaN for each node inside the selected polygon, in every visible curvilinear
        /// grid and not only the active one. Node X and Y are tested as stored, with no coordinate
        /// transformation. Every visible grid is flagged, redrawn and marks m_bottomChanged,
        /// whether or not any of its nodes fell inside.
        /// </summary>
        private void DeleteGridElevationByPolyline_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is Polyline3D)) return;

            Polyline3D cp = (Polyline3D)m_selectedObject;

            foreach (Layer layer in m_layers)
            {
                if (layer.IsVisible && layer is CurvilinearGrid)
                {
                    CurvilinearGrid crv = (CurvilinearGrid)layer;
                    for (int i = 0; i < crv.NX; i++)
                    {
                        for (int j = 0; j < crv.NY; j++)
                        {
                            GridNode nd = crv.Node(i, j);
                            if (nd != null && Geometry.InsidePolygon(nd.X, nd.Y, cp)) nd.Z = double.NaN;
                        }
                    }

                    m_bottomChanged = true;

                    crv.IsModified = true;
                    crv.ReDraw();
                }
            }

            glControl1.Invalidate();
        }

        /// <summary>
        /// Works in two passes. The first gathers sample points inside the polygon from visible
        /// scatter and transect layers. The second fills qualifying grid nodes inside the polygon
        /// with values interpolated from those samples. All positions are moved into the active
        /// layer's coordinate system before the polygon test.
        /// </summary>
        private void InterpolateGridElevationByPolyline_Click(object sender, EventArgs e) //2D interpolation at grid points inside the selected polygon
        {
            if (!(m_selectedObject is Polyline3D)) return;
            double xout, yout;
            ICoordinateTransformation trans = null;
            // Counters for the closing message. nl is the number of scatter layers visited, n the
            // number of scatter points used, n2 the number of transect polylines seen, n3 the
            // number of transect points used, n4 the number of grids visited and n5 the number of
            // nodes updated.
            int nl = 0, n = 0, n2 = 0, n3 = 0, n4 = 0, n5 = 0;

            Polyline3D cp = (Polyline3D)m_selectedObject;
            Layer activeLayer = GetActiveLayer(true);

            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            List<float> zs = new List<float>();

            #region collecting some transect data points first
            foreach (Layer layer in m_layers)
            {
                if (layer.IsVisible && layer is ScatterLayer)
                {
                    nl++;
                    ScatterLayer grid = (ScatterLayer)layer;

                    // trans is rebuilt for each layer, because each layer can have its own
                    // coordinate system.
                    trans = Cartography.GetCoordTrans(layer.CoordSys, activeLayer.CoordSys);

                    foreach (var o in grid.Objects)
                    {
                        if (o is Point3D)
                        {
                            Point3D pt = (Point3D)o;
                            // Points with invalid coordinates for their own system, or with NaN Z,
                            // never enter the sample lists. Z is stored as float.
                            if (!Cartography.IsCoordinatesValid(pt.X, pt.Y, layer.CoordSys))
                                continue;
                            var r = Cartography.Transform(trans, pt.X, pt.Y);
                            xout = r.Item1; yout = r.Item2;
                            if (double.IsNaN(pt.Z)) continue;
                            if (Geometry.InsidePolygon(xout, yout, cp))
                            {
                                xs.Add(xout);
                                ys.Add(yout);
                                zs.Add((float)pt.Z);
                                n++;
                            }
                        }
                    }
                }
                else if (layer.IsVisible && layer is TransectLayer)
                {
                    TransectLayer tran = (TransectLayer)layer;
                    trans = Cartography.GetCoordTrans(layer.CoordSys, activeLayer.CoordSys);

                    foreach (var o in tran.Objects)
                    {
                        if (o is Polyline3D)
                        {
                            // n2 counts every polyline in a visible transect layer, even one that
                            // contributes no points.
                            n2++;
                            var pts = ((Polyline3D)o).Points;
                            foreach (var pt in pts)
                            {
                                if (!Cartography.IsCoordinatesValid(pt.X, pt.Y, tran.CoordSys))
                                    continue;
                                var r = Cartography.Transform(trans, pt.X, pt.Y);
                                xout = r.Item1; yout = r.Item2;
                                if (double.IsNaN(pt.Z)) continue;

                                if (Geometry.InsidePolygon(xout, yout, cp))
                                {
                                    xs.Add(xout);
                                    ys.Add(yout);
                                    zs.Add((float)pt.Z);
                                    n3++;
                                }
                            }
                        }
                    }
                }
            }

            // Without any samples the grid pass is skipped entirely, n5 stays 0 and only the "No
            // grid node" message is shown.
            if (xs.Count > 0)
            {
                var dx = xs.ToArray();
                var dy = ys.ToArray();
                var dz = zs.ToArray();
            #endregion

                #region starting interpolation
                foreach (Layer layer in m_layers)
                {
                    if (layer.IsVisible && layer is CurvilinearGrid)
                    {
                        n4++;
                        CurvilinearGrid crv = (CurvilinearGrid)layer;
                        trans = Cartography.GetCoordTrans(layer.CoordSys, activeLayer.CoordSys);

                        for (int i = 0; i < crv.NX; i++)
                        {
                            for (int j = 0; j < crv.NY; j++)
                            {
                                GridNode nd = crv.Node(i, j);
                                // A node is interpolated only when it exists, IsNaN is false,
                                // IsValidZ is false and its transformed position lies inside the
                                // polygon.
                                if (nd!=null && !nd.IsNaN && !nd.IsValidZ)
                                {
                                    if (!Cartography.IsCoordinatesValid(nd.X, nd.Y, crv.CoordSys))
                                        continue;
                                    var r = Cartography.Transform(trans, nd.X, nd.Y);
                                    xout = r.Item1; yout = r.Item2;
                                    if (Geometry.InsidePolygon(xout, yout, cp))
                                    {
                                        // The node's current Z, cast to float, is passed as the
                                        // last argument together with all collected samples.
                                        nd.Z = Interpolation2D.Interpolate_XYZ(xout, yout, dx, dy, dz, (float)nd.Z);
                                        n5++;
                                    }
                                }
                            }
                        }

                        // Each visible grid is flagged and redrawn, even when none of its nodes
                        // changed.
                        crv.IsModified = true;
                        crv.ReDraw();
                    }
                }
                #endregion

            }

            #region show message
            string s = "No grid node has been updated";
            // For example, n5=12, n4=1, n=30, nl=2, n3=40 and n2=3 gives "...interpolated for 12
            // nodes in 1 grid(s) from 30 scatter points in 2 layer(s) and 40 data points in 3
            // cross-sections."
            if (n5 > 0)
            {
                m_bottomChanged = true;
                glControl1.Invalidate();
                s = string.Format("Topographic data has been interpolated for {0} nodes in {1} grid(s)\nfrom {2} scatter points in {3} layer(s) and {4} data points in {5} cross-sections.\n",
                    n5, n4, n, nl, n3, n2);
                s += "Please change grid display properties to Bottom Elevation so see the result.";
            }
            DialogService.Show(s, "Grid Bathymetry Interpolation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            #endregion
        }

        /// <summary>
        /// Opens a modal profile plot for the selected polyline, using the active layer and m_curr.
        /// </summary>
        private void ShowCrossSectionProfilePlot_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is Polyline3D)) return;
            Layer activeLayer = GetActiveLayer(true);

            frmXSecPlot f = new frmXSecPlot(activeLayer, new Polyline3D[] { (Polyline3D)m_selectedObject }, m_curr);
            f.ShowDialog();
        }

        /// <summary>
        /// Samples a profile along the selected polyline from each visible DEM or TIN layer,
        /// passing WGS84 latitude and longitude to GetProfile. Each profile is named after its
        /// layer.
        /// </summary>
        private void GetProfilesFromDEM_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is Polyline3D)) return;

            Layer dataLayer = null;
            GeographicCoordinateSystem latLon = GeographicCoordinateSystem.WGS84;

            Polyline3D selCP = (Polyline3D)m_selectedObject;
            List<Polyline3D> profs = new List<Polyline3D>();

            foreach (Layer layer in m_layers)
            {
                if (layer is DemLayer)
                {
                    DemLayer dem = (DemLayer)layer;
                    if (!dem.IsVisible) continue;

                    dataLayer = dem;
                    Polyline3D prof = dem.GetProfile(selCP, latLon);
                    prof.Name = dem.Name;
                    // Profiles with fewer than two points are dropped, because they cannot form a
                    // line. If none remain, no plot opens.
                    if (prof.PointCount > 1)
                        profs.Add(prof);
                }
                else if (layer is TinLayer)
                {
                    TinLayer tin = (TinLayer)layer;
                    if (!tin.IsVisible) continue;

                    dataLayer = tin;
                    Polyline3D prof = tin.GetProfile(selCP, latLon);
                    prof.Name = tin.Name;
                    if (prof.PointCount > 1)
                        profs.Add(prof);
                }
            }

            if (profs.Count > 0)
            {
                // dataLayer is the last visible DEM or TIN layer in m_layers order. It is the
                // single layer handed to the plot, even when several profiles come from different
                // layers.
                frmXSecPlot f = new frmXSecPlot(dataLayer, profs.ToArray(), m_curr);
                f.ShowDialog();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Creates a blue overlay layer with size-4 circle markers in the _coordSys system. It
        /// registers the layer, refreshes the layer list and selects it, then returns it so the
        /// caller can add geometry.
        /// </summary>
        private OverlayLayer CreateOverlayLayer()
        {
            var line = new OverlayLayer(m_viewer);
            line.LineStyle.Color = Color.Blue;
            line.MarkerStyle = new SymbolObject(SymbolStyle.Circle, Color.Blue);
            line.MarkerStyle.Size = 4;
            line.IsShowMarkers = true;

            line.SetCoordSys(_coordSys, false);
            m_layers.AddLayer(line);
            AddLayerHandlers(line);
            UpdateLayers(null, null);
            SelectLayer(line);

            return line;
        }

        /// <summary>
        /// Turns the points in m_points into a polyline, and needs at least two of them. The points
        /// go into the active overlay layer when there is one. Otherwise a new overlay layer is
        /// created for them, and the undo action type records which case happened. m_points itself
        /// is left as it is.
        /// </summary>
        private void AddPolyline()
        {
            if (m_points == null || m_points.Count < 2) return;

            Layer activeLayer = GetActiveLayer(true);
            OverlayLayer line = null;

            if (activeLayer != null && activeLayer is OverlayLayer)
            {
                line = (OverlayLayer)activeLayer;
                line.Add(m_points);
                line.IsModified = true;
                m_Undo.Save(line, ActionType.AddPolyline);
            }
            else
            {
                line = CreateOverlayLayer();
                line.Add(m_points);
                line.IsModified = true;
                m_Undo.Save(line, ActionType.CreateOverlayLayer);
            }

            // Runs in both cases; in the new-layer case CreateOverlayLayer has already selected
            // the same layer once.
            SelectLayer(line);
        }
        #endregion


        #region Popup Menu event handler
        /// <summary>
        /// Builds a fresh popup at pos on glControl1. The two grid-generation items always appear
        /// and carry the clicked world point pt as their tag.
        /// </summary>
        private void ShowContextMenu(Point3D pt, Point pos)
        {
            Layer activeLayer = GetActiveLayer(true);
            ContextMenuStrip cMenu = new ContextMenuStrip();
            AddMenuItem(cMenu, "Generate Regular Grid", new EventHandler(GenerateRegularGrid_Click), pt);
            AddMenuItem(cMenu, "Generate Radial Grid", new EventHandler(GenerateRadialGrid_Click), pt);
            if (activeLayer is CurvilinearGrid && m_selectedObject is Polyline3D)
            {
                // Tag 1 means delete inside and tag 2 means delete outside.
                // DeleteGridNodesUsingPolygon_Click reads this back with Convert.ToInt16.
                AddMenuItem(cMenu, "Delete Grid Nodes Inside the Selected Polygon", new EventHandler(DeleteGridNodesUsingPolygon_Click), 1); //key is converted to object
                AddMenuItem(cMenu, "Delete Grid Nodes Outside the Selected Polygon", new EventHandler(DeleteGridNodesUsingPolygon_Click), 2); //key is converted to object
            }

            if (activeLayer is SplineLayer)
            {
                SplineLayer sl = (SplineLayer)activeLayer;
                // The spline-to-grid item appears only when the layer holds more than three
                // objects, so at least four.
                if (sl.Objects.Count > 3)
                {
                    AddMenuItem(cMenu, "Generate Grid from Splines", new EventHandler(GenerateGridFromSplines_Click), 0);                  
                }
            }

            cMenu.Show(glControl1, pos);
        }

        /// <summary>
        /// The sender is cast without a type check, so it must be a ToolStripMenuItem whose Tag
        /// converts to a number. From ShowContextMenu that number is 1 or 2, and it is passed to
        /// the grid as the inside or outside key.
        /// </summary>
        private void DeleteGridNodesUsingPolygon_Click(object sender, EventArgs e)
        {
            Layer activeLayer = GetActiveLayer(true);
            if (!(activeLayer is CurvilinearGrid)) return;
            if (!(m_selectedObject is Polyline3D)) return;

            Polyline3D pg = (Polyline3D)m_selectedObject;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int key = Convert.ToInt16(item.Tag);

            CurvilinearGrid grid = (CurvilinearGrid)activeLayer;
            grid.DeleteGridNodesUsingPolygon(pg, key);
            grid.IsModified = true;
            grid.ReDraw();
            glControl1.Invalidate();
            m_Undo.Save(activeLayer, ActionType.DeleteGridNode);
        }

        /// <summary>
        /// Builds a new grid layer from the nodes the grid selects with the polygon. A null result
        /// adds nothing and leaves undo untouched. The new layer is added, selected and saved to
        /// undo.
        /// </summary>
        private void ExtractGridNodesUsingPolygon_Click(object sender, EventArgs e)
        {
            Layer activeLayer = GetActiveLayer(true);
            if (!(activeLayer is CurvilinearGrid)) return;
            if (!(m_selectedObject is Polyline3D)) return;

            Polyline3D pg = (Polyline3D)m_selectedObject;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int key = Convert.ToInt16(item.Tag);

            CurvilinearGrid grid = (CurvilinearGrid)activeLayer;          
            var crv = grid.ExtractGridNodesUsingPolygon(pg);
            if (crv != null)
            {
                crv.IsModified = true;
                m_layers.AddLayer(crv);
                AddLayerHandlers(crv);
                UpdateLayers(null, null);
                SelectLayer(crv);
                m_Undo.Save(crv, ActionType.ExtractGrid);
                glControl1.Invalidate();
            }
        }

        /// <summary>
        /// Prompts for a minimum and maximum elevation, defaulting to the current m_topoColor
        /// limits with three decimals. Input is parsed the same way as in TranslatePolyline_Click.
        /// </summary>
        private void SetColorScale_Click(object sender, EventArgs e)
        {
            double zmin = m_topoColor.MinValue;
            double zmax = m_topoColor.MaxValue;
            string defaultAnswer = string.Format("{0:F3}, {1:F3}",zmin,zmax);

            var result = InputBox.Show("Enter Elevation Range (m):\n(Enter 0, 0 to reset)", "Specify Elevation", defaultAnswer);
            if (result.ReturnCode != System.Windows.Forms.DialogResult.OK) return;

           string[] vals = Regex.Split(result.Text.Trim(), @"[\s,]+");  //white space(s) and/or comma;
            if (vals.Length != 2) return;
            if (!double.TryParse(vals[0], out zmin)) return;
            if (!double.TryParse(vals[1], out zmax)) return;

            // The layers below receive the typed values directly, not limits read back from
            // m_topoColor.
            m_topoColor.SetLimits(zmin, zmax);


            foreach (Layer layer in m_layers)
            {
                if (layer is CurvilinearGrid)
                {
                    CurvilinearGrid grid = (CurvilinearGrid)layer;
                    // Grids get the new ramp only when they display NodeZ, but every grid is
                    // redrawn.
                    if (grid.PropertyType == GridProperties.NodeZ)
                        grid.SetColorRamp(zmin, zmax);

                    grid.ReDraw();
                }
                else if (layer is DemLayer || layer is TinLayer || layer is ScatterLayer ||
                    layer is TransectLayer || layer is OverlayLayer)
                {
                    layer.SetColorRamp(zmin, zmax);
                    layer.ReDraw();
                }
            }

            glControl1.Invalidate();
        }

        /// <summary>
        /// Flips the item's check mark, then sets the mouse mode from the Tag as an integer cast to
        /// MouseMode. The mode is set on every click, whatever the new check state is.
        /// </summary>
        private void MouseMode_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem)) return;
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;

            int key = Convert.ToInt16(item.Tag);
            SetMouseMode((MouseMode)key);
        }
        #endregion
    }
}
