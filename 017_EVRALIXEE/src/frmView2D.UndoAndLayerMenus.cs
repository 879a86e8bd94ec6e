using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Interfaces;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.ViewLayers;

namespace EVRALIX.EE
{
    /// <summary>
    /// Class for managing 2D graphical views with layer and time control, and performing 
    /// interactive operations such as selection, editing, and context menu handling for
    /// model layers and viewers.
    /// </summary>
    public partial class frmView2D
    {
        /// <summary>
        /// Undo the given edit operation at the specified level.
        /// </summary>
        /// <param name="level"></param>
        private void Undo(int level)
        {
            // Without an undo manager this does nothing, and the view is not redrawn either.
            if (m_UndoRedo is not null)
            {
                m_UndoRedo.Undo(level);
                if (m_UndoRedo.Object is not null)
                {
                    // The selection is replaced rather than extended, so after an undo only the
                    // object the undo manager reports as affected is selected.
                    m_selection.Clear(false);
                    m_selection.Add(m_UndoRedo.Object);
                    // If the restored object is a selection more than two levels deep and its
                    // third object is a ShipTrackPoint, it also becomes the moving object, so a
                    // later drag acts on the restored track point. The Count check protects the
                    // indexer in case Add did not store the object.
                    if (m_selection.Count > 0 && m_selection[0] is EVRALIX.Common.SystemHelpers.SelectedObject && ((EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0]).Level > 2
                        && ((SelectedObject)m_selection[0]).Objects[2] is EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint)
                    {
                        m_movingObject = (SelectedObject)m_selection[0];
                    }
                }
                // The redraw runs even when the undo reports no object, because the model may
                // still have changed.
                glControl1.Invalidate();
            }
        }
        /// <summary>
        /// Redo menu item click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RedoMenuItemClick(object sender, EventArgs e)
        {
            // The submenu item's Tag holds the redo level. A null Tag converts to 0, and a
            // non-numeric string Tag throws FormatException.
            int level = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            Redo(level);
        }
        /// <summary>
        /// Redo the edit operation at the specified level.
        /// </summary>
        /// <param name="level"></param>
        private void Redo(int level)
        {
            if (m_UndoRedo is not null)
            {
                m_UndoRedo.Redo(level);
                if (m_UndoRedo.Object is not null)
                {
                    // As in Undo, the selection becomes just the object affected by the redo, with
                    // no ship track moving-object handling.
                    m_selection.Clear(false);
                    m_selection.Add(m_UndoRedo.Object);
                }
                glControl1.Invalidate();
            }
        }
        /// <summary>
        /// Displays a context menu specific to ShipTrackLayer, allowing users to manage ship track properties
        /// and edit operations based on the selected object and layer editability.
        /// </summary>
        /// <param name="layer">The ShipTrackLayer containing track point data to be managed.</param>
        /// <param name="pt">The Point3D object representing the geographical coordinates for context menu actions.</param>
        public void ShipTrackContextMenu(EVRALIX.EFDC.ViewLayers.ShipTrackLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // The ship menu is only built when the first selection entry is a SelectedObject,
            // because every item below is tied to that object.
            if (!m_selection.IsSelectionObject(0))
            {
                return;
            }

            SelectedObject currentSeletedObject = (SelectedObject)m_selection.Objects[0];

            AddContextMenuItem("Ship Properties", EditOptions.ViewShipTrack, currentSeletedObject, pt);
            AddContextMenuItem("Set Focusing Object", EditOptions.SetFocusingObject, currentSeletedObject, pt);
            if (layer.IsEditable)
            {
                AddContextMenuItem("Insert Single Track Point", EditOptions.InsertSingleTrackPoint, currentSeletedObject, pt);
                AddContextMenuItem("Insert Multiple Track Points", EditOptions.InsertMultipleTrackPoints, currentSeletedObject, pt);

                // The first selection entry is read again here and after the proximity check, so
                // the Level test below sees whichever entry is current at that point.
                currentSeletedObject = (SelectedObject)m_selection[0];

                ShipTrackLayer editLayer = (ShipTrackLayer)currentSeletedObject.Layer;
                ShipInfo shipInfo = (ShipInfo)currentSeletedObject.Objects[0];
                // Converts the selection tolerance from pixels into map distance, so hit testing
                // follows the zoom level.
                var pixel_distance = m_viewer.Distance(m_sel_tol, _fromViewer);
                if (shipInfo != null)
                {
                    // Layer time is counted in days after BaseDate. For example, Time 1.5 gives
                    // BaseDate plus 36 hours, and that is where the ship's position is tested.
                    DateTime dt = layer.BaseDate.AddDays(layer.Time);
                    shipInfo.IsCloseTo(editLayer, pt.X, pt.Y, (float)pixel_distance, null, dt);
                }

                currentSeletedObject = (SelectedObject)m_selection[0];
                // Level greater than 2 means a single track point is selected, not just a ship or
                // track, so only then are point-level delete and break offered.
                if (currentSeletedObject.Level > 2)
                {
                    AddContextMenuItem("Delete Selected Track Point", EditOptions.DeleteTrackPoint, currentSeletedObject, pt);
                    AddContextMenuItem("Break Selected Track Point", EditOptions.BreakTrackPoint, currentSeletedObject, pt);
                }
                AddContextMenuItem("Delete Selected Ship Track", EditOptions.DeleteShipTrack, currentSeletedObject, pt);
                AddContextMenuItem("Delete Selected Ship and Tracks", EditOptions.DeleteShip, currentSeletedObject, pt);
            }
        }
        /// <summary>
        /// Adds context menu items based on the type of layer, including options for get 
        /// coordinates with a specific point.
        /// </summary>
        /// <param name="layer">The type of layer for which to display context menu options.</param>
        /// <param name="pt">The 3D point coordinates for context-sensitive actions.</param>
        public void GeneralContextMenu(object layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // Offered with no target object, because it only needs the clicked point.
            AddContextMenuItem("Get Coordinates", EditOptions.GetCoordinates, null, pt);
        }
        /// <summary>
        /// Displays a context menu for EE_Surface layers with options for analysis, XYZ 
        /// data manipulation, and editing.
        /// </summary>
        /// <param name="layer">The EE_Surface layer for which to display the context menu.</param>
        /// <param name="pt">The Point3D object representing the location for the context menu.</param>
        public void EE_SurfaceContextMenu(EVRALIX.EFDC.EE_Surface layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // Items depend on the layer selected in the layer control, not on the layer that was
            // clicked. If that layer is not an EFDC_Layer, no items are added.
            if (!(layerControl1.SelectedLayer is EFDC_Layer))
                return;
            EFDC_Layer selectedLayer = (EFDC_Layer)layerControl1.SelectedLayer;
            var obj = layer.GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
            if (obj is Cell && selectedLayer is not null)
            {
                Cell selectedCell = (Cell)obj;
                // Velocity layers add rose plot and downstream projection. Time-series
                // contours are offered for EE_Surface layers whether or not they are in that
                // group.
                if (selectedLayer.Parameter is EVRALIX.EFDC.Parameter.VelocityVector)
                {
                    AddContextMenuItem("View Rose Plot", EditOptions.ViewRosePlot, selectedCell, pt);
                    AddContextMenuItem("DownStream Projection", EditOptions.DownStreamProjection, selectedCell, pt);
                    if (selectedLayer is EE_Surface)
                    {
                        AddContextMenuItem("Show Time Series Contours", EditOptions.ViewTimeSeriesContour, selectedCell, pt);
                    }
                }
                else if (selectedLayer is EE_Surface)
                {
                    AddContextMenuItem("Show Time Series Contours", EditOptions.ViewTimeSeriesContour, selectedCell, pt);
                }

                // The XYZ and polyline actions work on the whole current selection, while the
                // clicked cell is passed along only as context.
                if (m_selection is not null && m_selection.Objects.Count > 0)
                {
                    AddContextMenuItem("Interpolate XYZ Data to Selected Cells", EditOptions.InterpCellXYZData, selectedCell, pt);
                    AddContextMenuItem("Export Selected Cells to XYZ File", EditOptions.ExportCellXYZFile, selectedCell, pt);
                    AddContextMenuItem("Create Polylines from Selected Cells", EditOptions.CreateCellPolyline, selectedCell, pt);
                    // Per-cell editing and copying need exactly one selected object, an editable
                    // layer, and the first time step (Index 0).
                    if (m_selection.Objects.Count == 1 && selectedLayer.IsEditable && timeControl1.Index == 0)
                    {
                        AddContextMenuItem("Edit Cell properties", EditOptions.EditCellProperties, selectedCell, pt);
                        AddContextMenuItem("Copy Cell properties", EditOptions.CopyCellProperties, selectedCell, pt);
                    }
                }
            }
        }
        /// <summary>
        /// Displays a context menu for EE_Velocity2D layers with options for velocity analysis,
        /// including rose plots and downstream projections, using a 3D point location.
        /// </summary>
        /// <param name="layer">The EE_Velocity2D layer for which to display the context menu.</param>
        /// <param name="pt">The Point3D object representing the location for the context menu.</param>
        public void EE_Velocity2DContextMenu(EVRALIX.EFDC_Layer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            if (!(layerControl1.SelectedLayer is EFDC_Layer))
                return;
            EFDC_Layer selectedLayer = (EFDC_Layer)layerControl1.SelectedLayer;
            var obj = layer.GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
            if (obj is Cell && selectedLayer is not null)
            {
                Cell selectedCell = (Cell)obj;
                // Unlike the surface menu, velocity items need both a non-empty selection and the
                // layer of a velocity quantity.
                if (m_selection is not null && m_selection.Objects.Count > 0 && selectedLayer.Parameter is EVRALIX.EFDC.Parameter.VelocityVector)
                {
                    AddContextMenuItem("View Rose Plot", EditOptions.ViewRosePlot, selectedCell, pt);
                    AddContextMenuItem("DownStream Projection", EditOptions.DownStreamProjection, selectedCell, pt);
                }
            }
        }
        /// <summary>
        /// Displays a context menu for GridLayer with options for cell activation, deactivation,
        /// rotation, reversal, and shape conversion.
        /// </summary>
        /// <param name="layer">The GridLayer for which the context menu is being displayed.</param>
        /// <param name="pt">The 3D point location for context-specific actions.</param>
        public void GridContextMenu(GridLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // The conversion options below test the selected cells, so no grid menu is built
            // without a selection.
            if (m_selection is null || m_selection.Count == 0)
                return;
            var obj = ((EFDC_Layer)layer).GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
            if (obj is Cell)
            {
                Cell cell = (Cell)obj;
                if (layer.IsEditable)
                { // grid layer
                    // Active cells offer removal and corner operations. Inactive cells only offer
                    // activation.
                    if (cell != null && cell.IsActive)
                    { // need to delete item
                        AddContextMenuItem("Remove/Deactivate Grid Cell", EditOptions.RemoveGridCell, cell, pt);
                        AddContextMenuItem("Rotate Grid Cell Corners", EditOptions.RotateGridCell, cell, pt);
                        AddContextMenuItem("Auto Rotate Grid Cell Corners", EditOptions.AutoRotateGridCell, cell, pt);
                        AddContextMenuItem("Reverse Grid Cell Corners", EditOptions.ReverseGridCell, cell, pt);
                    }
                    else
                    {  // need to add cell
                        AddContextMenuItem("Add/Active Grid Cell", EditOptions.AddGridCell, cell, pt);
                    }
                    // check for selected cell types
                    int ttype = m_model.Grid.TriangularType(m_selection.AsGridCells());
                    if (ttype == 0)
                    {
                        AddContextMenuItem("Change to Triangular Cells", EditOptions.TriangularCells, cell, pt);
                        AddContextMenuItem("Change to Quadrangular Cells", EditOptions.QuadrangularCells, cell, pt);
                    }
                    else if (ttype == 1)
                    {
                        AddContextMenuItem("Change to Quadrangular Cells", EditOptions.QuadrangularCells, cell, pt);
                    }
                    else if (ttype == 2)
                    {
                        AddContextMenuItem("Change to Triangular Cells", EditOptions.TriangularCells, cell, pt);
                    }
                }


            }
        }
        /// <summary>
        /// Handles the construction of a context menu for a connection layer based on the 
        /// position and connectivity of grid cells at a specified point.
        /// </summary>
        /// <param name="layer">The ConnectionLayer instance representing the grid connection 
        /// layer being analyzed.</param>
        /// <param name="pt">The Point3D object representing the location where the context 
        /// menu should be displayed.</param>
        public void ConnectionContextMenu(ConnectionLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // The clicked cell is looked up through the EFDC_Layer base, and any non-cell hit
            // yields no items.
            var obj = ((EFDC_Layer)layer).GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
            if (obj is Cell)
            {
                Cell cell = (Cell)obj;
                Cell cellNS = (Cell)layer.GetConnectorNS(cell.Col, cell.Row);
                Cell cellEW = (Cell)layer.GetConnectorEW(cell.Col, cell.Row);
                // Adding is offered only when the cell has no connector in either direction, and
                // only for a direction where a North/South or East/West neighbour is missing.
                if (cellNS == null && cellEW == null) // both single cells
                {
                    if (cell.North == null || cell.South == null)
                    {
                        AddContextMenuItem("Add N-S Connection for Current Cell", EditOptions.AddNSConnection, cell, pt);
                        AddContextMenuItem("Add N-S Connections for Selected Cells", EditOptions.AddNSGroup, cell, pt);
                    }
                    if (cell.East == null || cell.West == null)
                    {
                        AddContextMenuItem("Add E-W Connection for Current Cell", EditOptions.AddEWConnection, cell, pt);
                        AddContextMenuItem("Add E-W Connections for Selected Cells", EditOptions.AddEWGroup, cell, pt);
                    }
                }
                else if (cellNS != null)
                {
                    AddContextMenuItem("Delete Current N-S Connection", EditOptions.DeleteNSConnection, cell, pt);
                    AddContextMenuItem("Delete Selected N-S Connections", EditOptions.DeleteNSSelected, cell, pt);
                    AddContextMenuItem("Delete All N-S Connections", EditOptions.DeleteNSGroup, cell, pt);
                }
                else if (cellEW != null)
                {
                    AddContextMenuItem("Delete Current E-W Connection", EditOptions.DeleteEWConnection, cell, pt);
                    AddContextMenuItem("Delete Selected E-W Connections", EditOptions.DeleteEWSelected, cell, pt);
                    AddContextMenuItem("Delete All E-W Connections", EditOptions.DeleteEWGroup, cell, pt);
                }
            }
        }
        /// <summary>
        /// Determines the closest data station to a given point and returns it if found,
        /// or null if none is within a certain distance.
        /// </summary>
        /// <param name="series">An enumerable collection of EFDC_DataSeries objects representing
        /// data stations.</param>
        /// <param name="pt">The point to compare against the data station locations.</param>
        /// <returns>The EFDC_DataSeries object representing the closest data station to the
        /// given point.</returns>
        public EFDC_DataSeries WeightingStationContextMenu(IEnumerable<EFDC_DataSeries> series, EVRALIX.Common.Geometry.Point3D pt)
        {
            object obj = layerControl1.SelectedLayer;
            // The hit tolerance is the pixel tolerance converted to map units, so a larger
            // zoom-out accepts stations farther away.
            float pixel_distance = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
            foreach (EFDC_DataSeries sta in series)
            {
                // Plain Euclidean distance in map units, with a strict less-than. The first
                // station in enumeration order within range is returned, which need not be the
                // nearest one.
                if (Math.Sqrt(Math.Pow(sta.X - pt.X, 2) + Math.Pow(sta.Y - pt.Y, 2)) < pixel_distance)
                {
                    AddContextMenuItem("View Data Series", EditOptions.ViewWeightingStation, null, pt);
                    AddContextMenuItem("Edit Data Series", EditOptions.EditWeightingStation, null, pt);
                    // Wind roses are offered only when the layer selected in the layer control is
                    // a StationLayer.
                    if (obj is StationLayer)
                        AddContextMenuItem("Show Wind Roses", EditOptions.ShowWindRose, null, pt);
                    return sta;
                }
            }

            // Null means no station was within tolerance, and in that case no items were added.
            return null;
        }
        /// <summary>
        /// Builds the boundary menu for the clicked cell, or label items when a text label is hit
        /// on an editable layer.
        /// </summary>
        public void BoundaryContextMenu(BoundaryLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            var obj = ((EFDC_Layer)layer).GetGridCellAtPoint(pt, (float)m_viewer.Distance(m_sel_tol, _fromViewer));
            if (obj is Cell)
            {
                Cell cell = (Cell)obj;
                var bcElement = layer.GetElementAtCell(cell.Col, cell.Row);

                // A new group can be added from any cell while the layer is editable, whether or
                // not a boundary element is present.
                if (layer.IsEditable)
                {
                    AddContextMenuItem("Add New Boundary Group", EditOptions.AddBcGroup, cell, pt);
                }

                if (bcElement == null)
                {
                    // not boundary cell
                    if (layer.IsEditable)
                    {
                        AddContextMenuItem("Delete Boundary Cell", EditOptions.DeleteBcCell, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group", EditOptions.DeleteBcGroup, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group and all associated series", EditOptions.DeleteBcGroupandSeries, cell, pt);

                        // Checks all eight neighbours, including diagonals. Joining an adjacent
                        // group is offered if any neighbour holds a boundary element.
                        var bcE = layer.GetElementAtCell(cell.Col + 1, cell.Row);
                        var bcW = layer.GetElementAtCell(cell.Col - 1, cell.Row);
                        var bcN = layer.GetElementAtCell(cell.Col, cell.Row + 1);
                        var bcS = layer.GetElementAtCell(cell.Col, cell.Row - 1);
                        var bcNE = layer.GetElementAtCell(cell.Col + 1, cell.Row + 1);
                        var bcNW = layer.GetElementAtCell(cell.Col - 1, cell.Row + 1);
                        var bcSE = layer.GetElementAtCell(cell.Col + 1, cell.Row - 1);
                        var bcSW = layer.GetElementAtCell(cell.Col - 1, cell.Row - 1);
                        if (bcE != null || bcW != null || bcN != null || bcS != null
                            || bcNE != null || bcNW != null || bcSE != null || bcSW != null)
                        {
                            AddContextMenuItem("Add Cell to Adjacent Boundary Group", EditOptions.AddBcCellAdjacent, cell, pt);
                        }
                    }
                }
                else
                {
                    if (layer.IsEditable)
                    {
                        AddContextMenuItem("Edit Boundary Group", EditOptions.EditBcGroup, cell, pt);
                        AddContextMenuItem("Edit Boundary Cell", EditOptions.EditBcCell, cell, pt);
                        AddContextMenuItem("Delete Boundary Cell", EditOptions.DeleteBcCell, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group", EditOptions.DeleteBcGroup, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group and all associated series", EditOptions.DeleteBcGroupandSeries, cell, pt);
                    }
                    bool showLookup = true;
                    // For withdrawal/return cells the group view is offered only under time-series
                    // control. Other boundary types always show it.
                    if (bcElement is BcWRPair wrCell)
                        showLookup = wrCell.Options.FlowSeriesId > 0;
                    if (showLookup)
                        AddContextMenuItem("View Boundary Group", EditOptions.ViewBcGroup, cell, pt);

                    if (m_model.IsSedimentOn && !(bcElement is BcStructCell)) // SGC structures don't have sediment
                    {
                        AddContextMenuItem("View Boundary Group TSS", EditOptions.ViewTSSBcGroup, cell, pt);
                    }
                    if (bcElement is BcLevelCell)
                    {
                        BcLevelCell bc = (BcLevelCell)bcElement;
                        if (bc.Model.Results.IsOutputBcReady)
                        { // isferc.out loaded
                            AddContextMenuItem("View Open Boundary Cell Flow", EditOptions.ViewBcCellFlow, cell, pt);
                            AddContextMenuItem("View Open Boundary Group Flow", EditOptions.ViewBcGroupFlow, cell, pt);
                        }
                    }
                    else if (bcElement is BcPtSrcCell)
                    {
                        BcPtSrcCell bc = (BcPtSrcCell)bcElement;
                    }
                    else if (bcElement is BcWRPair)
                    {
                        BcWRPair bc = (BcWRPair)bcElement;
                        if (bc.Model.Results.IsOutputBcReady)
                        { // isferc.out loaded
                            AddContextMenuItem("View Withdrawal/Return Cell Flow", EditOptions.ViewBcCellFlow, cell, pt);
                            AddContextMenuItem("View Withdrawal/Return Group Flow", EditOptions.ViewBcGroupFlow, cell, pt);
                        }
                    }
                    else if (bcElement is BcStructCell)
                    {
                        BcStructCell bc = (BcStructCell)bcElement;
                        // A structure lookup table is offered only when the cell refers to one.
                        if (bc.Options.TableControlId > 0)
                        {
                            AddContextMenuItem("View Cell Lookup Table", EditOptions.ViewBcCellLookupTable, cell, pt);
                        }
                        if (bc.Model.Results.IsOutputBcReady)
                        { // isferc.out loaded
                            AddContextMenuItem("View Hydraulic Structure Cell Flow", EditOptions.ViewBcCellFlow, cell, pt);
                            AddContextMenuItem("View Hydraulic Structure Group Flow", EditOptions.ViewBcGroupFlow, cell, pt);
                            // Opening and sill views need loaded boundary output and a
                            // structure-type control. The null check covers structures with no
                            // control.
                            if (bc.Control is not null && bc.Control.Rules is not null)
                            {
                                AddContextMenuItem("View Opening States", EditOptions.ViewOpeningStates, cell, pt);
                                AddContextMenuItem("View Opening Heights", EditOptions.ViewOpeningHeight, cell, pt);
                                AddContextMenuItem("View Opening Widths", EditOptions.ViewOpeningWith, cell, pt);
                                AddContextMenuItem("View Sill Level Changes", EditOptions.ViewOpeningSill, cell, pt);
                            }
                        }
                    }
                    else if (bcElement is BcJetPlumeCell)
                    {
                        BcJetPlumeCell bc = (BcJetPlumeCell)bcElement;
                        if (bc.Model.Results.IsOutputBcReady)
                        { // isferc.out loaded
                            AddContextMenuItem("View Jet/Plume Cell Flow", EditOptions.ViewBcCellFlow, cell, pt);
                            AddContextMenuItem("View Jet/Plume Group Flow", EditOptions.ViewBcGroupFlow, cell, pt);
                        }
                    }
                    // The tidal data download needs a level boundary cell and a non-empty
                    // selection.
                    if (bcElement is BcLevelCell && m_selection.Objects.Count > 0) {
                        AddContextMenuItem("Download Online Data for Tidal Level", EditOptions.DownloadOnlineDataForTidalLevel, cell, pt);
                    }
                }
            }
            else if (obj is TextLabel && layer.IsEditable)
            {
                // The label becomes the only selected object, so the label actions below apply to
                // it and not to previously selected grid cells.
                m_selection.Clear(false); // remove grid selection

                m_selection.Add(obj);

                AddContextMenuItem("Flip Horizontal Alignment", EditOptions.FlipLabelHAlign, null, pt);
                AddContextMenuItem("Flip Vertical Alignment", EditOptions.FlipLabelVAlign, null, pt);
                AddContextMenuItem("Turn Label Off", EditOptions.TurnOffLabel, null, pt);
            }
        }
        /// <summary>
        /// Displays a context menu for BedCore objects, allowing users to manipulate bed core 
        /// selections and layer editability.
        /// </summary>
        /// <param name="layer">The EE_BedCoreViewLayer instance associated with the current 
        /// context of the context menu.</param>
        /// <param name="pt">The Point3D representing the coordinates of the context menu 
        /// location.</param>
        public void BedCoreContextMenu(EE_BedCoreViewLayer layer, EVRALIX.Common.Geometry.Point3D pt)
        {
            // The edit, copy, move and delete items apply when the first selected object is a bed
            // core. Otherwise the click offers creation only.
            if (m_selection.Objects.Count > 0 && m_selection[0] is BedCore)
            {
                ToolStripMenuItem edit = AddContextMenuItem("Edit Bed Core", EditOptions.EditSedBedCore, null, pt);
                ToolStripMenuItem copy = AddContextMenuItem("Copy Selected Bed Core Here", EditOptions.CopySedBedCore, null, pt);
                ToolStripMenuItem move = AddContextMenuItem("Move Selected Bed Core Here", EditOptions.MoveSedBedCore, null, pt);
                ToolStripMenuItem del = AddContextMenuItem("Delete Bed Core", EditOptions.DeleteSedBedCore, null, pt);

                // With several cores selected, each top item gets one submenu entry per core,
                // carrying the selection index i. Every entry is cast to BedCore, so a mixed
                // selection throws InvalidCastException.
                if (m_selection.Objects.Count > 1)
                {
                    for (int i = 0; i < m_selection.Objects.Count; i++)
                    {
                        BedCore bc = (BedCore)m_selection[i];
                        // The label shows name and D50 rounded to whole micrometres. For example,
                        // D50 125.6 gives "Name (126 μm)".
                        string s = string.Format("{0} ({1:f0} μm)", bc.Name, bc.D50);

                        AddContextSubMenuItem(edit, s, EditOptions.EditSedBedCore, null, pt, i);
                        AddContextSubMenuItem(copy, s, EditOptions.CopySedBedCore, null, pt, i);
                        AddContextSubMenuItem(move, s, EditOptions.MoveSedBedCore, null, pt, i);
                        AddContextSubMenuItem(del, s, EditOptions.DeleteSedBedCore, null, pt, i);
                    }
                }
            }
            else
            {  // node selection
                AddContextMenuItem("Create New Bed Core", EditOptions.CreateSedBedCore, null, pt);
            }
        }
        /// <summary>
        /// Locates the boundary groups of the model that contain a boundary cell at the 
        /// given grid cell.
        /// </summary>
        /// <param name="model">The EFDC model object containing the boundary groups.</param>
        /// <param name="cell">The cell for which to find corresponding boundary groups.</param>
        /// <returns>A list of BoundaryGroup objects that hold a boundary cell at the given 
        /// cell.</returns>
        public List<BoundaryGroupBase> FindBCCell(Model model, Cell cell)
        {
            int i_cell = cell.Col;
            int j_cell = cell.Row;

            // Each group list is checked only for its own cell type, so a cell found in groups of
            // several kinds appears once per group. If no group matches, the list is empty.
            List<BoundaryGroupBase> boundaryGroups = new List<BoundaryGroupBase>();

            foreach (BoundaryGroupBase bc in model.BoundaryConditionRepository.BcGroupLevel)
            {
                BoundaryCell object_cell = bc.FindBcCell(i_cell, j_cell);
                if (object_cell is BcLevelCell)
                {
                    boundaryGroups.Add(bc);
                }
            }
            foreach (BoundaryGroupBase bc in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                BoundaryCell object_cell = bc.FindBcCell(i_cell, j_cell);
                if (object_cell is BcPtSrcCell)
                {
                    boundaryGroups.Add(bc);
                }
            }
            foreach (BoundaryGroupBase bc in model.BoundaryConditionRepository.BcGroupWR)
            {
                BoundaryCell object_cell = bc.FindBcCell(i_cell, j_cell);
                if (object_cell is BcWRPair)
                {
                    boundaryGroups.Add(bc);
                }
            }
            foreach (BoundaryGroupBase bc in model.BoundaryConditionRepository.BcGroupStruct)
            {
                BoundaryCell object_cell = bc.FindBcCell(i_cell, j_cell);
                if (object_cell is BcStructCell)
                {
                    boundaryGroups.Add(bc);
                }
            }
            foreach (BoundaryGroupBase bc in model.BoundaryConditionRepository.BcGroupJet)
            {
                BoundaryCell object_cell = bc.FindBcCell(i_cell, j_cell);
                if (object_cell is BcJetPlumeCell)
                {
                    boundaryGroups.Add(bc);
                }
            }

            return boundaryGroups;
        }

    }
}
