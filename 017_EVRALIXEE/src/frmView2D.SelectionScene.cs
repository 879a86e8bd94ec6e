/*
 * Handles picking and selection in the 2D plan view, edits to the values of selected cells, and
 * the retained-scene pipeline that draws the view. SelectObjectAtPoint walks m_layers in order and
 * hit-tests each layer type, writing hits into the shared m_selection. EditCellProperties,
 * GetCellInfo and the value modifiers then read that same m_selection. The modifiers work on the
 * first visible, editable EE_Surface and push their changes through OnDataSaving before redrawing.
 * On the scene side, BuildScene creates a MapScene and RebuildSceneLayers fills it in a fixed
 * order, SyncScene brings its state up to date before a render pass, and ReDraw redraws every
 * layer and invalidates glControl1.
 */
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Interfaces;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using EVRALIX.Visualization.Hosting.WinForms;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Scene3D;
using EVRALIX.Visualization.Rendering;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Model = EVRALIX.EFDC.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {

        // Add PropWash ship tracks to the plan view and refresh after editing in the ship editor.
        private void ImportShipTracks()
        {
            // The import dialog receives the current model and a null second argument, and is
            // centred on this form before it opens modally.
            frmImportPropWashTracks importTracks = new frmImportPropWashTracks(m_model, null);
            EVRALIX.Common.Utilities.SetControlCenter(this, importTracks);
            DialogResult result = importTracks.ShowDialog();

            // UpdateShips runs whatever the dialog returned, so ship changes made while the dialog
            // was open are applied even when it is cancelled.
            if (m_model.PropWash != null)
            {
                m_model.PropWash.UpdateShips(m_model.PropWash.Ships);
            }

            // A ship track layer is added only when the dialog returns OK and also reports that
            // tracks were actually imported.
            if (result == DialogResult.OK && importTracks.TracksImported)
            {
                AddShipTrackLayer();
            }
        }

        /// <summary>
        /// This view/window always represents just one set of data at a time for now ...
        /// When a model closes, we'd like to close the view also so that events don't try and resolve on a null object.
        /// </summary>
        /// <param name="model"></param>
        public void CloseModel(Model model)
        {
            // Starts true and becomes false as soon as an EFDC_Layer of another model is found;
            // layers that are not EFDC_Layer have no effect on it.
            bool modelLayer = true;

            //Loop through the layers and remove everything associated with the model.
            for(int i = (m_layers.Count-1); i >= 0; i--)
            {
                // The loop runs from the end so that RemoveAt(i) only shifts entries that have
                // already been visited.
                if(m_layers[i] is EFDC_Layer)
                {
                    if (((EFDC_Layer)(m_layers[i])).Model == model)
                    {
                        m_layers.RemoveAt(i);
                    }
                    else
                    {
                        modelLayer = false;
                    }
                }
            }

            //If no layers of another model are left, then we should close the window.
            if(modelLayer == true)
            {
                // The window closes when every EFDC_Layer belonged to the closing model, and also
                // when there were no EFDC_Layer entries at all.
                this.Close();
            }
        }

        /// <summary>
        /// Unselects the grid cells of the current selection, clears the grid selection
        /// and then clears the selection itself.
        /// </summary>
        public void ClearSelection()
        {
            // The cell flags are reset before the selection is emptied, because once it is cleared
            // AsGridCells can no longer list them.
            foreach (Cell cell in m_selection.AsGridCells())
            {
                cell.IsSelected = false;
            }

            //clear the selection from the grid
            if (m_model != null && m_model.Grid != null)
                m_model.Grid.ClearSelection();

            // Emptied last, after both the per-cell flags and the grid-wide selection have been
            // reset.
            m_selection.Clear(true);
        }

        /// <summary>
        /// Inverts the current grid cell selection of the model.
        /// </summary>
        public void InvertSelection()
        {
            // Invert works against the selection's Model, so the current model is assigned first.
            m_selection.Model = m_model;
            m_selection.Invert();
        }

        #region Selection
        /// <summary>
        /// Builds the selection result of point based on the layer.  For graphical objects, this is typically
        /// a shape object. For some data layers, it return either a datum or a set of polygon intersections.
        /// </summary>
        /// <param name="pt">Geometry point.</param>
        /// <param name="location">System point (screen coordinates).</param>
        /// <param name="method">0 equals create new selection; 1 equals add to selection; -1 equals subtract from selection; 2 equals select the range from the last cell.</param>
        /// <returns>A value indicating if a selection was made.</returns>
        public bool SelectObjectAtPoint(EVRALIX.Common.Geometry.Point3D pt, System.Drawing.Point location, int method, object last = null)
        {
            // Used only by the ScatterLayer branch, which builds its transforms directly rather
            // than through Cartography.GetCoordTrans.
            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory ctFactory = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();

            // Holds the last hit-test result. It is declared outside the loop so the check after
            // the loop can tell whether a grid cell was hit.
            Object obj = null;

            // Compute hit distance in current view coordinates.
            float distance = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

            //loop through the layers and their objects
            foreach (Object layer in m_layers)
            {
                // Layers are tested in m_layers order. The first layer that reports a hit ends the
                // search through a return or break, so earlier layers take priority over later
                // ones.
                if (layer is OverlayLayer)
                {
                    OverlayLayer oLayer = layer as OverlayLayer;
                    //we only need to select if it's visible and can be selected or edited
                    if (oLayer.IsVisible && (oLayer.IsSelectable || oLayer.IsEditable))
                    {
                        //get the transform to use
                        ICoordinateTransformation ct = Cartography.GetCoordTrans(m_viewer.CoordSys, oLayer.CoordSys);
                        //Get the tolerance to use
                        float tol = (float)m_viewer.Distance(m_sel_tol, ct);

                        // The tolerance was converted using the viewer-to-layer transform, but the
                        // pick point is in model coordinates, so a second transform from
                        // _modelCoordSys to the layer's system is applied to it.
                        ct = Cartography.GetCoordTrans(_modelCoordSys, oLayer.CoordSys);
                        double x1 = pt.X, y1 = pt.Y;
                        (x1, y1) = Cartography.Transform(ct, x1, y1);
                        // Now convert pt ->to-> tolXX
                        obj = oLayer.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x1, y1, pt.Z), tol);
                        // An Object3D hit replaces the whole selection, sets m_selectObject and
                        // makes this layer the active one in layerControl1.
                        if (obj is EVRALIX.Common.OpenGL.Object3D)
                        {
                            m_selection.Clear(false);
                            m_selection.Add(obj);

                            m_selectObject = true;

                            layerControl1.SelectedLayer = oLayer;
                            glControl1.Invalidate();

                            return true;
                        }
                        else if (obj is EVRALIX.Common.Geometry.Polyline3D)
                        {
                            ((EVRALIX.Common.Geometry.Polyline3D)obj).IsSelected = !((EVRALIX.Common.Geometry.Polyline3D)obj).IsSelected;
                            // IsSelected was flipped just above, so clicking the same polyline
                            // twice toggles it. The selection is replaced and the polyline's
                            // properties are shown in objEditCell.
                            m_selection.Clear(false);
                            m_selection.Add(obj);
                            objEditCell.Visible = true;
                            ((EVRALIX.Common.Geometry.Polyline3D)obj).Properties(objEditCell, obj);
                            glControl1.Invalidate();

                            return true;
                        }
                    }
                }
                else if (layer is ScatterLayer)
                {
                    // Unlike the overlay branch, the transform comes from ctFactory and is null
                    // when the layer has no CoordSys. The tolerance is also computed before the
                    // visibility check.
                    ScatterLayer scat = (ScatterLayer)layer;

                    //get the transform to use
                    ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ct = scat.CoordSys != null ? ctFactory.CreateFromCoordinateSystems(m_viewer.CoordSys, scat.CoordSys) : null;
                    //Get the tolerance to use
                    float tol = (float)m_viewer.Distance(m_sel_tol, ct);

                    if (scat.IsVisible && scat.IsSelectable)
                    {
                        double xPick = pt.X, yPick = pt.Y;
                        ct = Cartography.GetCoordTrans(_modelCoordSys, scat.CoordSys);
                        (xPick, yPick) = Cartography.Transform(ct, xPick, yPick);
                        // Now convert pt ->to-> tolXX
                        obj = scat.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(xPick, yPick, pt.Z), tol);
                        // A list result means several points fell within tolerance; all of them
                        // replace the current selection.
                        if (obj is List<Object>)
                        {
                            m_selection.Clear(false);
                            m_selection.AddRange((List<Object>)obj);

                            return true;
                        }
                        else if (obj is EVRALIX.Common.Geometry.Point3D || obj is BedCore)
                        {
                            m_selection.Clear(false);
                            if (obj is BedCore)
                            {
                                // A BedCore hit stores the reverse transform, from the layer back
                                // to the viewer, in its Trans property before it is added.
                                ct = scat.CoordSys != null ? ctFactory.CreateFromCoordinateSystems(scat.CoordSys, m_viewer.CoordSys) : null;
                                (obj as BedCore).Trans = ct;
                                m_selection.Add(obj);
                            }
                            else
                            {
                                m_selection.Add(obj);
                            }
                            return true;
                        }
                    }

                }
                else if (layer is LPTLayer)
                {
                    // LPT layers are picked only when selectable; unlike overlays, IsEditable
                    // alone is not enough.
                    LPTLayer lpt = (LPTLayer)layer;
                    //we only need to select if it's visible and can be selected or edited
                    if (lpt.IsVisible && (lpt.IsSelectable))
                    {
                        //get the transform to use
                        ICoordinateTransformation ct = Cartography.GetCoordTrans(m_viewer.CoordSys, lpt.CoordSys);
                        //Get the tolerance to use
                        float tol = (float)m_viewer.Distance(m_sel_tol, ct);

                        ct = Cartography.GetCoordTrans(_modelCoordSys, lpt.CoordSys);
                        double x1 = pt.X, y1 = pt.Y;
                        (x1, y1) = Cartography.Transform(ct, x1, y1);
                        // Now convert pt ->to-> tolXX
                        obj = lpt.GetObjectAt(new EVRALIX.Common.Geometry.Point3D(x1, y1, pt.Z), tol);
                        if (obj is EVRALIX.Common.OpenGL.Object3D || obj is DrifterPosition)
                        {
                            m_selection.Clear(false);
                            m_selection.Add(obj);
                            layerControl1.SelectedLayer = layer;

                            // Only drifter positions are opened for editing in objEditCell.
                            // Object3D hits are selected without showing properties.
                            if (obj is DrifterPosition)
                            {
                                //edit the drifter
                                objEditCell.Visible = true;
                                ((DrifterPosition)obj).Properties(objEditCell, obj);
                            }

                            glControl1.Invalidate();

                            return true;
                        }
                        else if (obj is EVRALIX.Common.Geometry.Polyline3D)
                        {
                            ((EVRALIX.Common.Geometry.Polyline3D)obj).IsSelected = !((EVRALIX.Common.Geometry.Polyline3D)obj).IsSelected;
                            m_selection.Clear(false);
                            m_selection.Add(obj);
                            objEditCell.Visible = true;
                            ((EVRALIX.Common.Geometry.Polyline3D)obj).Properties(objEditCell, obj);
                            glControl1.Invalidate();

                            return true;

                        }
                    }
                }
                else if (layer is EE_Surface)
                {
                    // Surfaces are hit-tested with the untransformed pick point and the view-wide
                    // distance. Hidden or unselectable surfaces are skipped.
                    EE_Surface surface = (EE_Surface)layer;
                    if (!surface.IsVisible || !surface.IsSelectable) continue;

                    obj = surface.GetObjectAt(pt, distance);
                    if (obj is Cell)
                    {
                        Cell cellObj = (Cell)obj;
                        // The method argument selects the mode: 0 replaces, 1 adds, -1 removes, 2
                        // adds a range. For example, method 2 with last being a Cell calls
                        // AddCells(last, hit); without such a cell it behaves like method 1. Any
                        // other value changes nothing, but the view is still invalidated.
                        switch (method)
                        {
                            case 0:
                                m_selection.Clear(false);
                                m_selection.Add(cellObj);
                                // Grid.ClearSelection resets flags across the whole grid, so cells
                                // flagged outside m_selection do not stay highlighted.
                                cellObj.Grid.ClearSelection();
                                cellObj.IsSelected = true;
                                break;
                            case 1:
                                m_selection.Add(cellObj);
                                cellObj.IsSelected = true;
                                break;
                            case -1:
                                m_selection.Remove(cellObj);
                                cellObj.IsSelected = false;
                                break;
                            case 2:
                                if (last is Cell)
                                {
                                    m_selection.AddCells((Cell)last, cellObj);
                                }
                                else
                                {
                                    m_selection.Add(cellObj);
                                    cellObj.IsSelected = true;
                                }
                                break;
                        }
                        glControl1.Invalidate();
                        // Breaks out of the layer loop rather than returning; the Cell check after
                        // the loop then returns true.
                        break;
                    }
                    // On a miss, obj keeps the surface's result until the next layer overwrites
                    // it.
                    continue;
                }
                else if (layer is ShipTrackLayer)
                {
                    ShipTrackLayer stl = (ShipTrackLayer)layer;
                    if (stl.IsVisible && stl.IsSelectable)
                    {
                        if (stl.IsEditable)
                        {
                            //Check the distance circle.
                            if (m_selection.Count == 0)
                            {
                                // In edit mode with an empty selection, the first click selects
                                // the track object under the cursor.
                                obj = stl.GetObjectAt(pt, distance);
                                if (obj != null)
                                {
                                    m_selection.Clear(false);
                                    m_selection.Add(obj);
                                }

                            }
                            // When the first selected object is a SelectedObject whose third entry
                            // is a ShipTrackPoint, a click within distance of that point stores it
                            // in m_movingObject so it can be moved, and the selection is not
                            // replaced.
                            if (m_selection.Count > 0 && m_selection[0] is SelectedObject)
                            {
                                SelectedObject selObj = (SelectedObject)m_selection[0];
                                if (selObj.Level > 2 && selObj.Objects[2] is ShipTrackPoint)
                                {
                                    ShipTrackPoint pnt = (ShipTrackPoint)selObj.Objects[2];
                                    if (pt.IsCloseTo(pnt.x, pnt.y, distance))
                                    {
                                        m_movingObject = selObj;
                                        return true;
                                    }
                                }
                            }

                        }

                        //else just select the object.
                        obj = stl.GetObjectAt(pt, distance);
                        // Otherwise any hit replaces the selection, and a selected ship has
                        // ShowAllTracks switched off.
                        if (obj != null)
                        {
                            m_selection.Clear(false);
                            m_selection.Add(obj);

                            if (m_selection.Count > 0)
                            {
                                SelectedObject selObj = (SelectedObject)m_selection[0];
                                if (selObj.Objects[0] is ShipInfo)
                                {
                                    ((ShipInfo)(selObj.Objects[0])).ShipInfoData.ShowAllTracks = false;
                                }
                            }


                            return true;
                        }
                    }
                    continue;
                }
                else if (layer is PropWashMeshLayer)
                {
                    // Prop wash mesh and calibration layers update m_selection themselves through
                    // the ref parameter; a true result ends the search.
                    if (((PropWashMeshLayer)layer).SelectObjectAt(ref m_selection, pt, distance, true)) return true;
                    continue;
                }
                else if (layer is CalibrationLayer)
                {
                    if (((CalibrationLayer)layer).SelectObjectAt(ref m_selection, pt, distance, true)) return true;
                    continue;
                }

                else if (layer is EFDC_Layer)
                {
                    // EFDC layers pick through GetGridCellAtPoint and apply the same four-mode
                    // cell logic as the surface branch.
                    EFDC_Layer efdc_layer = (EFDC_Layer)layer;
                    if (efdc_layer.IsVisible && efdc_layer.IsSelectable)
                    {
                        obj = efdc_layer.GetGridCellAtPoint(pt, distance);
                        if (obj is Cell)
                        {
                            Cell cellObj = (Cell)obj;
                            switch (method)
                            {
                                case 0:
                                    m_selection.Clear(false);
                                    m_selection.Add(cellObj);
                                    cellObj.Grid.ClearSelection();
                                    cellObj.IsSelected = true;
                                    break;
                                case 1:
                                    m_selection.Add(cellObj);
                                    cellObj.IsSelected = true;
                                    break;
                                case -1:
                                    m_selection.Remove(cellObj);
                                    cellObj.IsSelected = false;
                                    break;
                                case 2:
                                    if (last is Cell)
                                    {
                                        m_selection.AddCells((Cell)last, cellObj);
                                    }
                                    else
                                    {
                                        m_selection.Add(cellObj);
                                        cellObj.IsSelected = true;
                                    }
                                    break;
                            }
                            glControl1.Invalidate();
                            // Reports the hit on the status strip before leaving the loop.
                            tsslStatus.Text = "Found cell.";
                            break;
                        }
                        else if (obj is DrifterPosition)
                        {
                            // Drifter positions support only replace, add and remove. Method 2 and
                            // any other value leave the selection unchanged, yet true is still
                            // returned.
                            switch (method)
                            {
                                case 0:
                                    {
                                        m_selection.Clear(false);
                                        m_selection.Add((DrifterPosition)obj);
                                    }
                                    break;
                                case 1:
                                    {
                                        m_selection.Add((DrifterPosition)obj);
                                    }
                                    break;
                                case -1:
                                    {
                                        m_selection.Remove((DrifterPosition)obj);
                                    }
                                    break;
                                default:  
                                    break;
                            }

                            glControl1.Invalidate();

                            return true;
                        }
                    }
                }
                // This is a separate if rather than part of the chain, so it runs after any branch
                // that did not return or break. A TextLabel hit returns true without changing the
                // selection.
                if (layer is LabelLayer)
                {
                    LabelLayer lbls = (LabelLayer)layer;
                    if (lbls.IsVisible && lbls.IsSelectable)
                    {
                        obj = lbls.GetObjectAt(pt, distance);
                        if (obj is TextLabel)
                        {
                            return true;
                        }
                    }
                }
            }
            // Reached with a Cell only after a break in the surface or EFDC branch. Every other
            // way of leaving the loop returns false, including when there are no layers.
            if (obj is Cell) return true;
            return false;
        }


        /// <summary>
        /// Adds to the current selection, without clearing it, every grid cell that contains at
        /// least one point from the xyz file.
        /// </summary>
        public void SelectByXyzFile(string fileName)
        {
            // Select cells that contain any of the xyz points.
            if (m_model == null || !File.Exists(fileName)) return;

            // LC is the cell count; the loop visits indices 0 to LC-1 of Grid.Cells.
            int LC = m_model.Grid.LC;

            // A temporary scatter layer is used only to parse the file into Point3D objects.
            ScatterLayer pnts = new ScatterLayer(m_viewer, 0, false);
            pnts.LoadFromFile(fileName, null);

            ConcurrentBag<EFDC.Cell> cells = new ConcurrentBag<Cell>();
            // Cells are tested in parallel. Each cell stops at its first containing point, and the
            // ConcurrentBag collects results from all threads in no fixed order.
            Parallel.For(0, LC, (L) =>
            {
                Cell cell = m_model.Grid.Cells[L];
                foreach (Point3D pt in pnts.Objects)
                {
                    if (cell.Contains(pt.X, pt.Y, false))
                    {
                        cells.Add(cell);
                        break;
                    }
                }
            });

            // The OnChanged handler is detached during the bulk add so Selection_Changed is not
            // raised once per cell. It is reattached afterwards and is not called here.
            m_selection.OnChanged -= Selection_Changed;
            foreach(Cell cell in cells)
            {
                m_selection.Add(cell);
            }
            m_selection.OnChanged += Selection_Changed;
        }

        /// <summary>
        /// Sends the selected grid cell to the EE_Surface layers Properties function to expose editable data 
        /// in the ObjectProperties control. Only one grid cell can be selected for editing at a time. 
        /// </summary>
        /// <param name="selection"></param>
        public void EditCellProperties(EE_Selection selection)
        {
            // Editing needs exactly one selected object, and it must be a Cell; in any other case
            // the property grid is hidden.
            if (selection.Count != 1)
            {
                objEditCell.Visible = false; return;
            }

            if (!(selection.Objects[0] is Cell))
            {
                objEditCell.Visible = false;
                return;
            }

            Cell cell = (Cell)selection.Objects[0];
            // The first visible, editable EE_Surface fills objEditCell and ends the loop. Each
            // visible, editable EFDC_Layer reached before that point also calls Properties,
            // because that branch does not break.
            foreach (Object layer in m_layers)
            {
                if (layer is EE_Surface)
                {
                    EE_Surface surf = (EE_Surface)layer;
                    if (surf.IsVisible && surf.IsEditable)
                    {
                        objEditCell.Visible = true;
                        surf.Properties(objEditCell, cell);
                        glControl1.Invalidate();
                        break;
                    }
                }
                else if (layer is EFDC_Layer)
                {
                    EFDC_Layer efdc_layer = (EFDC_Layer)layer;
                    if (efdc_layer.IsVisible && efdc_layer.IsEditable)
                    {
                        objEditCell.Visible = true;
                        efdc_layer.Properties(objEditCell, cell);
                        glControl1.Invalidate();
                    }
                }
            }

            // yes, a bit silly, but without it the text property will not update until the user clicks on it.
            objEditCell.Focus();
        }
        /// <summary>
        /// The label is hidden first, so it stays hidden when show is false, the selection does not
        /// hold exactly one object, or the builder returns null.
        /// </summary>
        public void GetCellInfo(bool show)
        {
            lblCellInfo.Visible = false;
            if (!show || m_selection.Count != 1) return;
            // Time data is passed as a lambda: time, index, value and a label. The label uses the
            // TimeArray text when it is non-empty and otherwise falls back to the manager's
            // TimeString. A second callback opens the boundary condition view for a cell.
            string text = CellInfoTextBuilder.GetCellInfo(
                m_selection.Objects[0],
                m_model,
                m_layers,
                layerControl1.SelectedLayer,
                _toUtm,
                () => (timeControl1.GetTime(m_model.JsonInputData.RunControl.Timing.BaseDate),
                            timeControl1.Index,
                            timeControl1.Value,
                            !string.IsNullOrEmpty(timeControl1.TimeArray.ToString()) ? $"Time: {timeControl1.TimeArray}" : m_manager?.TimeString("Time: ", "")),
                cell => BoundaryEdits.ViewBcCell(m_manager.ActiveModel as Model, cell));

            if (text != null)
            {
                lblCellInfo.Text = text;
                lblCellInfo.Visible = true;
            }

        }
        #endregion Selection

        #region Selected Cell array modifiers
        /// <summary>
        /// Sets the value of every selected cell to NaN on the first visible, editable EE_Surface
        /// and saves the change.
        /// </summary>
        public void DeleteSelectedValues()
        {
            foreach (Object obj in m_layers)
            {

                if (obj is EE_Surface)
                {
                    EE_Surface surf = (EE_Surface)obj;
                    if (surf.IsVisible && surf.IsEditable)
                    {
                        Model mod = surf.Model;
                        int[] indexArray;

                        // The index array spans all LC cells and stays zero except at the selected
                        // cells' indices.
                        indexArray = new int[mod.Grid.LC];
                        Array.Clear(indexArray, 0, mod.Grid.LC);
                        foreach (Cell cell in m_selection.Objects)
                        {
                            // Cell IDs are 1-based. For example, cells with ID 3 and 7 give L = 2
                            // and 6, so surf[2] and surf[6] become NaN and indexArray[2] = 2,
                            // indexArray[6] = 6.
                            int L = (cell.ID - 1);
                            surf[L] = float.NaN;
                            indexArray[L] = L;
                        }

                        // allow only one surface editable at a time
                        ((EFDC_Layer)surf).OnDataSaving(surf,
                            new EFDCDataEventArgs(mod,
                            ((EFDC_Layer)surf).Parameter,
                            surf.Data,
                            surf.TimeIdx,
                            indexArray, ((EFDC_Layer)surf).ClassOption,
                            ((EFDC_Layer)surf).LayerOption));
                        // The data is saved through OnDataSaving before the surface is redrawn, so
                        // the redraw shows the stored values.
                        surf.ReDraw();
                        glControl1.Invalidate();
                        tsslStatus.Text = "Selected values have been deleted.";
                        // Only the first matching surface is changed.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Lets frmFillBlanks interpolate missing values for the selection on the first visible,
        /// editable surface, then saves the whole data array and reports the counts.
        /// </summary>
        public void FillMissingValues()
        {
            foreach (Object obj in m_layers)
            {

                if (obj is EE_Surface)
                {
                    EE_Surface surf = (EE_Surface)obj;
                    if (surf.IsVisible && surf.IsEditable)
                    {
                        // The dialog receives the current selection and the surface, and performs
                        // the interpolation itself.
                        frmFillBlanks fillBlanks = new frmFillBlanks(this, m_selection, surf);

                        SetControlCenter(fillBlanks);
                        if (fillBlanks.ShowDialog(this) == DialogResult.OK)
                        {
                            // allow only one surface editable at a time
                            ((EFDC_Layer)surf).OnDataSaving(surf, new EFDCDataEventArgs(
                                surf.Model, ((EFDC_Layer)surf).Parameter, surf.Data,
                                surf.TimeIdx, null,
                                ((EFDC_Layer)surf).ClassOption, ((EFDC_Layer)surf).LayerOption));
                            // The save event above passes null in place of the index array used by
                            // DeleteSelectedValues.
                            surf.ReDraw();
                            glControl1.Invalidate();
                            tsslStatus.Text = "Missing Selected values have been interpolated.";

                            DialogService.Show(String.Format("{0} missing values have been interpolated\n from {1} data points." +
                                "\nIf the interpolated results are not good, more selected data points\n or the 'All Grid" +
                                " Cells' option are suggested.", fillBlanks.MissingPoints, fillBlanks.DataPoints),
                                "Interpolation", MessageBoxButtons.OK, MessageBoxIcon.None);
                        }
                        // The loop stops after the first editable surface whether the dialog was
                        // accepted or cancelled.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Opens frmSlopeIJ for the selection on the first visible, editable surface. On OK it
        /// saves the data, updates the surface and reports how many cells changed.
        /// </summary>
        public void SetIJSlopes()
        {
            foreach (Object obj in m_layers)
            {

                if (obj is EE_Surface)
                {
                    EE_Surface surf = (EE_Surface)obj;
                    if (surf.IsVisible && surf.IsEditable)
                    {
                        frmSlopeIJ ijSlopes = new frmSlopeIJ(this, m_selection, surf);

                        SetControlCenter(ijSlopes);
                        if (ijSlopes.ShowDialog(this) == DialogResult.OK)
                        {
                            // allow only one surface editable at a time
                            ((EFDC_Layer)surf).OnDataSaving(surf, new EFDCDataEventArgs(
                                surf.Model, ((EFDC_Layer)surf).Parameter, surf.Data,
                                surf.TimeIdx, null, ((EFDC_Layer)surf).ClassOption,
                                ((EFDC_Layer)surf).LayerOption));
                            // Unlike the other modifiers, Update2DH is called with the new data
                            // before ReDraw.
                            surf.Update2DH(surf.Data);
                            surf.ReDraw();
                            glControl1.Invalidate();
                            tsslStatus.Text = "Selected values have been interpolated.";

                            DialogService.Show(String.Format("Values of {0} grid cells have been updated.",
                                ijSlopes.Results), "Modify Data", MessageBoxButtons.OK, MessageBoxIcon.None);
                        }
                        break;
                    }
                }
            }
        }
        #endregion Selected Cell array modifiers


        #region Retained-scene pipeline

        /// <summary>
        /// Constructs the map scene for the given camera and fills its layer stack.
        /// </summary>
        private MapScene BuildScene(Camera2D camera)
        {
            // The scene takes its camera from the caller, a null second argument, and the overlays
            // and selection held by m_controller.
            MapScene scene = new MapScene(
                camera,
                null,
                m_controller.Overlays,
                m_controller.Selection);

            // Fills the new scene's layer collection with the same fixed stack used whenever the
            // layers are rebuilt.
            RebuildSceneLayers(scene.Layers);
            return scene;
        }

        /// <summary>
        /// Rebuilds the scene layer stack: background, layer stack, rose leaders,
        /// polygon preview, cursor, zoom band, selection highlight and stations.
        /// </summary>
        private void RebuildSceneLayers(LayerCollection layers)
        {
            // Removing from the end empties the collection without shifting the remaining entries.
            while (layers.Count > 0)
                layers.Remove(layers[layers.Count - 1]);

            // the background paints first, then the layer stack.
            m_backgroundLayer.Draw = DrawBackground;
            m_layerStackLayer.Draw = RenderLayerStack;

            // The zoom band is added to its overlay list only once, and its layer is created the
            // first time and reused afterwards.
            if (m_rubberBandOverlays.Count == 0)
            {
                m_rubberBandOverlays.Add(m_rubberBand);
            }

            if (m_rubberBandLayer == null)
            {
                m_rubberBandLayer = new ScreenOverlayLayer(m_rubberBandOverlays)
                {
                    Name = "View2D zoom band"
                };
            }

            // The order of these calls sets the stack order: background, layer stack, rose
            // leaders, polygon preview, cursor, zoom band, selection highlight, stations.
            layers.Add(m_backgroundLayer);
            layers.Add(m_layerStackLayer);
            layers.Add(m_roseLeaderLayer);
            layers.Add(m_polyPreviewShapes);
            layers.Add(m_cursorLayer);
            layers.Add(m_rubberBandLayer);
            layers.Add(SelectionHighlight.FlatShapes);
            layers.Add(m_stationShapes);
        }


        /// <summary>
        /// Resets the draw layers and brings the scene state up to date ahead of a render pass.
        /// </summary>
        private void SyncScene()
        {
            // The draw layers are reset first, and each following step refreshes one part of the
            // scene state.
            ResetDrawLayers();
            // push the time control's value into every layer that follows the view time.
            BindLayerTime();
            // Tree projection is synced only when one exists.
            m_treeProjection?.SyncNative();
            // the basemap lives outside m_layers; source it from the
            // dedicated holder.
            m_backgroundLayer.Visible = m_background != null && m_background.IsVisible;
            // Rose leaders, cursor, selection, weighting stations and overlays are each brought up
            // to date in this order.
            SyncRoseLeaders();
            SyncCursor();
            SyncSelection();
            SyncWeightingStations();
            SyncOverlays();
            // The stream clock is polled last, after the rest of the scene state has been synced.
            PollStreamClock();
        }

        /// <summary>
        /// Pushes the TimeControl's current value into every layer that opts
        /// in to following the view time via FollowsViewTime.
        /// </summary>
        private void BindLayerTime()
        {
            // The time is read once, so every layer that follows the view time gets the same
            // value.
            DateTime t = timeControl1.Value;
            for (int i = 0; i < m_layers.Count; i++)
            {
                // Only entries that are a Layer with FollowsViewTime set are updated; any other
                // entry is skipped.
                if (m_layers[i] is Layer layer && layer.FollowsViewTime)
                {
                    layer.SetTime(t);
                }
            }
        }

        /// <summary>
        /// Redraws the background and every layer, recomputes the view against the
        /// control's client area, updates the scale bar and repaints.
        /// </summary>
        public void ReDraw()
        {
            // Nothing is drawn while the GL context is unavailable.
            if (glControl1.ContextUnavailable) return;

            // The context is made current before any layer does GL work, and interaction is set up
            // before focusing.
            glControl1.MakeCurrent();
            EnsureInteraction();

            FocusOnObject();

            // drive the basemap straight off the holder.
            if (m_background != null) m_background.ViewChanged();

            // Every entry in m_layers is cast to Layer here.
            foreach (Object obj in m_layers)
            {
                ((Layer)obj).ReDraw();
            }

            // The view is recomputed against the current client area after the layers have
            // redrawn, and the scale bar then follows the new view.
            m_viewer.SetView(glControl1.ClientRectangle, false);
            UpdateScaleBar();

            // The stream clock is polled before the repaint is requested.
            PollStreamClock();
            glControl1.Invalidate();

            // The layer control's data is refreshed only while animation is off.
            if (!m_viewSettings.IsAnimate)
            {
                layerControl1.RefreshData();
            }

        }


#endregion Retained-scene pipeline
    }
}
