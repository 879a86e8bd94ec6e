/*
 * Handles several tasks for the 2D view: creating or editing habitat layers, following a model
 * coordinate system change, showing pointer coordinates, exporting video, DEM and images, moving
 * the selection, and building the right-click menu. ModelCoordSysChanged replaces the shared
 * transforms (_modelCoordSys, _toViewer, _fromViewer, _toUtm). ShowPointerCoordinates and the
 * label hit test in HandleContextMenu then read those transforms. MoveCell rewrites m_selection in
 * place and then refreshes the cell info from it.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Interfaces;
using OpenTK.WinForms;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Data.InputDataModels.Propwash;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        #region Private Methods
        /// <summary>
        /// Reopens the options of an existing HabitatLayer, or builds a new one from a selected
        /// EE_Surface. Any other layer type changes nothing.
        /// </summary>
        private void ShowHabitatOptions()
        {
            var selLayer = (EFDC_Layer)layerControl1.SelectedLayer;

            if (selLayer == null)
            {
                DialogService.Show("Please select a surface layer first.", "Habitat", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else if (selLayer is HabitatLayer)
            {
                // Data is fetched and redrawn only when ShowOptions returns true.
                if ((selLayer as HabitatLayer).ShowOptions())
                {
                    (selLayer as HabitatLayer).GetData();
                    (selLayer as HabitatLayer).ReDraw();
                    glControl1.Invalidate();
                }
            }
            else if (selLayer is EE_Surface)
            {
                // The new layer is built from the surface's ID and the surface itself.
                var hLayer = new HabitatLayer(selLayer.ID, selLayer);
                if (hLayer.ShowOptions())
                {
                    hLayer.GetData();

                    hLayer.IsSelectable = true;
                    hLayer.IsVisible = true;
                    hLayer.IsUserChanged = true;

                    // Wiring the same handlers as other layers lets view-extent and visibility
                    // requests from this layer reach the form.
                    hLayer.OnViewExtent += new System.EventHandler<EventArgs>(Layer_ViewExtent);
                    hLayer.OnToggleVisibility += new EventHandler(Layer_OnToggleVisibility);
                    m_layers.AddLayer(hLayer, true, true);
                    // Clearing the selection before assigning the new layer makes the assignment a
                    // real change of selection.
                    layerControl1.SelectedLayer = null;
                    layerControl1.SelectedLayer = hLayer;
                    glControl1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Raised by a GridLayer when its coordinate system changes. Converts the current view and
        /// m_bounds from the old model CS to the new one, rebuilds the viewer and UTM transforms,
        /// then zooms to the converted extent with a margin argument of 0.05.
        /// </summary>
        private void ModelCoordSysChanged(object sender, EventArgs e)
        {
            var grid = (GridLayer)sender;
            CoordinateTransformationFactory factory = new CoordinateTransformationFactory();
            var geoCoordSys = GeographicCoordinateSystem.WGS84;

            CoordinateSystem cs = grid.CoordSys;
            // With no explicit CS, WGS84 geographic is assumed only if the grid is flagged WGS84
            // and its bounds fit lon/lat ranges. Otherwise cs stays null.
            if (cs == null)
            {
                if (!IsGridBoundsGeographic())
                    cs = null;
                else
                    cs = geoCoordSys;
            }
            var cs1 = cs;
            // This step must use the old _fromViewer and _modelCoordSys, which are overwritten a
            // few statements later.
            var bds = m_viewer.Bounds.Transform(_fromViewer);   //from viewer CS to model CS
            var trans = Cartography.GetCoordTrans(_modelCoordSys, cs1);
            bds = bds.Transform(trans);
            // m_bounds is moved to the new CS as well, so it stays consistent with _modelCoordSys.
            m_bounds = m_bounds.Transform(trans);
            _modelCoordSys = cs1; _viewCoordSys = cs1;
            // _isGeographic follows the ISWGS84 flag alone, not the bounds check above.
            _isGeographic = m_model.Grid.ISWGS84 == 1;
            _toViewer = Cartography.GetCoordTrans(_modelCoordSys, m_viewer.CoordSys);
            _fromViewer = Cartography.GetCoordTrans(m_viewer.CoordSys, _modelCoordSys);
            if (!_isGeographic)
                _toUtm = null;
            else
            {
                var zone = m_model.Grid.UtmZone;
                // The second argument is true only for a positive zone, which ProjNet takes as the
                // northern hemisphere.
                ProjectedCoordinateSystem projCoordSys = ProjectedCoordinateSystem.WGS84_UTM(zone, zone > 0);
                _toUtm = factory.CreateFromCoordinateSystems(_modelCoordSys, projCoordSys);
            }
            // The extent, now in the new model CS, goes to viewer coordinates through the freshly
            // built _toViewer.
            bds = bds.Transform(_toViewer);
            ViewExtent(bds, false, 0.05);
        }

        /// <summary>
        /// Example: ISWGS84 set with Xmin -75, Xmax -74, Ymin 40 and Ymax 41 returns true, while
        /// UTM-sized bounds such as Xmax 500000 fail the range test.
        /// </summary>
        private bool IsGridBoundsGeographic()
        {
            // use some heuristic to determine if grid bounds are geographic, which means between -180 and 180 for longitude and -90 to 90 for latitude
            return m_model.Grid.ISWGS84 == 1 && m_model.Grid.Xmin >= -180 && m_model.Grid.Xmax <= 180 && m_model.Grid.Ymin >= -90 && m_model.Grid.Ymax <= 90;
        }

        /// <summary>
        /// Builds the status-bar text in one of three forms: UTM plus lon/lat for WGS84 grids, UTM
        /// (with lon/lat once _fromUtm exists) for grids with a UTM zone, and plain X/Y otherwise.
        /// </summary>
        private void ShowPointerCoordinates(Point3D pt)
        {
            //pt is always in model coordSys
            // we want to show real coordinates in UTM or lat/lon
            string strCoords = "";

            string UTMformat = "UTM Zone {0}: {1:F3}, {2:F3}";
            string geoFormat = "Lon./Lat.: {0:F6}, {1:F6}";

            // A NaN coordinate leaves strCoords empty, which clears the status text.
            if (double.IsNaN(pt.X) || double.IsNaN(pt.Y))
            {
            }
            else if (m_model.Grid.ISWGS84 == 1)
            {
                double lon = pt.X;
                double lat = pt.Y;
                // Without _toUtm only the lon/lat part is shown, and the text then begins with ";
                // ".
                if (_toUtm != null)
                {
                    (double x, double y) utm = EVRALIX.Cartography.Transform(_toUtm, lon, lat);
                    double easting = utm.x;
                    double northing = utm.y;
                    // The zone shown is computed from the point's lon/lat, not read from the
                    // grid's UtmZone.
                    int zone = Cartography.GetZone(lon, lat);
                    strCoords = string.Format(UTMformat, zone, easting, northing);
                }
                strCoords += "; " + string.Format(geoFormat, lon, lat);
            }
            else if (m_model.UTMZ != 0)
            {
                double easting = pt.X;
                double northing = pt.Y;
                // m_model.UTMZ is shown only while _fromUtm is null. Otherwise the text is rebuilt
                // with the zone derived from the back-converted lon/lat.
                strCoords = string.Format(UTMformat, m_model.UTMZ, easting, northing);
                if (_fromUtm != null)
                {
                    (double x, double y) lonLat = _fromUtm.MathTransform.Transform(easting, northing);
                    double lon = lonLat.x;
                    double lat = lonLat.y;
                    int zone = Cartography.GetZone(lon, lat);
                    strCoords = string.Format(UTMformat, zone, easting, northing);
                    strCoords += "; " + string.Format(geoFormat, lon, lat);
                }
            }
            else
            {
                double X = pt.X, Y = pt.Y;

                // Example: the point 1234.5678, 987.1 is shown as "X/Y: 1234.57 987.10".
                strCoords = string.Format("X/Y: {0:F2} {1:F2}", X, Y);
            }
            tsslCoords.Text = strCoords;
        }
        public void ExportAVI_Event(object sender, EventArgs e)
        {
            // Hands this form, the model, the time control and the GL control to CaptureWindows,
            // which exports video with "2DH_" as its name argument.
            var cWs = new CaptureWindows(this, m_model, timeControl1, glControl1);
            cWs.ExportVideo(false, "2DH_");
        }

        public void ExportDEM_Event(object sender, EventArgs e)
        {
            using (var frm = new frmGenerateDEM(m_model))
            {
                // The cursor is reset only on OK. The using block disposes the dialog in either
                // case.
                if (frm.ShowDialog(this) == DialogResult.OK) Cursor = Cursors.Default;
            }
        }

        public void AutoExport(string exportfile)
        {
            var bm = GetBitmap(null, false);
            // ImageLib picks the save format from the export file name.
            var saveFormat = EVRALIX.Common.FileFormats.ImageLib.GetImageFormat(exportfile);
            bm.Save(exportfile, saveFormat);
        }

        /// <summary>
        /// Steps the selection. A selected grid cell moves by (dirI, dirJ) cells. A single selected
        /// propwash ship instead steps through ships, tracks and points, where ±999 and ±9999 in
        /// dirJ and ±999 in dirI act as jump codes rather than step sizes.
        /// </summary>
        public void MoveCell(int dirI, int dirJ)
        {
            var tgtCell = m_selection.AsGridCell();

            if (tgtCell != null)
            {
                // Grid.MoveCell returns the target cell. Both m_selection and the grid's own
                // selection flags are then reset to that one cell.
                tgtCell = tgtCell.Grid.MoveCell(tgtCell, dirI, dirJ);
                m_selection.Clear(false);
                m_selection.Add(tgtCell);
                tgtCell.Grid.ClearSelection();
                tgtCell.IsSelected = true;
                glControl1.Invalidate();

                this.GetCellInfo(true);
                return;
            }
            else if (m_selection.Count == 1 && m_selection.Objects[0] is SelectedObject)
            {
                var so = (SelectedObject)m_selection.Objects[0];
                if (so.Type == ObjectType.PropWashShip)
                {
                    // For a ship, Objects holds ship, track and optionally point, and Indices
                    // holds the matching indices. The code below keeps the two arrays in step.
                    var ship = (ShipInfo)so.Objects[0];
                    ship.ShipInfoData.ShowAllTracks = false;
                    var shipIndex = so.Indices[0];
                    ShipTrack track = null;
                    var trackIndex = 0;
                    var pointIndex = 0;
                    // ±999 moves one ship back or forward and stays put at the first or last ship.
                    // A move selects the new ship's first track and point.
                    if (dirJ == 999 || dirJ == -999)   //move track 1 ship back or forward
                    {
                        if (dirJ == -999)
                        {
                            if (shipIndex > 0)
                            {
                                shipIndex--;
                                trackIndex = 0;
                                pointIndex = 0;
                                ship = m_model.PropWash.Ships[shipIndex];
                                track = ship.Tracks[trackIndex];
                            }
                        }
                        else
                        {
                            if (shipIndex < m_model.PropWash.Ships.Count - 1)
                            {
                                shipIndex++;
                                trackIndex = 0;
                                pointIndex = 0;
                                ship = m_model.PropWash.Ships[shipIndex];
                                track = ship.Tracks[trackIndex];
                            }
                        }
                        // Called on every ±999 request, even when the ship index did not change.
                        SelectAllTracks();
                    }
                    else if (dirJ == 9999 || dirJ == -9999)   //move many ship back or forward
                    {
                        // ±9999 jumps straight to the first or last ship, selecting its first
                        // track.
                        if (dirJ == -9999)
                        {
                            shipIndex = 0;
                            trackIndex = 0;
                            pointIndex = 0;
                            ship = m_model.PropWash.Ships[shipIndex];
                            track = ship.Tracks[trackIndex];
                        }
                        else
                        {
                            shipIndex = m_model.PropWash.Ships.Count - 1;
                            trackIndex = 0;
                            pointIndex = 0;
                            ship = m_model.PropWash.Ships[shipIndex];
                            track = ship.Tracks[trackIndex];
                        }
                    }
                    else
                    {
                        // The track index wraps. With 3 tracks, index 2 plus 1 becomes 0, and 0
                        // minus 1 becomes 2.
                        trackIndex = so.Indices[1] + dirJ;
                        if (trackIndex >= ship.Tracks.Count) trackIndex = 0;
                        if (trackIndex < 0) trackIndex = ship.Tracks.Count - 1;
                        track = ship.Tracks[trackIndex];
                        // When no point index is stored, dirI itself is used as the point index.
                        pointIndex = so.Indices.Length > 2 ? so.Indices[2] + dirI : dirI;
                        // dirI -999 jumps to the first point and 999 to the last. Other
                        // out-of-range steps wrap, e.g. with 10 points, index 9 plus 1 becomes 0.
                        if (pointIndex >= track.track.Count || dirI == -999) pointIndex = 0;
                        if (pointIndex < 0 || dirI == 999) pointIndex = track.track.Count - 1;
                    }
                    // On an empty track the wrap can leave pointIndex at -1. In that case the
                    // selection is left unchanged.
                    if (pointIndex >= 0)
                    {
                        so.Objects[0] = ship;
                        so.Indices[0] = shipIndex;
                        so.Indices[1] = trackIndex;
                        if (so.Indices.Length > 2) so.Indices[2] = pointIndex;
                        so.Objects[1] = track;
                        // track is null when a ±999 jump is already at the first or last ship, so
                        // the point slot is cleared too.
                        if (so.Objects.Length > 2) so.Objects[2] = track == null ? null : track.track[pointIndex];
                        glControl1.Invalidate();

                        GetCellInfo(true);
                    }
                }
            }
        }

        public void HandleContextMenu(Point3D pt, System.Drawing.Point pos)
        {
            // The menu is rebuilt on every call: the selected layer decides its entries, then the
            // label items and "Add Comment Here..." follow for the point where it opened.
            m_menu.Items.Clear();
            var layer = layerControl1.SelectedLayer;
            if (layer is BoundaryLayer)
            {
                var bLayer = layer as BoundaryLayer;
                // Boundary entries appear only for a visible layer that is selectable or editable.
                if (bLayer.IsVisible && (bLayer.IsSelectable || bLayer.IsEditable))
                {
                    BoundaryContextMenu(bLayer, pt);
                }
            }
            else if (layer is ConnectionLayer)
            {
                ConnectionContextMenu(layer as ConnectionLayer, pt);
            }
            else if (layer is MaskLayer)
            {
                MaskContextMenu(layer as MaskLayer, pt);
            }
            else if (layer is GridLayer)
            {
                GridContextMenu(layer as GridLayer, pt);
            }
            else if (layer is EVRALIX.Common.ViewLayers.LabelLayer)
            {
                var labelLayer = (EVRALIX.Common.ViewLayers.LabelLayer)layer;
                if (labelLayer.IsVisible && labelLayer.IsSelectable)
                {
                    m_selection.Clear(false);
                    // The tolerance and the click point are both put in viewer terms, so the hit
                    // test matches what is drawn.
                    var tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
                    var wrl_pt = m_viewer.TransformPoint(pt, _toViewer);
                    var o = labelLayer.GetObjectAt(wrl_pt, tol);
                    if (o is EVRALIX.Common.ViewLayers.TextLabel)
                        m_selection.Add(o);
                }
                // Runs whether or not a label was hit, after the selection was cleared.
                LabelContextMenu(layer as EVRALIX.Common.ViewLayers.LabelLayer, pt);
            }
            else if (layer is EE_BedCoreViewLayer)
            {
                BedCoreContextMenu(layer as EE_BedCoreViewLayer, pt);
            }
            else if (layer is EVRALIX.Common.ViewLayers.ScatterLayer)
            {
                ScatterLayerContextMenu(layer as EVRALIX.Common.ViewLayers.ScatterLayer, pt);
            }
            else if (layer is EE_Surface)
            {
                var surfLayer = (EE_Surface)layer;
                EE_SurfaceContextMenu(surfLayer, pt);
            }
            else if (layer is EE_Vector2D)
            {
                var velLayer = (EE_Vector2D)layer;
                EE_Velocity2DContextMenu(velLayer, pt);
            }
            else if (layer is StationLayer)
            {
                var stnLayer = (StationLayer)layer;
                // The station parameter ID picks the weighting series: 555 WindModule, 519
                // AtmModule, 1214 IceModule. Any other ID adds nothing here, so the general
                // entries are used instead.
                if ((int)stnLayer.Parameter.ID == 555)
                    m_WeightingSeries = WeightingStationContextMenu(m_model.WindModule.WSER, pt);
                else if ((int)stnLayer.Parameter.ID == 519)
                    m_WeightingSeries = WeightingStationContextMenu(m_model.AtmModule.ASER, pt);
                else if ((int)stnLayer.Parameter.ID == 1214)
                    m_WeightingSeries = WeightingStationContextMenu(m_model.IceModule.ISER, pt);
            }
            else if (layer is CalibrationLayer)
            {
                // Each station, including each member of a group, gets its own calibration entry.
                // Example: a group of two gives "1. A, param" and "2. B" when B has no parameter
                // name.
                if (SelectObjectAtPoint(pt, pos, 0, null))
                {
                    foreach (var o in m_selection)
                    {
                        if (o is EVRALIX.EFDC.StationGroup)
                        {
                            var xx = 0;
                            foreach (EVRALIX.EFDC.Station stn in ((EVRALIX.EFDC.StationGroup)o).Stations)
                            {
                                var param = stn.GetParamName(true);
                                var name = string.Format("{0}. {1}", xx + 1, stn.Name);
                                if (!string.IsNullOrEmpty(param)) name += string.Format(", {0}", param);
                                AddContextMenuItem(name, EditOptions.Calibration, stn, pt);
                                xx++;
                            }
                        }
                        else if (o is EVRALIX.EFDC.Station)
                        {
                            var stn = (EVRALIX.EFDC.Station)o;
                            AddContextMenuItem(stn.ToString(), EditOptions.Calibration, stn, pt);
                        }
                    }
                }
            }
            else if (layer is ShipTrackLayer)
            {
                ShipTrackContextMenu(layer as ShipTrackLayer, pt);
            }
            else if (layer is PropWashMeshLayer)
            {
                // Returns without showing any menu unless the first selected item is a
                // SelectedObject.
                if (!m_selection.IsSelectionObject(0)) { return; }
                var selObj = (SelectedObject)m_selection.Objects[0];

                AddContextMenuItem("Ship Properties", EditOptions.ViewShipTrack, selObj, pt);
                AddContextMenuItem("Set Focusing Object", EditOptions.SetFocusingObject, selObj, pt);
            }
            else if (layer is LPTLayer)
            {
                if (m_selection.Objects.Count > 0)
                    AddContextMenuItem("Export Selected Drifter", EditOptions.ExportSelectedDrifter, m_selection.Objects[0], pt);
            }
            else if (layer is EVRALIX.Common.ViewLayers.PhotoLayer)
            {
                PhotoContextMenu(layer as EVRALIX.Common.ViewLayers.PhotoLayer, pt);
            }
            else
            {
                GeneralContextMenu(null, pt);
            }

            //general entries
            if (m_menu.Items.Count == 0)
            {
                // Runs only when the layer branch added nothing. The final else branch has already
                // called this with a null layer.
                GeneralContextMenu(layer, pt);
            }
            AddLabelContextMenuItems(pos);
            AddCommentContextMenuItem(pos);

            //unset focusingObject
            if (m_focusingObject != null)    //Manually Changed the Focusing Object
                AddContextMenuItem("Unset Focusing Object", EditOptions.UnsetFocusingObject, null, null);

            //General entries two
            if (m_UndoRedo != null)
            {
                AddUndoContextMenu();
                AddRedoContextMenu();
            }
            // An empty menu is never shown.
            if (m_menu.Items.Count > 0) m_menu.Show(glControl1, pos);
        }

        /// <summary>
        /// Adds a "Redo..." submenu with one item per pending redo action. Each item's Tag is its
        /// 1-based position, e.g. the third action gets Tag 3, for RedoMenuItemClick to read.
        /// </summary>
        private void AddRedoContextMenu()
        {
            // No submenu is added when there is nothing to redo.
            if (m_UndoRedo.RedoActions.Count == 0) return;

            var mi = new ToolStripMenuItem("Redo...");
            mi.Tag = (int)EditOptions.RedoActions;
            m_menu.Items.Add(mi);
            for (int i = 0; i < m_UndoRedo.RedoActions.Count; i++)
            {
                var act = m_UndoRedo.RedoActions.ElementAt(i);

                var mi2 = new ToolStripMenuItem(((EditOptions)act.Type).GetDescription() + " " + act.Name, null, RedoMenuItemClick);
                mi2.Tag = i + 1;
                mi.DropDownItems.Add(mi2);
            }
        }

        #endregion Private Methods
    }
}
