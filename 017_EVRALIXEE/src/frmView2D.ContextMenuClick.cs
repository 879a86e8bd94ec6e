/*
 * Turns a choice from the 2D view's right-click menu into an edit of the model or of the selected
 * view layer, or opens a dialog or plot about the clicked object. Each menu item carries an
 * ObjectEditOptions in its Tag with the chosen option, the clicked object, any other picked
 * objects, an index and the world point where the menu was opened. The handler first collects the
 * picked grid cells, then dispatches on the option, mostly to the selected layer (cast to the kind
 * of layer that option expects) or to helper classes. Grid, connection and mask edits raise a
 * flag, and at the end the flag makes the main form refresh its model inputs.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Interfaces;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.EFDC.ViewLayers;
using DrawMode = EVRALIX.Common.Enums.DrawMode;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater, IView2DLayoutHost, IViewLayoutHost, IView2DLayerFactory, IViewLayerFactory
    {
        /// <summary>
        /// Shared Click handler for the 2D view's context-menu items. It reads everything from the
        /// clicked item's Tag, so each item wired to it must carry an ObjectEditOptions there.
        /// Options that act on cells use the picked cells, or only the clicked cell when no other
        /// cells were picked; options that act on labels, points, bed cores or ships use the
        /// current selection instead.
        /// </summary>
        private void ContextMenuItemClick(object sender, EventArgs e)
        {
            // An item that holds a submenu only opens that submenu, so clicking it must not run
            // any action.
            if (sender is ToolStripMenuItem item && item.DropDownItems.Count > 0)
                return;

            // Loop counter reused by the connection scans in the grid-cell removal case.
            int id;
            // Used as a flag in the vertical-profile case (90 means "with options") and as an out
            // target in the multiple-track-point case.
            double rotAngle = 0f;
            // Stays null unless the menu was opened on a cell. Cases that use cell.Col, cell.Row
            // or its centre therefore depend on the menu offering them only for a cell.
            Cell cell = null;
            SelectedObject selectedObject = null;
            // Set only by edits that change model input; checked after the switch to tell the main
            // form to refresh.
            bool modelIsUpdated = false;
            // The layer picked in the layer control, or null when none is picked. Most cases cast
            // it to the layer kind their option belongs to.
            Layer current = layerControl1.SelectedLayer as Layer;
            Station station = null;
            // The sender is cast straight to ToolStripMenuItem, so this handler is meant only for
            // menu items whose Tag is an ObjectEditOptions.
            ObjectEditOptions opt = ((ToolStripMenuItem)sender).Tag as ObjectEditOptions;
            // A negative index means no particular selection entry, so the bed-core cases fall
            // back to the first selected object.
            int index = (opt.Index >= 0) ? opt.Index : 0;
            // World coordinates of the spot where the menu was opened. Create, copy and move
            // options use it as the target position.
            Point3D pt = opt.Point;
            // Cells the multi-cell edits act on; filled only when the clicked object is a cell.
            List<Cell> pickedCells = new List<Cell>();
            object obj = opt.Object;
            // Only a clicked cell needs unpacking here; for any other object, cell stays null and
            // pickedCells stays empty.
            switch (obj)
            {
                case Cell clickedCell:
                    cell = clickedCell;
                    // opt.Objects holds everything picked when the menu opened, which may mix
                    // cells with other objects.
                    if (opt.Objects != null)
                    {
                        foreach (object ob in opt.Objects)
                        {
                            // Objects that are not cells are skipped.
                            if (!(ob is Cell objCell))
                                continue;
                            // A cell listed twice is kept once, so per-cell edits such as Rotate
                            // or Reverse are applied only once to it.
                            if (!pickedCells.Contains(objCell))
                                pickedCells.Add(objCell);
                        }
                    }
                    // With no other picked cells, the clicked cell alone is the target; e.g.
                    // right-clicking one unselected cell gives a list of exactly that cell.
                    if (pickedCells.Count == 0)
                        pickedCells.Add(cell);
                    break;
            }
            // Each case handles one menu option; several options share a block when they differ
            // only by a flag or a series kind.
            switch (opt.Option)
            {
                // Deactivates the picked cells and removes everything attached to them before the
                // grid drops the inactive cells.
                case EditOptions.RemoveGridCell:
                    {
                        // The cross cursor stays up while the removal runs and is set back to the
                        // default once the grid has been rebuilt.
                        Cursor = Cursors.Cross;
                        foreach (Cell pickedCell in pickedCells)
                        {
                            // Marking the cell inactive happens first; Grid.DeleteCells after the
                            // loop is what drops it from the grid.
                            pickedCell.IsActive = false;
                            // Removes the water-quality point sources whose IPS/JPS equal this
                            // cell's column/row, so no point source is left on a removed cell.
                            m_model.WQModule.psCells.RemoveAll(x => pickedCell.Col == x.IPS && pickedCell.Row == x.JPS);
                            // Boundary condition cells on this cell are removed as well.
                            BoundaryEdits.DeleteBcCell(m_model, pickedCell);

                            // Scans the north-south cell connections for one that ends at this
                            // cell.
                            for (id = 0; id < m_model.Grid.NS.Count; ++id)
                            {
                                // A connection counts as touching the cell if either its North or
                                // its South end has the cell's column and row.
                                if ((m_model.Grid.NS[id].North.Col == pickedCell.Col && m_model.Grid.NS[id].North.Row == pickedCell.Row) ||
                                    (m_model.Grid.NS[id].South.Col == pickedCell.Col && m_model.Grid.NS[id].South.Row == pickedCell.Row))
                                {
                                    // Removing inside the index loop is followed at once by break,
                                    // so the indices never shift under the running loop; the scan
                                    // ends at the first match.
                                    m_model.Grid.NS.RemoveAt(id);
                                    break;
                                }
                            }
                            // The same scan for east-west connections, checking both the East and
                            // the West end.
                            for (id = 0; id < m_model.Grid.EW.Count; ++id)
                            {
                                if ((m_model.Grid.EW[id].East.Col == pickedCell.Col && m_model.Grid.EW[id].East.Row == pickedCell.Row) ||
                                    (m_model.Grid.EW[id].West.Col == pickedCell.Col && m_model.Grid.EW[id].West.Row == pickedCell.Row))
                                {
                                    // As above, the break after RemoveAt ends the scan at the
                                    // first match.
                                    m_model.Grid.EW.RemoveAt(id);
                                    break;
                                }
                            }
                        }
                        // The point-source count is set again from the list after the removals, so
                        // NWQPS matches the number of psCells left.
                        m_model.WQModule.NWQPS = m_model.WQModule.psCells.Count;
                        // Called once after every picked cell is deactivated, so the grid is
                        // rebuilt in one pass and not once per cell.
                        m_model.Grid.DeleteCells();
                        Cursor = Cursors.Default;
                        (current as GridLayer).ReDraw();
                        // Surface layers hold parameter values per cell, so they refresh their
                        // data to the new cell set before the full redraw below.
                        foreach (Layer layer in m_layers)
                        {
                            if (layer is EE_Surface)
                                ((layer as EE_Surface) as EFDC_Layer).UpdateParameterData();
                        }
                        // Repaints the OpenGL view; the cell info label is hidden since the cell
                        // it describes may be gone.
                        glControl1.Invalidate();
                        lblCellInfo.Visible = false;
                        // Every layer is redrawn, not only the grid, because removing cells can
                        // change what any layer shows.
                        foreach (Layer layer in m_layers)
                            layer.ReDraw();
                        // The main form shows a summary of the active model, which changes with
                        // the cell count, so it is refreshed here.
                        if (m_parent is frmMain)
                        {
                            (m_parent as frmMain).UpdateActiveModelInfo();
                        }
                        // Flags the change so the main form updates its model inputs after the
                        // switch.
                        modelIsUpdated = true;
                        break;
                    }
                // Calls Rotate on each picked cell, then redraws the selected layer as a grid
                // layer.
                case EditOptions.RotateGridCell:
                    {
                        foreach (Cell pickedCell in pickedCells)
                            pickedCell.Rotate();
                        (current as GridLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // AutoRotate is called with both flags true on each picked cell, then the grid
                // layer is redrawn.
                case EditOptions.AutoRotateGridCell:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.AutoRotate(true, true);
                        }
                        (current as GridLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Calls Reverse on each picked cell and redraws the grid layer.
                case EditOptions.ReverseGridCell:
                    {
                        foreach (Cell pickedCell in pickedCells)
                            pickedCell.Reverse();
                        (current as GridLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Passes the picked cells to the grid with false; QuadrangularCells below passes
                // the same cells with true.
                case EditOptions.TriangularCells:
                    {
                        m_model.Grid.UpdateTriangularCells(pickedCells, false);
                        // All layers are redrawn because other layers draw over the cell shapes
                        // that this call changes.
                        foreach (Layer layer in m_layers)
                            layer.ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Same call as the triangular case but with true, so both options go through one
                // grid method.
                case EditOptions.QuadrangularCells:
                    {
                        m_model.Grid.UpdateTriangularCells(pickedCells, true);
                        foreach (Layer layer in m_layers)
                            layer.ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Starts a north-south connection at the clicked cell: the connector is added to
                // the connection layer, then the view switches to a line-drawing mode from the
                // cell's centre for picking the other end.
                case EditOptions.AddNSConnection:
                    {
                        ((ConnectionLayer)current).AddConnectorN(cell.Col, cell.Row);
                        // Once the connector is added at the cell, the same layer is kept in cl
                        // for the redraw below.
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        // In CONNECT_CELLS mode the following mouse input is handled as the other
                        // end of the connection.
                        m_active_mode = MouseMode.CONNECT_CELLS;
                        // m_PtNE holds the start point of the line that follows the mouse, here
                        // the cell's centre (Xc, Yc).
                        this.m_PtNE = new Point3D(cell.Xc, cell.Yc);
                        m_draw = DrawMode.Line;
                        cl.ReDraw();
                        // Every option that adds connections sets CellConnections to 3; the delete
                        // options leave it as it is.
                        m_model.Grid.ControlData.CellConnections = 3;
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // The east-west counterpart of AddNSConnection: adds the connector at the clicked
                // cell and starts the same line-drawing mode from its centre.
                case EditOptions.AddEWConnection:
                    {
                        ((ConnectionLayer)current).AddConnectorE(cell.Col, cell.Row);
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        m_active_mode = MouseMode.CONNECT_CELLS;
                        m_draw = DrawMode.Line;
                        this.m_PtNE = new Point3D(cell.Xc, cell.Yc);
                        cl.ReDraw();
                        m_model.Grid.ControlData.CellConnections = 3;
                        modelIsUpdated = true;
                        break;
                    }
                // Fills the connection layer's cell list from the current selection first;
                // AddGroupNS then groups the cells in that list, so the order of these two calls
                // matters.
                case EditOptions.AddNSGroup:
                    {
                        ((ConnectionLayer)current).Add2ListCells(m_model, m_selection);
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        cl.AddGroupNS();
                        cl.ReDraw();
                        m_model.Grid.ControlData.CellConnections = 3;
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // As for the north-south group, the selection is loaded into the layer's list
                // before AddGroupEW uses it.
                case EditOptions.AddEWGroup:
                    {
                        ((ConnectionLayer)current).Add2ListCells(m_model, m_selection);
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        cl.AddGroupEW();
                        cl.ReDraw();
                        m_model.Grid.ControlData.CellConnections = 3;
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Removes the north-south connection at the clicked cell's column and row, then
                // redraws the connection layer.
                case EditOptions.DeleteNSConnection:
                    {
                        (current as ConnectionLayer).RemoveCellNS(cell.Col, cell.Row);
                        (current as ConnectionLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Removes the east-west connection at the clicked cell's column and row, then
                // redraws the connection layer.
                case EditOptions.DeleteEWConnection:
                    {
                        (current as ConnectionLayer).RemoveCellEW(cell.Col, cell.Row);
                        (current as ConnectionLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Calls RemoveGroupNS on the connection layer with no cell argument, then redraws
                // it.
                case EditOptions.DeleteNSGroup:
                    {
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        cl.RemoveGroupNS();
                        cl.ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Calls RemoveGroupEW on the connection layer with no cell argument, then redraws
                // it.
                case EditOptions.DeleteEWGroup:
                    {
                        ConnectionLayer cl = ((ConnectionLayer)current);
                        cl.RemoveGroupEW();
                        cl.ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Passes all picked cells so the north-south connections on them are removed in
                // one call.
                case EditOptions.DeleteNSSelected:
                    {
                        (current as ConnectionLayer).RemoveSelectedNSs(pickedCells);
                        (current as ConnectionLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Passes all picked cells so the east-west connections on them are removed in one
                // call.
                case EditOptions.DeleteEWSelected:
                    {
                        (current as ConnectionLayer).RemoveSelectedEWs(pickedCells);
                        (current as ConnectionLayer).ReDraw();
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                case EditOptions.EditBlockingMask:
                    {
                        // The dialog edits the layer blocks of all picked cells. The mask layer is
                        // redrawn and the model is reported only if it closes with OK; partial
                        // masks are then on while any cell keeps a block.
                        frmLayerBlock f = new frmLayerBlock(m_model, pickedCells);
                        // The layer block dialog is centred over this view before it opens
                        // modally.
                        SetControlCenter(f);
                        // Cancelling the dialog leaves the flags, the mask layer and the
                        // model-updated state as they were.
                        if (f.ShowDialog(this) == DialogResult.OK)
                        {
                            m_model.Grid.ControlData.PartialMasksEnabled = true;
                            ClearPartialMasksIfEmpty();
                            (current as EVRALIX.EFDC.MaskLayer).ReDraw();
                            glControl1.Invalidate();
                            modelIsUpdated = true;
                        }
                        break;
                    }
                // Turns thin masks on for the model and sets a west-face mask on each picked cell.
                case EditOptions.AddWestMask:
                    {
                        // The model-wide thin-mask switch is turned on before any cell gets a mask
                        // flag.
                        m_model.Grid.ControlData.ThinMasksEnabled = true;
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedWest = true;
                        }
                        // Only a selected mask layer is refreshed: its bounds are updated before
                        // the redraw. In the add cases the model is reported as changed only
                        // inside this branch.
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                            modelIsUpdated = true;
                        }
                        glControl1.Invalidate();
                        break;
                    }
                // Turns thin masks on and sets a south-face mask on each picked cell.
                case EditOptions.AddSouthMask:
                    {
                        m_model.Grid.ControlData.ThinMasksEnabled = true;
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedSouth = true;
                        }
                        // Bounds are updated before the redraw, and here too the model is reported
                        // as changed only when the selected layer is a mask layer.
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                            modelIsUpdated = true;
                        }
                        glControl1.Invalidate();
                        break;
                    }
                // Turns thin masks on and sets both the west and south masks on each picked cell.
                case EditOptions.AddBothMasks:
                    {
                        m_model.Grid.ControlData.ThinMasksEnabled = true;
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedWest = true;
                            pickedCell.MaskedSouth = true;
                        }
                        // Same refresh and reporting as the other add-mask cases.
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                            modelIsUpdated = true;
                        }
                        glControl1.Invalidate();
                        break;
                    }
                // Clears the west-face mask flag on each picked cell; the model-wide
                // ThinMasksEnabled switch is not changed.
                case EditOptions.DeleteWestMask:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedWest = false;
                        }
                        // The mask layer is refreshed when selected; this case marks the model as
                        // changed inside this branch.
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                            modelIsUpdated = true;
                        }
                        glControl1.Invalidate();
                        break;
                    }
                // Clears the south-face mask flag on each picked cell.
                case EditOptions.DeleteSouthMask:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedSouth = false;
                        }
                        // Unlike the add cases, the model is flagged as changed below whether or
                        // not a mask layer is selected.
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                        }
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Clears both face masks on each picked cell and always flags the model as
                // changed.
                case EditOptions.DeleteBothMasks:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.MaskedWest = false;
                            pickedCell.MaskedSouth = false;
                        }
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                        }
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Clears the west-side layer blocks of each picked cell.
                case EditOptions.DeleteWestBlock:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.ClearWestMasks();
                        }
                        // Runs after all cells are cleared, so the partial-mask switch reflects
                        // the state left once every picked cell is done.
                        ClearPartialMasksIfEmpty();
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                        }
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Clears the south-side layer blocks of each picked cell.
                case EditOptions.DeleteSouthBlock:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.ClearSouthMasks();
                        }
                        // Checked once after the loop, as in the west case.
                        ClearPartialMasksIfEmpty();
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                        }
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Clears every mask of each picked cell through ClearMasks.
                case EditOptions.DeleteBothBlocks:
                    {
                        foreach (Cell pickedCell in pickedCells)
                        {
                            pickedCell.ClearMasks();
                        }
                        // After all masks are cleared, the partial-mask switch is checked so it
                        // can be turned off when no blocks remain.
                        ClearPartialMasksIfEmpty();
                        if (current != null && (current is EVRALIX.EFDC.MaskLayer))
                        {
                            EVRALIX.EFDC.MaskLayer ml = ((EVRALIX.EFDC.MaskLayer)current);
                            ml.UpdateBounds();
                            ml.ReDraw();
                        }
                        glControl1.Invalidate();
                        modelIsUpdated = true;
                        break;
                    }
                // Builds a new boundary group from all picked cells, of flow type, using the
                // selected boundary layer. None of the boundary cases below set modelIsUpdated.
                case EditOptions.AddBcGroup:
                    {
                        BoundaryEdits.AddNewBcGroup(m_parent, m_model, pickedCells.ToArray(), current as BoundaryLayer, BoundaryType.Flow);
                        break;
                    }
                // Adds a boundary cell next to the clicked cell on the selected boundary layer.
                case EditOptions.AddBcCellAdjacent:
                    {
                        BoundaryEdits.AddAdjacentBcCell(m_model, cell, current as BoundaryLayer);
                        break;
                    }
                // Opens the edit dialog for the clicked cell's boundary condition, owned by the
                // parent form.
                case EditOptions.EditBcCell:
                    {
                        BoundaryEdits.EditBcCell(m_parent, m_model, cell, current as BoundaryLayer);
                        break;
                    }
                // Opens the edit dialog for the boundary group the clicked cell belongs to.
                case EditOptions.EditBcGroup:
                    {
                        BoundaryEdits.EditBcGroup(m_parent, m_model, cell, current as BoundaryLayer);
                        break;
                    }
                // Deletes the clicked cell from its boundary condition on the selected boundary
                // layer.
                case EditOptions.DeleteBcCell:
                    {
                        BoundaryEdits.DeleteBcCell(m_model, cell, current as BoundaryLayer);
                        break;
                    }
                // The false argument keeps the group's series; DeleteBcGroupandSeries below passes
                // true.
                case EditOptions.DeleteBcGroup:
                    {
                        BoundaryEdits.DeleteBcGroups(m_model, cell, false, current as BoundaryLayer);
                        break;
                    }
                // Same call as DeleteBcGroup with true, which also deletes the group's series.
                case EditOptions.DeleteBcGroupandSeries:
                    {
                        BoundaryEdits.DeleteBcGroups(m_model, cell, true, current as BoundaryLayer);
                        break;
                    }
                // Shows the boundary groups at the clicked cell inside the MDI parent; the TSS
                // option below passes true for the same view.
                case EditOptions.ViewBcGroup:
                    {
                        BoundaryEditor.View_BCGroups(MdiParent, m_model, cell, false);
                        break;
                    }
                case EditOptions.ViewTSSBcGroup:
                    {
                        BoundaryEditor.View_BCGroups(MdiParent, m_model, cell, true);
                        break;
                    }
                // Edits the boundary group label from the clicked cell, on the selected boundary
                // layer.
                case EditOptions.EditBcLabel:
                    {
                        BoundaryEdits.EditBcGroupLabel(MdiParent, m_model, cell, current as BoundaryLayer);
                        break;
                    }
                // The three viewers below take only the MDI parent, the model and the clicked
                // cell; no layer is passed to them.
                case EditOptions.ViewBcCellLookupTable:
                    {
                        BoundaryEdits.ViewBcCellLookupTable(MdiParent, m_model, cell);
                        break;
                    }
                case EditOptions.ViewBcCellFlow:
                    {
                        BoundaryEdits.ViewBcCellFlow(MdiParent, m_model, cell);
                        break;
                    }
                case EditOptions.ViewBcGroupFlow:
                    {
                        BoundaryEdits.ViewBcGroupFlow(MdiParent, m_model, cell);
                        break;
                    }
                // Passes the menu's sender and event args on to the harmonics download routine.
                case EditOptions.DownloadOnlineDataForTidalLevel:
                    {
                        GetHarmonicsData(sender, e);
                        break;
                    }
                case EditOptions.ViewOpeningStates:
                case EditOptions.ViewOpeningHeight:
                case EditOptions.ViewOpeningWith:
                case EditOptions.ViewOpeningSill:
                    {
                        // Subtracting ViewOpeningStates turns the option into a series kind
                        // (0 state, 1 height, 2 width, 3 sill). This needs the four opening
                        // options to be consecutive enum values in the order of the case labels.
                        BoundaryEdits.ViewBcOpeningSeries(MdiParent, m_model, cell, (opt.Option - EditOptions.ViewOpeningStates));
                        break;
                    }
                // ManageControls is called with no arguments; nothing from the menu item is passed
                // on.
                case EditOptions.ManageControls:
                    {
                        ManageControls();
                        break;
                    }
                // Needs the first selected object to be an XYZ point; otherwise the option does
                // nothing.
                case EditOptions.EditXYZDataPoint:
                    {
                        if (m_selection.Objects.Count > 0 && m_selection[0] is Point3D)
                            (current as ScatterLayer).EditPoint(m_selection[0] as Point3D);
                        break;
                    }
                // Copies the first selected point to the spot where the menu was opened, pt.
                case EditOptions.CopyXYZDataPoint:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is Point3D))
                        {
                            (current as ScatterLayer).CopyPoint(m_selection[0] as Point3D, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Moves the first selected point to pt, the spot where the menu was opened.
                case EditOptions.MoveXYZDataPoint:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is Point3D))
                        {
                            (current as ScatterLayer).MovePoint(m_selection[0] as Point3D, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Creates a point at pt; no selection is needed for this option.
                case EditOptions.CreateXYZDataPoint:
                    {
                        (current as ScatterLayer).CreatePoint(pt);
                        glControl1.Invalidate();
                        break;
                    }
                // Deletes the first selected point when it is an XYZ point.
                case EditOptions.DeleteXYZDataPoint:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is Point3D))
                        {
                            (current as ScatterLayer).DeletePoint(m_selection[0] as Point3D);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Edits the first selected text label: on a boundary layer through its group, on a
                // label layer through the layer itself; on other layers nothing happens.
                case EditOptions.EditLabel:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is TextLabel))
                        {
                            if (current is BoundaryLayer)
                            {
                                // A boundary label is its group's Tag, edited with the group.
                                var repo = m_model.BoundaryConditionRepository;
                                // Searches the level, point source, WR, structure and jet groups
                                // in that order and takes the first whose Tag equals the selected
                                // label; when none matches, null is passed on.
                                BoundaryEdits.EditBcGroupLabel(MdiParent, repo.BcGroupLevel.Cast<BoundaryGroupBase>().Concat(repo.BcGroupPointSource).Concat(repo.BcGroupWR)
                                    .Concat(repo.BcGroupStruct).Concat(repo.BcGroupJet).FirstOrDefault(g => g.Tag == m_selection[0]));
                            }
                            else if (current is LabelLayer)
                                (current as LabelLayer).EditLabel(m_selection[0] as TextLabel);
                        }
                        break;
                    }
                // Copies the first selected label to pt.
                case EditOptions.CopyLabel:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is TextLabel))
                        {
                            (current as LabelLayer).CopyLabel(m_selection[0] as TextLabel, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Moves the first selected label to pt.
                case EditOptions.MoveLabel:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is TextLabel))
                        {
                            (current as LabelLayer).MoveLabel(m_selection[0] as TextLabel, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Creates a new label at pt.
                case EditOptions.CreateLabel:
                    {
                        (current as LabelLayer).CreateLabel(pt);
                        glControl1.Invalidate();
                        break;
                    }
                // After the label is deleted it is also removed from the front of the selection,
                // so the selection does not keep pointing at it.
                case EditOptions.DeleteLabel:
                    {
                        if (m_selection.Objects.Count > 0 && (m_selection[0] is TextLabel))
                        {
                            (current as LabelLayer).DeleteLabel(m_selection[0] as TextLabel);
                            m_selection.Objects.RemoveAt(0);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // One block serves both flip options and picks the horizontal or vertical flip by
                // the option.
                case EditOptions.FlipLabelHAlign:
                case EditOptions.FlipLabelVAlign:
                    {
                        // These returns end the handler early; as nothing has set modelIsUpdated,
                        // this has the same effect as break.
                        if (m_selection.Objects.Count <= 0) return;
                        TextLabel lab = m_selection[0] as TextLabel;
                        if (lab == null) return;
                        if (opt.Option == EditOptions.FlipLabelHAlign)
                            lab.FlipHorizontalAlignment();
                        else
                            lab.FlipVerticalAlignment();
                        // current may be null here, so the redraw runs only when a layer is
                        // selected.
                        current?.ReDraw();
                        glControl1.Invalidate();
                        break;
                    }
                case EditOptions.CopyCellProperties:
                    {
                        // Copy mode: Ctrl+click takes a cell's values and Ctrl+right-click pastes them.
                        ChangeMouseModeState(MouseMode.CopyCellProperties);
                        break;
                    }
                // Hides a boundary layer's label; it needs a selected text label and a selected
                // boundary layer, and otherwise returns without doing anything.
                case EditOptions.TurnOffLabel:
                    {
                        if (m_selection.Objects.Count <= 0) return;
                        TextLabel lab = m_selection[0] as TextLabel;
                        if (lab == null) return;
                        BoundaryLayer blc = current as BoundaryLayer;
                        if (blc == null) return;
                        blc.HideLabel(lab);
                        glControl1.Invalidate();
                        break;
                    }
                // Adds photos at pt when the selected layer is a photo layer; otherwise nothing
                // happens.
                case EditOptions.AddPhoto:
                    {
                        PhotoLayer pl = current as PhotoLayer;
                        if (pl == null)
                            break;
                        AddPhotosToLayer(pl, pt);
                        break;
                    }
                // Starts moving the selected photo on a photo layer.
                case EditOptions.MovePhoto:
                    {
                        PhotoLayer pl = current as PhotoLayer;
                        if (pl == null)
                            break;
                        BeginMovePhoto(pl);
                        break;
                    }
                // Resizes the selected photo on a photo layer.
                case EditOptions.SizePhoto:
                    {
                        PhotoLayer pl = current as PhotoLayer;
                        if (pl == null)
                            break;
                        SizeSelectedPhoto(pl);
                        break;
                    }
                // Toggles the thumbnail of the selected photo on a photo layer.
                case EditOptions.TogglePhotoThumbnail:
                    {
                        PhotoLayer pl = current as PhotoLayer;
                        if (pl == null)
                            break;
                        ToggleSelectedPhotoThumbnail(pl);
                        break;
                    }
                // Removes the selected photo from the photo layer.
                case EditOptions.DeletePhoto:
                    {
                        PhotoLayer pl = current as PhotoLayer;
                        if (pl == null)
                            break;
                        RemoveSelectedPhoto(pl);
                        break;
                    }
                // Loads sediment bed cores from a file into a new layer, which is then added to
                // the view and selected.
                case EditOptions.LoadSedBedCore:
                    {
                        // Any exception from the dialog, the read or the set-up is shown in an
                        // error box; when the read throws, no layer is added.
                        try
                        {
                            var od = new OpenFileDialog();
                            {
                                // Both .dat and .txt files are offered under a single filter
                                // entry.
                                od.Filter = "Sediment Bed Cores (*.dat)|*.dat;*.txt";
                                // Opens in the stored working folder; after a successful load it
                                // is set to the chosen file's folder.
                                od.InitialDirectory = FolderSettings.GetWorkingFolder("");
                                if (od.ShowDialog(this) == DialogResult.OK)
                                {
                                    // Reads the cores with the model's coordinate system into a
                                    // new view layer.
                                    EE_BedCoreViewLayer bcv = EVRALIX.BedSediment.ReadSedimentBedCores(_modelCoordSys, od.FileName, 0);
                                    // The layer is given its type and name and made selectable and
                                    // editable, so the core edit options in this menu can act on
                                    // it.
                                    bcv.Type = LayerType.BEDCORES;
                                    bcv.Name = "Sediment Bed Core";
                                    bcv.IsSelectable = true;
                                    bcv.IsEditable = true;
                                    // Edits to the layer's data go to EditSedimentBedCore, and its
                                    // view-extent requests go to the shared Layer_ViewExtent
                                    // handler.
                                    bcv.OnModifyData += new EventHandler(EditSedimentBedCore);
                                    bcv.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
                                    // When a non-default projection is in use and the file has no
                                    // spatial reference, the user is asked for the cores'
                                    // coordinate system.
                                    if (!Projection.ProjectionDefault && !bcv.IsSpatialRef)
                                    {
                                        // The dialog is seeded with the model's coordinate system
                                        // and its horizontal UTM zone and option.
                                        frmProjection frm = new frmProjection(_modelCoordSys, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option);
                                        SetControlCenter(frm);
                                        // If the dialog is cancelled, the layer keeps the
                                        // coordinate system it was read with.
                                        if (frm.ShowDialog() == DialogResult.OK)
                                            bcv.SetCoordSys(frm.CoordSys);
                                    }
                                    // The new layer is added to the view's layers and then made
                                    // the selected layer.
                                    m_layers.AddLayer(bcv, true, true);
                                    layerControl1.SelectedLayer = bcv;
                                    glControl1.Invalidate();
                                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(od.FileName));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        break;
                    }
                // The bed-core options act on the selection entry at index, which is opt.Index or
                // 0, and do nothing unless that entry exists and is a bed core.
                case EditOptions.EditSedBedCore:
                    {
                        if (m_selection.Objects.Count > index && (m_selection[index] is BedCore))
                        {
                            EVRALIX.BedSediment.EditBedCore(this, current as EE_BedCoreViewLayer, m_selection[index] as BedCore);
                        }
                        break;
                    }
                // Copies the bed core at index to pt.
                case EditOptions.CopySedBedCore:
                    {
                        if (m_selection.Objects.Count > index && (m_selection[index] is BedCore))
                        {
                            EVRALIX.BedSediment.CopyBedCore(current as EE_BedCoreViewLayer, m_selection[index] as BedCore, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Moves the bed core at index to pt.
                case EditOptions.MoveSedBedCore:
                    {
                        if (m_selection.Objects.Count > index && (m_selection[index] is BedCore))
                        {
                            EVRALIX.BedSediment.MoveBedCore(current as EE_BedCoreViewLayer, m_selection[index] as BedCore, pt);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Creates a bed core at pt on the selected bed-core layer; no selection is needed.
                case EditOptions.CreateSedBedCore:
                    {
                        Point3D ptm = pt;
                        Point3D ptu = pt;
                        (ptm.X, ptu.Y) = Cartography.Transform(_toUtm, pt.X, pt.Y);
                        EVRALIX.BedSediment.CreateBedCore(this, current as EE_BedCoreViewLayer, pt);
                        glControl1.Invalidate();
                        break;
                    }
                // Deletes the bed core at index after the user confirms.
                case EditOptions.DeleteSedBedCore:
                    {
                        if (m_selection.Objects.Count > index && (m_selection[index] is BedCore))
                        {
                            // Choosing Cancel in the confirmation returns without deleting.
                            if (DialogService.Show(Constants.DoYouWantToDeleteBedCore, EE_Config.ApplicationName(),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
                            EVRALIX.BedSediment.DeleteBedCore(current as EE_BedCoreViewLayer, m_selection[index] as BedCore);
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Three options share one method, which gets the option to tell them apart.
                case EditOptions.ViewWeightingStation:
                case EditOptions.EditWeightingStation:
                case EditOptions.ShowWindRose:
                    {
                        ShowWeightingStation(opt.Option);
                        break;
                    }
                // Needs the selected layer to be an EFDC layer and hands it over with the clicked
                // cell.
                case EditOptions.DownStreamProjection:
                    {
                        if (layerControl1.SelectedLayer is EFDC_Layer)
                        {
                            EFDC_Layer l = (EFDC_Layer)layerControl1.SelectedLayer;
                            DownStreamProjection(cell, l);
                        }
                        break;
                    }
                // Same check as above; shows the time-series contour for the clicked cell.
                case EditOptions.ViewTimeSeriesContour:
                    {
                        if (layerControl1.SelectedLayer is EFDC_Layer)
                        {
                            EFDC_Layer l = (EFDC_Layer)layerControl1.SelectedLayer;
                            ShowTimeSeriesContour(cell, l);
                        }
                        break;
                    }
                // Uses the layer control's editing layer rather than the selected one; only a 2D
                // surface layer can be interpolated.
                case EditOptions.InterpCellXYZData:
                    {
                        if (layerControl1.EditingLayer is EVRALIX.EFDC.EE_Surface)
                        {
                            // The dialog gets the surface, all view layers and the current
                            // selection; the surface is redrawn only if it closes with OK.
                            frmInterpData frm = new frmInterpData((EE_Surface)layerControl1.EditingLayer, m_layers, m_selection);
                            SetControlCenter(frm);
                            if (frm.ShowDialog(this) == DialogResult.OK)
                            {
                                ((EE_Surface)layerControl1.EditingLayer).ReDraw();
                                glControl1.Invalidate();
                            }
                        }
                        else
                        {
                            DialogService.Show("Interpolation is implemented for a 2D layer only!");
                        }
                        break;
                    }
                // Writes the selected cells to an XYZ file with values taken from the selected
                // layer, read as a scalar field.
                case EditOptions.ExportCellXYZFile:
                    {
                        // A failed cast of the selected layer or a write error is caught and shown
                        // in the error box.
                        try
                        {
                            var sd = new SaveFileDialog();
                            // One filter entry covers the four scatter extensions.
                            sd.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat";
                            sd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                            if (sd.ShowDialog(this) == DialogResult.OK)
                            {
                                // The selected layer is cast to EE_Surface and then read as a
                                // scalar field layer to supply the exported values.
                                m_selection.ExportSelection(sd.FileName, (EVRALIX.EFDC.FieldData.IScalarFieldLayer)((EE_Surface)layerControl1.SelectedLayer));
                                // On success the working folder is set to the file's folder for
                                // the next dialog.
                                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sd.FileName));
                            }
                        }
                        catch (Exception ex)
                        {
                            DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        break;
                    }
                // Builds a polygon from the selected cells.
                case EditOptions.CreateCellPolyline:
                    {
                        GeneratePolygonFromSelectedCells();
                        break;
                    }
                // Opens the cell property editor for the whole current selection.
                case EditOptions.EditCellProperties:
                    {
                        EditCellProperties(m_selection);
                        break;
                    }
                // The Options variant sets rotAngle to 90, which is passed on as true; the plain
                // variant passes false.
                case EditOptions.ViewVerticalProfilePlot:
                case EditOptions.ViewVerticalProfilePlotOptions:
                    {
                        // Plots only when the selected layer is an EFDC layer and the parent is
                        // the main form.
                        if (current is EFDC_Layer vl && m_parent is frmMain parent)
                        {
                            rotAngle = ((opt.Option == EditOptions.ViewVerticalProfilePlotOptions) ? 90 : 0);
                            // A null time tells the plot to follow the global time; otherwise it
                            // uses this view's time control value.
                            DateTime? t = (timeControl1.UseGlobal) ? null : timeControl1.Value;
                            // PlotCells(cell) builds the list of cells to plot starting from the
                            // clicked cell.
                            parent.PlotVerticalProfileAt(vl, PlotCells(cell), (rotAngle > 0), t);
                        }
                        break;
                    }
                // Draws the velocity rose for the clicked cell.
                case EditOptions.ViewRosePlot:
                    {
                        VelocityRose_Plot(cell);
                        break;
                    }
                // The plain and Options variants differ only by the bool passed to the plot.
                case EditOptions.ViewTimeSeriesPlot:
                case EditOptions.ViewTimeSeriesPlotOptions:
                    {
                        if (current is EFDC_Layer il && m_parent is frmMain parent)
                        {
                            parent.PlotTimeSeriesAt(il, PlotCells(cell), (opt.Option == EditOptions.ViewTimeSeriesPlotOptions));
                        }
                        break;
                    }
                // Opens the ship editor for the selected ship on either a ship track layer or a
                // prop wash mesh layer.
                case EditOptions.ViewShipTrack:
                    {
                        // Returns unless the first selection entry is a SelectedObject; the casts
                        // below rely on that check.
                        if (!m_selection.IsSelectionObject(0)) return;
                        if (current is ShipTrackLayer stl)
                        {
                            // For ships, the SelectedObject's Objects is an object array whose
                            // first element is the ShipInfo.
                            selectedObject = (SelectedObject)m_selection[0];
                            EVRALIX.EFDC.ShipInfo ship = (EVRALIX.EFDC.ShipInfo)((object[])selectedObject.Objects)[0];
                            // A false result from EditShip skips the redraw and repaint.
                            if (!(current as ShipTrackLayer).EditShip(ship))
                                break;
                            stl.ReDraw();
                            glControl1.Invalidate();
                        }
                        else if (current is PropWashMeshLayer pwl)
                        {
                            selectedObject = (SelectedObject)m_selection[0];
                            EVRALIX.EFDC.ShipInfo ship = (EVRALIX.EFDC.ShipInfo)((object[])selectedObject.Objects)[0];
                            // Same flow as for the track layer: when EditShip returns false, the
                            // layer is not redrawn.
                            if (!(current as PropWashMeshLayer).EditShip(ship))
                                break;
                            pwl.ReDraw();
                            glControl1.Invalidate();
                        }
                        break;
                    }
                // Stores the selected ship as the focus object and moves the view to it.
                case EditOptions.SetFocusingObject:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        selectedObject = (SelectedObject)m_selection[0];
                        EVRALIX.EFDC.ShipInfo ship = (EVRALIX.EFDC.ShipInfo)((object[])selectedObject.Objects)[0];
                        m_focusingObject = ship;
                        // A null ship leaves focusing off and skips FocusOnObject.
                        if (m_focusingObject == null) break;
                        FocusOnObject();
                        glControl1.Invalidate();
                        break;
                    }
                // Clearing the focus object stops the view from following it.
                case EditOptions.UnsetFocusingObject:
                    {
                        this.m_focusingObject = null;
                        break;
                    }
                // Deletes the selected ship's track on the selected ship track layer.
                case EditOptions.DeleteShipTrack:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        DeleteShipTrack((ShipTrackLayer)current, (SelectedObject)m_selection[0]);
                        break;
                    }
                // Deletes the selected ship on the selected ship track layer.
                case EditOptions.DeleteShip:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        DeleteShip((ShipTrackLayer)current, (SelectedObject)m_selection[0]);
                        break;
                    }
                // Inserts one track point near pt, selects it, and records the insert for undo.
                case EditOptions.InsertSingleTrackPoint:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        ShipTrackLayer stl = (ShipTrackLayer)current;
                        selectedObject = (SelectedObject)m_selection[0];
                        EVRALIX.EFDC.ShipInfo ship = (EVRALIX.EFDC.ShipInfo)((object[])selectedObject.Objects)[0];
                        // Converts the pick tolerance, held in view units, into a distance in
                        // world units for finding the nearest track segment.
                        float dist = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
                        ShipTrack fTrack = null;
                        int fPoint = -1;
                        // Returns the new point and, through the out values, the track and point
                        // index it was found on; a null point or track ends the option.
                        ShipTrackPoint tp = stl.InsertSingleTrackPoint(ship, pt, dist, selectedObject.Indices, out fTrack, out fPoint);
                        if (tp == null || fTrack == null) break;
                        // The selection is replaced by a SelectedObject for the new point, whose
                        // position in its track is found with IndexOf.
                        selectedObject = new SelectedObject(ObjectType.SHIP_TRACK_POINT, stl, ship, selectedObject.Indices[0], fTrack, fPoint, tp, fTrack.track.IndexOf(tp), 0, tp.x, tp.y);
                        // The selection is cleared without a refresh before the new point is
                        // added, so it holds exactly one object.
                        m_selection.Clear(false);
                        m_selection.Add(selectedObject);
                        stl.ReDraw();
                        // Updates the cell info display for the new selection.
                        GetCellInfo(true);
                        // The undo label shows the point and track numbers one-based, e.g.
                        // Indices[2] = 4 and Indices[1] = 0 give "#5 track #1 of" the ship.
                        string message = string.Format("#{0} track #{1} of {2}", selectedObject.Indices[2] + 1, selectedObject.Indices[1] + 1, ((object[])selectedObject.Objects)[0] as EVRALIX.EFDC.ShipInfo);
                        //save undo redo manager
                        if (m_UndoRedo != null)
                            m_UndoRedo.SaveUndoRedo(selectedObject.Layer, selectedObject.Indices, (int)EditOptions.InsertSingleTrackPoint, message);

                        glControl1.Invalidate();
                        break;
                    }
                // Inserts a user-given number of equally spaced points between the track point
                // found near pt and the one after it.
                case EditOptions.InsertMultipleTrackPoints:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        ShipTrackLayer stl = (ShipTrackLayer)current;
                        selectedObject = (SelectedObject)m_selection[0];
                        EVRALIX.EFDC.ShipInfo ship = (EVRALIX.EFDC.ShipInfo)((object[])selectedObject.Objects)[0];
                        float dist = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
                        ShipTrack fTrack = null;
                        int fPoint = -1;
                        // Finds the track and the point near pt; the returned index fPoint2 is the
                        // first point of the pair to fill between.
                        int fPoint2 = stl.FindTrackPoint(ship, pt, dist, out fTrack, out fPoint, out rotAngle); //rotAngle is not used here
                        // Returns when no track point is near pt.
                        if (fTrack == null || fPoint2 < 0) return;
                        // tp2 and tp3 are the two neighbouring points the new points go between.
                        ShipTrackPoint tp2 = fTrack.track[fPoint2];
                        ShipTrackPoint tp3 = fTrack.track[fPoint2 + 1];
                        // Default offered in the input box.
                        int number = 2;
                        // Track times are in days, so times 24 times 60 gives minutes; e.g. a
                        // difference of 0.01 days is shown as 14.400 minutes.
                        InputBoxResult ret = InputBox.Show(string.Format("The time difference between two track points is {0:F3} minutes.", (tp3.t - tp2.t) * 24 * 60) +
                            string.Format("\nThe distance between two track points is {0:F2} meters.", tp2.Distance(tp3.x, tp3.y)) +
                            "\nHow many equidistant interpolated points do you want to insert between these two points?", "Insert multiple track points", number.ToString());
                        // Cancel or text that is not an integer ends the option without changes.
                        if (ret.ReturnCode != DialogResult.OK || !int.TryParse(ret.Text, out number))
                            return;
                        // Zero or a negative count also ends it.
                        if (number <= 0)
                            return; // Not proper input;
                        // Inserts the points and returns the one that is selected next.
                        ShipTrackPoint tpn = stl.InsertMultipleTrackPoints(ship, fTrack, fPoint, fPoint2, number, selectedObject.Indices);
                        // The new selection points at index fPoint2 + 1, the slot right after tp2.
                        selectedObject = new SelectedObject(ObjectType.SHIP_TRACK_POINT, stl, ship, selectedObject.Indices[0], fTrack, fPoint, tpn, fPoint2 + 1, 0, tpn.x, tpn.y);
                        m_selection.Clear(false);
                        m_selection.Add(selectedObject);
                        stl.ReDraw();
                        GetCellInfo(true);
                        // Same one-based undo label as for a single insert.
                        string message = string.Format("#{0} track #{1} of {2}", selectedObject.Indices[2] + 1, selectedObject.Indices[1] + 1, ((object[])selectedObject.Objects)[0] as EVRALIX.EFDC.ShipInfo);
                        //save undo redo manager
                        if (m_UndoRedo != null)
                            m_UndoRedo.SaveUndoRedo(selectedObject.Layer, selectedObject.Indices, (int)EditOptions.InsertMultipleTrackPoints, message);

                        glControl1.Invalidate();
                        break;
                    }
                // Deletes the selected track point through the shared helper.
                case EditOptions.DeleteTrackPoint:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        DeleteTrackPoint((ShipTrackLayer)current, (SelectedObject)m_selection[0]);
                        break;
                    }
                // Breaks the track at the selected point.
                case EditOptions.BreakTrackPoint:
                    {
                        if (!m_selection.IsSelectionObject(0)) return;
                        BreakShipTrack((ShipTrackLayer)current, (SelectedObject)m_selection[0]);
                        break;
                    }
                // For the calibration options the clicked object is the Station.
                case EditOptions.CalibSettings:
                    {
                        station = (Station)opt.Object;
                        // The dialog gets the model, the station and the station's type.
                        frmCalibParams frm = new frmCalibParams(m_model, station, station.Type);
                        // Centred on and owned by the parent form, not this view.
                        EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                        frm.ShowDialog(m_parent);
                        break;
                    }
                // These five plot options share one call that takes the option to pick the plot.
                case EditOptions.CalibTimeSeries:
                case EditOptions.CalibCorrelation:
                case EditOptions.CalibVertProfile:
                case EditOptions.CalibCruiseProfile:
                case EditOptions.CalibCruiseLine:
                    {
                        CalibPlots.Calib_StationPlots(m_parent, m_model, (Station)opt.Object, opt.Option);
                        break;
                    }
                // Exports the selected drifters from the LPT layer; without a clicked object,
                // nothing is exported.
                case EditOptions.ExportSelectedDrifter:
                    {
                        LPTLayer lptl = (LPTLayer)current;
                        if (opt.Object == null)
                            break;
                        // The whole selection list is passed, with null as the second argument.
                        lptl.ExportSelectedDrifter((List<object>)m_selection.Objects, null);
                        break;
                    }
                // Copies pt to the clipboard as tab-separated text, e.g. "512.5\t1023.75", so it
                // pastes as two spreadsheet cells.
                case EditOptions.GetCoordinates:
                    {
                        System.Windows.Forms.Clipboard.SetData("Text", string.Format("{0}\t{1}", pt.X, pt.Y));
                        DialogService.Show("Coordinates have been copied to clipboard.");
                        break;
                    }
            }
            // Only edits that set the flag reach this point with it raised; the main form then
            // refreshes its model inputs from this view.
            if (modelIsUpdated)
            {
                if ((m_parent as frmMain) != null)
                    (m_parent as frmMain).UpdateModelInput(this, e);
            }
        }
    }
}
