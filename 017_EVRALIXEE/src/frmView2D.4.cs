using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Numerics;

using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.ViewLayers;

using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Propwash;

using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        #region Methods

        private void AddUndoContextMenu()
        {
            // The Undo submenu appears only with two or more undo actions, because the loop below
            // offers Count - 1 entries.
            if (m_UndoRedo.UndoActions.Count > 1)
            {
                // The parent's Tag stays clear of the 1-based level tags its items carry.
                var items = new ToolStripMenuItem("Undo...") { Tag = 9001 };
                m_menu.Items.Add(items);
                // The last entry of UndoActions is never listed; each item's Tag is i + 1, so with
                // 4 undo actions the submenu shows three items tagged 1, 2 and 3.
                for (int i = 0; i < m_UndoRedo.UndoActions.Count - 1; i++)
                {
                    var undoAction = m_UndoRedo.UndoActions.ElementAt(i);
                    var item = new ToolStripMenuItem(((EditOptions)undoAction.Type).GetDescription() + " " + undoAction.Name, null, UndoMenuItemClick) { Tag = i + 1 };
                    items.DropDownItems.Add(item); 
                }
            }
        }
        private void AddRedoContextMenu()
        {
            if (m_UndoRedo.RedoActions.Count == 0)
                return;

            var items = new ToolStripMenuItem("Redo...") { Tag = 9002 };            
            m_menu.Items.Add(items);

            // Unlike undo, every redo action is offered, tagged 1 to Count; Tag is the 1-based
            // position in RedoActions.
            for (int i = 0; i < m_UndoRedo.RedoActions.Count; i++)
            {
                var undoAction = m_UndoRedo.RedoActions.ElementAt(i);
                var item = new ToolStripMenuItem(((EditOptions)undoAction.Type).GetDescription() + " " + undoAction.Name, null, RedoMenuItemClick) { Tag = i + 1 };
                items.DropDownItems.Add(item);
            }
        }

        private void Undo(int level)
        {
            if (m_UndoRedo != null)
            {
                m_UndoRedo.Undo(level);
                if (m_UndoRedo.Object != null)
                {
                    // The restored object replaces the whole selection, so the user sees what the
                    // step changed.
                    m_selection.Clear(false);
                    m_selection.Add(m_UndoRedo.Object);
                    // After an undo that restores a ship track point (Level above 2 with a
                    // ShipTrackPoint at Objects[2]), that selection also becomes the moving
                    // object. Redo does not do this.
                    if (m_selection.Count > 0 && m_selection[0] is SelectedObject)
                    {
                        var test = (SelectedObject)m_selection[0];
                        if (test.Level > 2)
                            if (test.Objects[2] is ShipTrackPoint)
                                m_movingObject = test;
                    }
                }
                // The GL view is redrawn even when no object was restored, since the model may
                // still have changed.
                glControl1.Invalidate();
            }
        }
        private void Redo(int level)
        {
            if (m_UndoRedo != null)
            {
                m_UndoRedo.Redo(level);
                // A redo with no object leaves the current selection as it is.
                if (m_UndoRedo.Object != null)
                {
                    m_selection.Clear(false);
                    m_selection.Add(m_UndoRedo.Object);
                }
                glControl1.Invalidate();
            }
        }
        #endregion
        #region IView2DLayoutHost Members
        public void ShipTrackContextMenu(ShipTrackLayer layer, Point3D pt)
        {
            // Ship items need a SelectedObject as the first selection entry; otherwise no ship
            // items are added.
            if (!m_selection.IsSelectionObject(0))
                return;

            var so = (SelectedObject)m_selection.Objects[0];
            AddContextMenuItem("Ship Properties", EditOptions.MENU_SHIP_TRACK_EDIT_SHIP, so, pt);
            AddContextMenuItem("Set Focusing Object", EditOptions.MENU_SET_FOCUS_OBJECT, so, pt);
            if (layer.IsEditable)
            {
                AddContextMenuItem("Insert Single Track Point", EditOptions.MENU_SHIP_TRACK_INSERT_SINGLE, so, pt);
                AddContextMenuItem("Insert Multiple Track Points", EditOptions.MENU_SHIP_TRACK_INSERT_MULTIPLE, so, pt);
                so = (SelectedObject)m_selection.Objects[0];
                ShipTrackLayer shipTrackLayer = (ShipTrackLayer)so.Layer;
                ShipInfo ship = (ShipInfo)so.Objects[0];
                // This is the proximity radius for the ship hit test below.
                float distInModel = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

                if (ship != null)
                {
                    DateTime compareDate = layer.BaseDate.AddDays(layer.Time);
                    double shipId = ship.IsCloseTo(shipTrackLayer, pt.X, pt.Y, distInModel, null, compareDate);
                    if (shipId >= MathHelpers.MILLION)
                    {
                        int trackId = (int)(shipId) / MathHelpers.MILLION - 1;
                        int ptId = (int)shipId % MathHelpers.MILLION;
                        if (trackId >= 0 && trackId < ship.Tracks.Count)
                        {
                            var track = ship.Tracks[trackId];
                        }
                    }
                }
                so = (SelectedObject)m_selection.Objects[0];
                // Point-level items appear only when the selection reaches a track point, at Level
                // above 2.
                if (so.Level > 2)
                {
                    AddContextMenuItem("Delete Selected Track Point", EditOptions.MENU_SHIP_TRACK_DELETE_POINT, so, pt);
                    AddContextMenuItem("Break Selected Track Point", EditOptions.MENU_SHIP_TRACK_BREAK_POINT, so, pt);
                }
                AddContextMenuItem("Delete Selected Ship Track", EditOptions.MENU_SHIP_TRACK_DELETE_TRACK, so, pt);
                AddContextMenuItem("Delete Selected Ship and Tracks", EditOptions.MENU_SHIP_TRACK_DELETE_SHIP, so, pt);
            }
        }
        public void GeneralContextMenu(object layer, Point3D pt)
        {
            AddContextMenuItem("Get Coordinates", EditOptions.MENU_GET_COORDINATES, null, pt);
        }
        public void EE_SurfaceContextMenu(EE_Surface layer, Point3D pt)
        {
            // Items are added only when the selected layer is an EFDC layer, even though the cell
            // is looked up on the surface passed in.
            if (!(layerControl1.SelectedLayer is EFDC_Layer))
                return;

            EFDC_Layer selLayer = (EFDC_Layer)layerControl1.SelectedLayer;

            object o = layer.GetGridCellAtPoint(pt);
            if (o is Cell && selLayer != null)
            {
                Cell cell = (Cell)o;

                AddPlotContextMenu(selLayer, cell, pt);

                // Rose plot and downstream projection are offered only for layer group 700. Time
                // series contours are offered in both branches, but only for a surface layer.
                if ((int)selLayer.Group == 700)
                {
                    AddContextMenuItem("View Rose Plot", EditOptions.MENU_POINT_ROSE, cell, pt);
                    AddContextMenuItem("DownStream Projection", EditOptions.MENU_POINT_DOWNSTREAM_PROJECTION, cell, pt);
                    if (selLayer is EE_Surface) AddContextMenuItem("Show Time Series Contours", EditOptions.MENU_POINT_TIME_SERIES, cell, pt);
                }
                else
                {
                    if (selLayer is EE_Surface) AddContextMenuItem("Show Time Series Contours", EditOptions.MENU_POINT_TIME_SERIES, cell, pt);
                }
                if (m_selection != null && m_selection.Objects.Count > 0)
                {
                    AddContextMenuItem("Interpolate XYZ Data to Selected Cells", EditOptions.MENU_SELECTION_INTERP_XYZ, cell, pt);
                    AddContextMenuItem("Export Selected Cells to XYZ File", EditOptions.MENU_SELECTION_EXPORT_XYZ, cell, pt);
                    AddContextMenuItem("Create Polylines from Selected Cells", EditOptions.MENU_SELECTION_EXPORT_POLYLINES, cell, pt);
                    // Editing or copying cell properties needs exactly one selected object, the
                    // initial-condition time, and a surface as the editing layer.
                    if (m_selection.Objects.Count == 1 && IsAtInitialConditionTime && layerControl1.EditingLayer is EE_Surface)
                    {
                        AddContextMenuItem("Edit Cell properties", EditOptions.MENU_EDIT_PROPERTIES, cell, pt);
                        AddContextMenuItem("Copy Cell properties", EditOptions.MENU_COPY_PROPERTIES, cell, pt);
                    }
                }
            }
        }
        void AddPlotContextMenu(EFDC_Layer layer, Cell cell, Point3D pt)
        {
            // Plots are offered only when the parent form is frmMain.
            var mdi = m_parent as frmMain;
            if (mdi == null)
                return;

            var canPlotTimeSeries = mdi.CanPlotTimeSeries(layer);
            var canPlotVertProfile = mdi.CanPlotVerticalProfile(layer);
            // The plot items and both separators are skipped when neither plot type applies to
            // this layer.
            if (!canPlotTimeSeries && !canPlotVertProfile)
                return;

            var cells = PlotCells(cell);
            // For example, three selected cells that include the clicked one give "3 Selected
            // Cells"; otherwise the label names the single cell.
            var locName = cells.Count > 1 ? "{0} Selected Cells".GetFormat(cells.Count) : "Cell {0}".GetFormat(cell);

            // The leading separator is added only when the menu already has items, so the menu
            // never opens with a separator.
            if (m_menu.Items.Count > 0)
                m_menu.Items.Add(new ToolStripSeparator());

            if (canPlotTimeSeries)
            {
                AddContextMenuItem("Time Series at " + locName, EditOptions.MENU_LINE_TIME_SERIES, cell, pt);
                AddContextMenuItem("Time Series at " + locName + " with Options...", EditOptions.MENU_LINE_TIME_SERIES_WITH_OPTIONS, cell, pt);
            }
            if(canPlotVertProfile)
            {
                AddContextMenuItem("Vertical Profile at " + locName, EditOptions.MENU_CHART_VERTICAL_PROFILE, cell, pt);
                AddContextMenuItem("Vertical Profile at " + locName + " with Options...", EditOptions.MENU_CHART_VERTICAL_PROFILE_WITH_OPTIONS, cell, pt);
            }

            // The trailing separator is always added, so later items sit in their own group.
            m_menu.Items.Add(new ToolStripSeparator());
        }
        List<Cell> PlotCells(Cell cell)
        {
            var selection = SelectedCells();
            // The whole selection is plotted only when the clicked cell is part of it.
            // Right-clicking outside the selection, or with no selection, plots just the clicked
            // cell.
            return selection == null || !selection.Contains(cell) ? new List<Cell>() { cell } : selection;
        }
        public void EE_Velocity2DContextMenu(EFDC_Layer layer, Point3D pt)
        {
            if(!(layerControl1.SelectedLayer is EFDC_Layer))
                return;

            EFDC_Layer selLayer = (EFDC_Layer)layerControl1.SelectedLayer;

            object o = layer.GetGridCellAtPoint(pt);
            if (o is Cell && selLayer != null)
            {
                Cell cell = (Cell)o;

                AddPlotContextMenu(selLayer, cell, pt);
                // For velocity layers, the rose and projection items also need a non-empty
                // selection.
                if (m_selection != null && m_selection.Objects.Count > 0)
                {
                    if ((int)selLayer.Group == 700)
                    {
                        AddContextMenuItem("View Rose Plot", EditOptions.MENU_POINT_ROSE, cell, pt);
                        AddContextMenuItem("DownStream Projection", EditOptions.MENU_POINT_DOWNSTREAM_PROJECTION, cell, pt);
                    }
                }
            }
        }
        public void GridContextMenu(GridLayer layer, Point3D pt)
        {
            // With nothing selected, no grid items are added, because these actions work on the
            // selection.
            if (m_selection == null || m_selection.Count == 0 )
                return;

            object o = layer.GetGridCellAtPoint(pt);
            if (o is Cell)
            {
                Cell cell = (Cell)o;
                if (layer.IsEditable)
                {
                    AddContextMenuItem("Remove/Deactivate Grid Cell", EditOptions.MENU_GRID_REMOVE, cell, pt);
                    AddContextMenuItem("Rotate Grid Cell Corners", EditOptions.MENU_GRID_ROTATE, cell, pt);
                    AddContextMenuItem("Auto Rotate Grid Cell Corners", EditOptions.MENU_GRID_AUTO_ROTATE, cell, pt);
                    AddContextMenuItem("Reverse Grid Cell Corners", EditOptions.MENU_GRID_REVERSE, cell, pt);
                    // The offered conversions depend on the selection's triangular type. 0 offers
                    // both, 1 only quadrangular, 2 only triangular, and any other value offers
                    // none.
                    var triType = m_model.Grid.TriangularType(m_selection.AsGridCells());
                    if (triType == 0)
                    {
                        AddContextMenuItem("Change to Triangular Cells", EditOptions.MENU_GRID_TRI_TYPE, cell, pt);
                        AddContextMenuItem("Change to Quadrangular Cells", EditOptions.MENU_GRID_QUAD_TYPE, cell, pt);
                    }
                    else if (triType == 1)
                    {
                        AddContextMenuItem("Change to Quadrangular Cells", EditOptions.MENU_GRID_QUAD_TYPE, cell, pt);
                    }
                    else if (triType == 2)
                    {
                        AddContextMenuItem("Change to Triangular Cells", EditOptions.MENU_GRID_TRI_TYPE, cell, pt);
                    }
                }
            }
        }
        public void ConnectionContextMenu(ConnectionLayer layer, Point3D pt)
        {
            object o = layer.GetGridCellAtPoint(pt);
            if (o is Cell)
            {
                Cell cell = (Cell)o;
                Cell noEmptyCell = (Cell)layer.GetConnectorNS(cell.Col, cell.Row);
                Cell eoEmptyCell = (Cell)layer.GetConnectorEW(cell.Col, cell.Row);
                // Add items appear only when the cell has no connector on either axis, and only on
                // an axis where a neighbour is missing.
                if (noEmptyCell == null && eoEmptyCell == null)
                {
                    if (cell.North == null || cell.South == null)
                    {
                        AddContextMenuItem("Add N-S Connection for Current Cell", EditOptions.MENU_ADD_NS_CELL, cell, pt);
                        AddContextMenuItem("Add N-S Connections for Selected Cells", EditOptions.MENU_ADD_NS_CELLS, cell, pt);
                    }
                    if (cell.East == null || cell.West == null)
                    {
                        AddContextMenuItem("Add E-W Connection for Current Cell", EditOptions.MENU_ADD_EW_CELL, cell, pt);
                        AddContextMenuItem("Add E-W Connections for Selected Cells", EditOptions.MENU_ADD_EW_CELLS, cell, pt);
                    }
                }
                else
                {
                    // When the cell has both connectors, only the N-S delete items are shown.
                    if (noEmptyCell != null)
                    {
                        AddContextMenuItem("Delete Current N-S Connection", EditOptions.MENU_DEL_NS_CELL, cell, pt);
                        AddContextMenuItem("Delete Selected N-S Connections", EditOptions.MENU_DEL_NS_CELLS, cell, pt);
                        AddContextMenuItem("Delete All N-S Connections", EditOptions.MENU_DEL_ALL_NS_CELLS, cell, pt);
                    }
                    else if (eoEmptyCell != null)
                    {
                        AddContextMenuItem("Delete Current E-W Connection", EditOptions.MENU_DEL_EW_CELL, cell, pt);
                        AddContextMenuItem("Delete Selected E-W Connections", EditOptions.MENU_DEL_EW_CELLS, cell, pt);
                        AddContextMenuItem("Delete All E-W Connections", EditOptions.MENU_DEL_ALL_EW_CELLS, cell, pt);
                    }
                }
            }
        }
        public DataSeries WeightingStationContextMenu(IEnumerable<DataSeries> series, Point3D pt)
        {
            var layer = layerControl1.SelectedLayer;
            // The selection tolerance is turned into a model distance here and used as the match
            // radius below.
            float distInModel = (float)m_viewer.Distance(m_sel_tol, _fromViewer);

            var horizCoords = m_model.JsonInputData.CoordinateSystems.Horizontal;
            foreach (var ds in series)
            {
                var position = horizCoords.PositionOf(ds.Station);
                // Stations with no known position are skipped, not treated as matches.
                if (position == null)
                    continue;

                var x = position.Value.Item1;
                var y = position.Value.Item2;

                // Only the horizontal distance is tested, and it must be strictly below the
                // tolerance. The first series in enumeration order that passes gets the menu and
                // is returned; later ones are not checked.
                if (Math.Sqrt(Math.Pow(x - pt.X, 2) + Math.Pow(y - pt.Y, 2)) < distInModel)
                {
                    AddContextMenuItem("View Data Series", EditOptions.MENU_STATION_DATA_VIEW, null, pt);
                    AddContextMenuItem("Edit Data Series", EditOptions.MENU_STATION_DATA_EDIT, null, pt);
                    // Wind roses are offered only when the selected layer is a station layer,
                    // whatever the series holds.
                    if (layer is EFDC.StationLayer)
                    {
                        AddContextMenuItem("Show Wind Roses", EditOptions.MENU_STATION_DATA_WIND_ROSES, null, pt);
                    }
                    return ds;
                }
            }
            // Null means no station was near enough and no items were added.
            return null;
        }

        public void MaskContextMenu(MaskLayer layer, Point3D pt)
        {
            if (layer.IsVisible && layer.IsEditable)
            {
                object o = layer.GetGridCellAtPoint(pt);
                if (o is Cell)
                {
                    Cell cell = (Cell)o;
                    var westMasked = cell.MaskedWest;
                    var southMasked = cell.MaskedSouth;

                    // A face counts as partially blocked when sill plus draft is non-zero; for
                    // example, a sill of 0.3 and a draft of 0 gives 0.3. The U values feed the
                    // west items and the V values feed the south items.
                    var eastPartiallyMasked = !(cell.BLSILLU + cell.BLDRAFTU == 0);
                    var northPartiallyMasksed = !(cell.BLSILLV + cell.BLDRAFTV == 0);

                    AddContextMenuItem("Edit Cell Blocking Masks", EditOptions.MENU_MASK_EDIT, cell, pt);
                    // Combined items follow this priority: partial masks on both faces, then
                    // complete masks on both, then no mask at all. Mixed states, such as only one
                    // face masked, offer no combined item.
                    if (eastPartiallyMasked && northPartiallyMasksed)
                    {
                        // In Windows Forms menu text, "&&" shows a single ampersand, because a
                        // lone "&" marks a mnemonic.
                        AddContextMenuItem("Delete Both West && South Partially Blocking Masks", EditOptions.MENU_MASK_REMOVE_EAST_NORTH, cell, pt);
                    }
                    else if (westMasked && southMasked)
                    {
                        AddContextMenuItem("Delete Both West && South Completely Blocking Masks", EditOptions.MENU_MASK_REMOVE_WEST_SOUTH, cell, pt);
                    }
                    else if (!(westMasked || southMasked || eastPartiallyMasked || northPartiallyMasksed))
                    {
                        AddContextMenuItem("Add Both West && South Completely Blocking Masks", EditOptions.MENU_ADD_WEST_SOUTH_MASK, cell, pt);
                    }

                    // On each face a partial mask takes priority over a complete one, so the
                    // delete item shown matches the stronger setting.
                    if (eastPartiallyMasked)
                    {
                        AddContextMenuItem("Delete West Partially Blocking Mask", EditOptions.MENU_MASK_REMOVE_EAST, cell, pt);
                    }
                    else if (westMasked)
                    {
                        AddContextMenuItem("Delete West Completely Blocking Mask", EditOptions.MENU_MASK_REMOVE_WEST, cell, pt);
                    }
                    else
                    {
                        AddContextMenuItem("Add West Completely Blocking Mask", EditOptions.MENU_ADD_WEST_MASK, cell, pt);
                    }

                    if (northPartiallyMasksed)
                    {
                        AddContextMenuItem("Delete South Partially Blocking Mask", EditOptions.MENU_MASK_REMOVE_NORTH, cell, pt);
                    }
                    else if (southMasked)
                    {
                        AddContextMenuItem("Delete South Completely Blocking Mask", EditOptions.MENU_MASK_REMOVE_SOUTH, cell, pt);
                    }
                    else
                    {
                        AddContextMenuItem("Add South Completely Blocking Mask", EditOptions.MENU_ADD_SOUTH_MASK, cell, pt);
                    }
                }
            }
        }
        public void BoundaryContextMenu(BoundaryLayer layer, Point3D pt)
        {
            object o = layer.GetGridCellAtPoint(pt);
            if (o is Cell)
            {
                Cell cell = (Cell)o;
                object b = layer.GetElementAtCell(cell.Col, cell.Row);
                if (layer.IsEditable)
                    AddContextMenuItem("Add New Boundary Group", EditOptions.MENU_BOUNDARY_SERIES_NEW, cell, pt);

                if (b == null)
                {
                    if (layer.IsEditable)
                    {
                        AddContextMenuItem("Delete Boundary Cell", EditOptions.MENU_BOUNDARY_CELL_DELETE, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group", EditOptions.MENU_BOUNDARY_GROUP_DELETE, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group and all associated series", EditOptions.MENU_TIDE_LEVEL_SERIES_DELETE_ALL, cell, pt);

                        object eo = layer.GetElementAtCell(cell.Col + 1, cell.Row);
                        object oe = layer.GetElementAtCell(cell.Col - 1, cell.Row);
                        object no = layer.GetElementAtCell(cell.Col, cell.Row + 1);
                        object os = layer.GetElementAtCell(cell.Col, cell.Row - 1);
                        object net = layer.GetElementAtCell(cell.Col + 1, cell.Row + 1);
                        object nwt = layer.GetElementAtCell(cell.Col - 1, cell.Row + 1);
                        object set = layer.GetElementAtCell(cell.Col + 1, cell.Row - 1);
                        object swt = layer.GetElementAtCell(cell.Col - 1, cell.Row - 1);

                        // Joining a group is offered when any of the eight surrounding cells holds
                        // a boundary element, diagonals included.
                        if (net != null || nwt != null || set != null || swt != null || os != null || no != null || eo != null || oe != null)
                        {
                            AddContextMenuItem("Add Cell to Adjacent Boundary Group", EditOptions.MENU_BOUNDARY_CELL_ADD_TO_GROUP, cell, pt);
                        }
                    }
                }
                else
                {
                    if (layer.IsEditable)
                    {
                        AddContextMenuItem("Edit Boundary Group", EditOptions.MENU_BOUNDARY_GROUP_EDIT, cell, pt);
                        AddContextMenuItem("Edit Boundary Cell", EditOptions.MENU_BOUNDARY_SERIES_EDIT, cell, pt);
                        AddContextMenuItem("Delete Boundary Cell", EditOptions.MENU_BOUNDARY_CELL_DELETE, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group", EditOptions.MENU_BOUNDARY_GROUP_DELETE, cell, pt);
                        AddContextMenuItem("Delete Entire Boundary Group and all associated series", EditOptions.MENU_TIDE_LEVEL_SERIES_DELETE_ALL, cell, pt);
                    }
                    bool showViewBoundaryFlowContextMenu = true;
                    if(b is BcWRPair)
                    {
                        BcWRPair wrpair = (BcWRPair)b;
                        // A withdrawal/return pair offers the group view only when its time
                        // control option is 0.
                        showViewBoundaryFlowContextMenu = wrpair.Group.Options.TimeControl.Option == 0 ? true : false;
                    }

                    if (showViewBoundaryFlowContextMenu)
                        AddContextMenuItem("View Boundary Group", EditOptions.MENU_TIDE_LEVEL_SERIES_VIEW_WSE, cell, pt);

                    // The TSS view needs sediment to be on and is never offered for hydraulic
                    // structures.
                    if (m_model.IsSedimentOn && !(b is BcStructCell))
                        AddContextMenuItem("View Boundary Group TSS", EditOptions.MENU_TIDE_LEVEL_SERIES_VIEW_TSS, cell, pt);

                    if (b is BcLevelCell)
                    {
                        BoundaryCell temp = (BoundaryCell)(BcLevelCell)b;
                        // Flow result items require boundary output to be ready in the results.
                        if (temp.Model.Results.IsOutputBcReady)
                        {
                            AddContextMenuItem("View Open Boundary Cell Flow", EditOptions.MENU_BOUNDARY_CELL_RESULTS, cell, pt);
                            AddContextMenuItem("View Open Boundary Group Flow", EditOptions.MENU_BOUNDARY_GROUP_RESULTS, cell, pt);
                        }
                    }
                    else if (b is BcPtSrcCell)
                    {
                        BcPtSrcCell ptsrc = (BcPtSrcCell)b;
                    }
                    else if (b is BcWRPair)
                    {
                        BoundaryCell temp = (BoundaryCell)(BcWRPair)b;
                        if (temp.Model.Results.IsOutputBcReady)
                        {
                            AddContextMenuItem("View Withdrawal/Return Cell Flow", EditOptions.MENU_BOUNDARY_CELL_RESULTS, cell, pt);
                            AddContextMenuItem("View Withdrawal/Return Group Flow", EditOptions.MENU_BOUNDARY_GROUP_RESULTS, cell, pt);
                        }
                    }
                    else if (b is BcStructCell)
                    {
                        BcStructCell cellWS = (BcStructCell)b;
                        var group = cellWS.Group;
                        if(group != null)
                        {
                            var remaining_dimened_opts = new int[] { 5, 6, 7, 8 };
                            // The lookup table is not offered for structure options 5 to 8.
                            if (!remaining_dimened_opts.Contains(group.Options.Option))
                            {
                                AddContextMenuItem("View Cell Lookup Table", EditOptions.MENU_VIEW_WEIR_STRUCTURE_WINDOW, cell, pt);
                            }
                        }
                        if (cellWS.Model.Results.IsOutputBcReady)
                        {
                            AddContextMenuItem("View Hydraulic Structure Cell Flow", EditOptions.MENU_BOUNDARY_CELL_RESULTS, cell, pt);
                            AddContextMenuItem("View Hydraulic Structure Group Flow", EditOptions.MENU_BOUNDARY_GROUP_RESULTS, cell, pt);
                            // The opening and sill views need a structure group whose time control
                            // type is 1.
                            if (group != null && group.Options.TimeControl.Type == 1)
                            {
                                AddContextMenuItem("View Opening States", EditOptions.MENU_VIEW_WEIR_STRUCTURE_STATE, cell, pt);
                                AddContextMenuItem("View Opening Heights", EditOptions.MENU_VIEW_WEIR_STRUCTURE_HEIGHT, cell, pt);
                                AddContextMenuItem("View Opening Widths", EditOptions.MENU_VIEW_WEIR_STRUCTURE_WIDTH, cell, pt);
                                AddContextMenuItem("View Sill Level Changes", EditOptions.MENU_VIEW_WEIR_STRUCTURE_SILL_LEVEL, cell, pt);
                            }
                        }
                    }
                    else if (b is BcJetPlumeCell)
                    {
                        BoundaryCell temp = (BoundaryCell)(BcJetPlumeCell)b;
                        if (temp.Model.Results.IsOutputBcReady)
                        {
                            AddContextMenuItem("View Jet/Plume Cell Flow", EditOptions.MENU_BOUNDARY_CELL_RESULTS, cell, pt);
                            AddContextMenuItem("View Jet/Plume Group Flow", EditOptions.MENU_BOUNDARY_GROUP_RESULTS, cell, pt);
                        }
                    }
                    // Enable processing for online data (which requires a WSE open boundary to work on)
                    if (b is BcLevelCell)
                        if (m_selection.Objects.Count > 0)
                            AddContextMenuItem("Download Online Data for Tidal Level", EditOptions.MENU_DOWNLOAD_ONLINE_DATA, cell, pt);
                }
            }
            else if (o is TextLabel)
            {
                if (layer.IsEditable)
                {
                    // The label replaces the selection, so the turn-off action applies to the
                    // clicked label.
                    m_selection.Clear(false);
                    m_selection.Add((TextLabel)o);
                    AddContextMenuItem("Turn Label Off", EditOptions.MENU_TEXT_DELETE_LABEL, null, pt);
                }
            }
        }
        public void BedCoreContextMenu(EE_BedCoreViewLayer layer, Point3D pt)
        {
            if (m_selection.Objects.Count > 0 && m_selection.Objects[0] is BedCore)
            {
                var itemEdit = AddContextMenuItem("Edit Bed Core", EditOptions.MENU_BED_CORES_EDIT, null, pt);
                var itemCopy = AddContextMenuItem("Copy Selected Bed Core Here", EditOptions.MENU_BED_CORES_COPY, null, pt);
                var itemMove = AddContextMenuItem("Move Selected Bed Core Here", EditOptions.MENU_BED_CORES_MOVE, null, pt);
                var itemDelete = AddContextMenuItem("Delete Bed Core", EditOptions.MENU_BED_CORES_DELETE, null, pt);
                // With more than one core selected, each top-level item also gets one subitem per
                // core, carrying its selection index. Every selected object is cast to BedCore, so
                // the selection must hold only bed cores.
                if (m_selection.Objects.Count > 1)
                {
                    for (int i = 0; i < m_selection.Objects.Count; i++)
                    {
                        var bc = (BedCore)m_selection[i];
                        // D50 is shown rounded to whole micrometres; for example, 152.6 shows as
                        // "153 μm".
                        var txt = string.Format("{0} ({1:f0} μm)", bc.Name, bc.D50);
                        AddContextSubMenuItem(itemEdit, txt, EditOptions.MENU_BED_CORES_EDIT, null, pt, i);
                        AddContextSubMenuItem(itemCopy, txt, EditOptions.MENU_BED_CORES_COPY, null, pt, i);
                        AddContextSubMenuItem(itemMove, txt, EditOptions.MENU_BED_CORES_MOVE, null, pt, i);
                        AddContextSubMenuItem(itemDelete, txt, EditOptions.MENU_BED_CORES_DELETE, null, pt, i);
                    }
                }
            }
            else
            {
                AddContextMenuItem("Create New Bed Core", EditOptions.MENU_BED_CORES_NEW, null, pt);
            }
        }

        public void ScatterLayerContextMenu(ScatterLayer layer, Point3D pt)
        {
            // Edit, copy, move and delete need exactly one selected data point. Creating a point
            // is always offered.
            if (m_selection.Objects.Count == 1 && m_selection[0] is Point3D)
            {
                AddContextMenuItem("Edit Data Point", EditOptions.MENU_SCATTER_LAYER_EDIT, null, pt);
                AddContextMenuItem("Copy Selected Data Point Here", EditOptions.MENU_SCATTER_LAYER_COPY, null, pt);
                AddContextMenuItem("Move Selected Data Point Here", EditOptions.MENU_SCATTER_LAYER_MOVE, null, pt);
                AddContextMenuItem("Delete Data Point", EditOptions.MENU_SCATTER_LAYER_DELETE, null, pt);
            }
            AddContextMenuItem("Create New Data Point", EditOptions.MENU_SCATTER_LAYER_ADD, null, pt);
        }
        public void PhotoContextMenu(PhotoLayer layer, Point3D pt)
        {
            if (!layer.IsEditable)
                return;

            // A photo under the cursor replaces the selection, so the photo items act on what was
            // clicked. Otherwise the existing selection is used.
            var photoAtPoint = PhotoAt(layer, pt);
            if (photoAtPoint != null)
            {
                m_selection.Clear(false);
                m_selection.Add(photoAtPoint);
            }

            //is anything selected?
            if (m_selection.Objects.Count > 0)
            {
                //is it a photo?
                PhotoImage sel = m_selection[0] as PhotoImage;
                if (sel != null)
                {
                    //then show the menu
                    AddContextMenuItem("Move Selected Photo ...", EditOptions.MENU_PHOTO_MOVE, layer, pt);
                    // Resizing is offered only when the photo is drawn as a thumbnail and a 256
                    // map image can be produced.
                    if (sel.ShowThumbnail && sel.MapImage(256) != null)
                        AddContextMenuItem("Set Selected Photo Size ...", EditOptions.MENU_PHOTO_RESIZE, layer, pt);

                    // The toggle text names the state the photo will switch to.
                    AddContextMenuItem((sel.ShowThumbnail ? "Show Selected Photo as Marker" : "Show Selected Photo as Thumbnail"), EditOptions.MENU_PHOTO_TOGGLE_SIZE, layer, pt);
                    AddContextMenuItem("Remove Selected Photo", EditOptions.MENU_PHOTO_REMOVE, layer, pt);
                }
            }

            //then allow the user to define a new one
            AddContextMenuItem("Add Photos ...", EditOptions.MENU_PHOTO_ADD, layer, pt);
        }
        #endregion
    }
}
