using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Windowing.Common;
using OpenTK.WinForms;

using EVRALIX;
using EVRALIX.Interfaces;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.EFDC.BoundaryConditions;

using ParameterSource = EVRALIX.Interfaces.IFormInputUpdater.ParameterSource;
using Encoder = System.Drawing.Imaging.Encoder;
using Cartography = EVRALIX.Cartography;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        #region Context menu click event handler
        /// <summary>
        /// Handles every leaf item of the 2D view's context menu. Each item's Tag must be an
        /// ObjectEditOptions carrying the option, the clicked object, the picked point and an
        /// index. Branches that edit the grid, connectors or masks set the changed flag, and only
        /// those branches make the main form refresh the model input at the end.
        /// </summary>
        void ContextMenuItemClick(object sender, EventArgs e)
        {
            // Items that open a submenu also raise Click. They return here before the Tag cast,
            // because they do not carry an ObjectEditOptions.
            ToolStripMenuItem t = sender as ToolStripMenuItem;
            if (t != null && t.DropDownItems.Count > 0)
                return;

            EFDC.Cell c = null;
            EVRALIX.Common.SystemHelpers.SelectedObject os = null;
            object l = layerControl1.SelectedLayer;

            bool changed = false;
            string coordCalib = "Coordinates have been copied to clipboard.";

            EFDC.Station station = null;
            // This cast throws if the sender is not a ToolStripMenuItem or if its Tag is not an
            // ObjectEditOptions. Only leaf items built with a Tag may be wired to this handler.
            ObjectEditOptions eo = (ObjectEditOptions)(sender as ToolStripMenuItem).Tag;
            int index = eo.Index;
            // A negative index is clamped to 0. The sediment core branches then read the first
            // selected object, so a negative index never reaches the selection lookup.
            if (index < 0)
                index = 0;
            // Point3D is a class, so pt_i refers to the same point as eo.Point. The
            // CreateSedBedLoc branch transforms it in place, which also changes the point held by
            // the Tag.
            Point3D pt_i = eo.Point;
            List<EFDC.Cell> cells = new List<EFDC.Cell>();
            object obj = eo.Object;

            #region Set cell
            // The working cell list is built only when the clicked object is a cell. For any other
            // object it stays empty, and cell-based branches then loop over nothing. Branches that
            // use c directly would dereference null.
            if (obj is EFDC.Cell)
            {
                c = obj as EFDC.Cell;
                if (eo.Objects != null)
                {
                    foreach (object o in eo.Objects)
                    {
                        // Non-cell objects in the multi-selection are skipped, and duplicates are
                        // dropped. A cell toggled twice would otherwise be processed twice.
                        if (o is EFDC.Cell && !cells.Contains(o as EFDC.Cell))
                            cells.Add(o as EFDC.Cell);
                    }
                }
                // If the selection held no cells, the clicked cell alone is the target, so cell
                // commands still work on a single right-clicked cell.
                if (cells.Count == 0) cells.Add(c);
            }
            #endregion

            switch (eo.Option)
            {
                case EditOptions.SetActiveCell:
                    EFDC.Cell defining_cell = null;
                    foreach (EFDC.Cell cell in cells)
                    {
                        if (!cell.IsActive)
                        {
                            cell.IsActive = true;
                            // The grid is told about each newly activated cell. Cells that were
                            // already active are skipped, so they are not added to the grid a
                            // second time.
                            m_model.Grid.AddCell(cell.Col, cell.Row, ref defining_cell);
                        }
                    }
                    (l as EFDC.GridLayer).ReDraw();
                    // Surface layers are redrawn after the grid changes, so their display matches
                    // the new set of active cells.
                    foreach (Layer cl in m_layers)
                    {
                        if (cl is EFDC.EE_Surface)
                            (cl as EFDC.EE_Surface).ReDraw();
                    }
                    glControl1.Invalidate();
                    if (m_parent is frmMain)
                        (m_parent as frmMain).UpdateActiveModelInfo();
                    changed = true;
                    break;
                case EditOptions.SetBlockCell:
                    // The cross cursor stays up while the blocking work runs, and it is reset once
                    // the grid has been rebuilt.
                    Cursor = Cursors.Cross;
                    foreach (EFDC.Cell cell in cells)
                    {
                        cell.IsActive = false;
                        // Blocked cells cannot keep water-quality point sources. The sources are
                        // matched on I = Col and J = Row.
                        m_model.WQModule.psCells.RemoveAll(o => (o.I == cell.Col && o.J == cell.Row));
                        EE_Boundary.DeleteBcCell(m_model, cell);

                        // Each inner loop removes only the first connector that touches the cell
                        // and then breaks. A second north-south or east-west connector on the same
                        // cell would stay in the list.
                        for (int i = 0; i < m_model.Grid.NS.Count; i++)
                        {
                            if ((m_model.Grid.NS[i].North.Col == cell.Col && m_model.Grid.NS[i].North.Row == cell.Row)
                                || (m_model.Grid.NS[i].South.Col == cell.Col && m_model.Grid.NS[i].South.Row == cell.Row))
                            {
                                m_model.Grid.NS.RemoveAt(i);
                                break;
                            }
                        }
                        for (int i = 0; i < m_model.Grid.EW.Count; i++)
                        {
                            if ((m_model.Grid.EW[i].East.Col == cell.Col && m_model.Grid.EW[i].East.Row == cell.Row)
                                || (m_model.Grid.EW[i].West.Col == cell.Col && m_model.Grid.EW[i].West.Row == cell.Row))
                            {
                                m_model.Grid.EW.RemoveAt(i);
                                break;
                            }
                        }
                    }

                    // The point source count is synced to the list after the removals. For
                    // example, if 5 sources drop to 3 after two cells are blocked, NWQPS becomes
                    // 3.
                    m_model.WQModule.NWQPS = m_model.WQModule.psCells.Count;
                    // Cells are deleted only after their point sources, boundary cells and
                    // connectors have been detached. The boundary tables are then rebuilt against
                    // the reduced grid.
                    m_model.Grid.DeleteCells();
                    EE_BoundaryDataEdit.UpdateBC(m_model);

                    Cursor = Cursors.Default;
                    (l as EFDC.GridLayer).ReDraw();
                    foreach (Layer cl in m_layers)
                    {
                        // Surfaces refresh their parameter data here, not just their drawing,
                        // because the set of cells they sample has changed.
                        if (cl is EFDC.EE_Surface)
                            (cl as EFDC.EE_Surface).UpdateParameterData();
                    }
                    glControl1.Invalidate();
                    // The cell info label is hidden because the cell it described may no longer be
                    // active.
                    lblCellInfo.Visible = false;
                    foreach (Layer cl in m_layers)
                        cl.ReDraw();
                    if (m_parent is frmMain)
                        (m_parent as frmMain).UpdateActiveModelInfo();
                    changed = true;
                    break;
                case EditOptions.Rotate90:
                    foreach (EFDC.Cell cell in cells)
                        cell.Rotate();
                    (l as EFDC.GridLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.AlignRotate:
                    foreach (EFDC.Cell cell in cells)
                        cell.AutoRotate(true, true);
                    (l as EFDC.GridLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.ReverseCell:
                    foreach (EFDC.Cell cell in cells)
                        cell.Reverse();
                    (l as EFDC.GridLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.SplitCell:
                    // The second argument selects the operation: false splits the cells, and
                    // SpliceCell passes true. Every layer is redrawn because the cell geometry
                    // changes.
                    m_model.Grid.UpdateTriangularCells(cells, false);
                    foreach (Layer ly in m_layers)
                        ly.ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.SpliceCell:
                    m_model.Grid.UpdateTriangularCells(cells, true);
                    foreach (Layer ly in m_layers)
                        ly.ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;

                /* Menu items for Connection Layer */
                case EditOptions.AddConnectionN:
                    (l as EFDC.ConnectionLayer).AddConnectorN(c.Col, c.Row);
                    EFDC.ConnectionLayer cl2 = l as EFDC.ConnectionLayer;
                    // The view enters connector-drawing mode, anchored at the clicked cell's
                    // centre. The following mouse moves then draw a line from m_PtNE.
                    m_active_mode = MouseMode.AddNSConnector;
                    m_PtNE = new Point3D(c.Xc, c.Yc, 0.0);
                    m_draw = DrawMode.Line;
                    cl2.ReDraw();
                    // ISPGNS is set to 3 by every branch that adds a connector.
                    m_model.Grid.ISPGNS = 3;
                    glControl1.Invalidate();
                    changed = true;
                    break;
                // This branch also sets MouseMode.AddNSConnector, and it does not invalidate the
                // GL control.
                case EditOptions.AddConnectionE:
                    (l as EFDC.ConnectionLayer).AddConnectorE(c.Col, c.Row);
                    EFDC.ConnectionLayer cl2_ = l as EFDC.ConnectionLayer;
                    m_active_mode = MouseMode.AddNSConnector;
                    m_draw = DrawMode.Line;
                    m_PtNE = new Point3D(c.Xc, c.Yc, 0.0);
                    cl2_.ReDraw();
                    m_model.Grid.ISPGNS = 3;
                    changed = true;
                    break;
                case EditOptions.AddNorthSouthEW:
                    (l as EFDC.ConnectionLayer).Add2ListCells(m_model, m_selection);
                    EFDC.ConnectionLayer gl3 = l as EFDC.ConnectionLayer;
                    gl3.AddGroupNS();
                    gl3.ReDraw();
                    m_model.Grid.ISPGNS = 3;
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.AddEastWestEW:
                    (l as EFDC.ConnectionLayer).Add2ListCells(m_model, m_selection);
                    EFDC.ConnectionLayer gl4 = l as EFDC.ConnectionLayer;
                    gl4.AddGroupEW();
                    gl4.ReDraw();
                    m_model.Grid.ISPGNS = 3;
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.RemoveNorthSouth:
                    (l as EFDC.ConnectionLayer).RemoveCellNS(c.Col, c.Row);
                    (l as EFDC.ConnectionLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.RemoveEastWest:
                    (l as EFDC.ConnectionLayer).RemoveCellEW(c.Col, c.Row);
                    (l as EFDC.ConnectionLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.RemoveNorthSouthEW:
                    EFDC.ConnectionLayer gl5 = l as EFDC.ConnectionLayer;
                    gl5.RemoveGroupNS();
                    gl5.ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.RemoveEastWestEW:
                    EFDC.ConnectionLayer gl6 = l as EFDC.ConnectionLayer;
                    gl6.RemoveGroupEW();
                    gl6.ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.ClipNorthSouth:
                    (l as EFDC.ConnectionLayer).RemoveSelectedNSs(cells);
                    (l as EFDC.ConnectionLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.ClipEastWest:
                    (l as EFDC.ConnectionLayer).RemoveSelectedEWs(cells);
                    (l as EFDC.ConnectionLayer).ReDraw();
                    glControl1.Invalidate();
                    changed = true;
                    break;
                // Menu item for Mask Layer
                case EditOptions.Layer_Block:
                    // The dialog can send a cell to ShowWorkingCell while it is open, so the view
                    // can point it out. The mask is redrawn only when the dialog is accepted with
                    // OK.
                    EFDC.frmLayerBlock f = new EFDC.frmLayerBlock(m_model, cells);
                    f.OnShowCell += new EventHandler(ShowWorkingCell);
                    EVRALIX.Common.Utilities.SetControlCenter(this, f);
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        (l as EFDC.MaskLayer).ReDraw();
                        glControl1.Invalidate();
                        changed = true;
                    }
                    break;
                case EditOptions.Maskl_setWestJS:
                    // Setting any mask switches masking on for the grid through ISMASK = 1. The
                    // clear branches leave ISMASK unchanged.
                    m_model.Grid.ISMASK = 1;
                    foreach (EFDC.Cell cell in cells)
                        cell.MaskedWest = true;
                    // The mask bounds are recomputed before the redraw, because the set of masked
                    // faces has changed.
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                        changed = true;
                    }
                    glControl1.Invalidate();
                    break;
                case EditOptions.Maskl_setSouthSN:
                    m_model.Grid.ISMASK = 1;
                    foreach (EFDC.Cell cell in cells)
                        cell.MaskedSouth = true;
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                        changed = true;
                    }
                    glControl1.Invalidate();
                    break;
                case EditOptions.Mask_setBoth:
                    m_model.Grid.ISMASK = 1;
                    foreach (EFDC.Cell cell in cells)
                    {
                        cell.MaskedWest = true;
                        cell.MaskedSouth = true;
                    }
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                        changed = true;
                    }
                    glControl1.Invalidate();
                    break;
                // The clear branches differ in when changed is set. Mask_clearWest flags a change
                // only when the selected layer is a MaskLayer, and the later clear branches always
                // flag it.
                case EditOptions.Mask_clearWest:
                    foreach (EFDC.Cell cell in cells)
                        cell.MaskedWest = false;
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                        changed = true;
                    }
                    glControl1.Invalidate();
                    break;
                case EditOptions.Mask_clearSouth:
                    foreach (EFDC.Cell cell in cells)
                        cell.MaskedSouth = false;
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                    }
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.Mask_clearBoth:
                    foreach (EFDC.Cell cell in cells)
                    {
                        cell.MaskedWest = false;
                        cell.MaskedSouth = false;
                    }
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                    }
                    glControl1.Invalidate();
                    changed = true;
                    break;
                // ClearWestMasks, ClearSouthMasks and ClearMasks are per-cell methods. They are
                // separate from setting the single MaskedWest or MaskedSouth flag to false.
                case EditOptions.Mask_clearWestAll:
                    foreach (EFDC.Cell cell in cells)
                        cell.ClearWestMasks();
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                    }
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.Mask_clearSouthAll:
                    foreach (EFDC.Cell cell in cells)
                        cell.ClearSouthMasks();
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                    }
                    glControl1.Invalidate();
                    changed = true;
                    break;
                case EditOptions.Mask_clearBothAll:
                    foreach (EFDC.Cell cell in cells)
                        cell.ClearMasks();
                    if (l != null && l is EFDC.MaskLayer)
                    {
                        EFDC.MaskLayer ml = l as EFDC.MaskLayer;
                        ml.UpdateBounds();
                        ml.ReDraw();
                    }
                    glControl1.Invalidate();
                    changed = true;
                    break;

                // Menu items for BC Layer
                case EditOptions.Bc_AddNewGroup:
                    // If adding the group fails, the last label on the boundary layer is removed,
                    // on the basis that the attempt left one behind. The list must not be empty at
                    // that point.
                    if (!EE_Boundary.AddNewBcGroup(m_parent, m_model, cells.ToArray(), new EventHandler(ShowWorkingCell), l as EFDC.BoundaryLayer, BoundaryType.FLOW))
                    {
                        EFDC.BoundaryLayer _l = l as EFDC.BoundaryLayer;
                        _l.Labels.Remove(_l.Labels[_l.Labels.Count - 1]);
                    }
                    else
                    {
                        if (l != null && l is EFDC.BoundaryLayer)
                            (l as EFDC.BoundaryLayer).ReDraw();
                        glControl1.Invalidate();
                        ((m_manager.ActiveModel as EFDC.Model).Form as frmModelControl).UpdateMenu();
                    }
                    break;
                case EditOptions.Bc_AddAdjacentCell:
                    EE_Boundary.AddAdjacentBcCell(m_model, c, new EventHandler(ShowWorkingCell));
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    break;
                case EditOptions.Bc_EditCell:
                    EE_Boundary.EditBcCell(m_parent, m_model, c, new EventHandler(ShowWorkingCell));
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    ((m_manager.ActiveModel as EFDC.Model).Form as frmModelControl).UpdateMenu();
                    break;
                case EditOptions.Bc_EditGroup:
                    EE_Boundary.EditBcGroup(m_parent, m_model, c, new EventHandler(ShowWorkingCell));
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    ((m_manager.ActiveModel as EFDC.Model).Form as frmModelControl).UpdateMenu();
                    break;
                case EditOptions.Bc_DeleteCell:
                    // The selection is passed along with the clicked cell. The boundary tables are
                    // rebuilt after the delete.
                    EE_Boundary.DeleteBcCell(m_model, m_selection, c);
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    EE_BoundaryDataEdit.UpdateBC(m_manager.ActiveModel as EFDC.Model);
                    break;
                case EditOptions.Bc_DeleteGroup:
                    // A non-empty selection takes precedence over the clicked cell. The third
                    // argument is false here and true in Bc_DeleteSelGroup, and that is the only
                    // difference between the two branches.
                    if (m_selection != null && m_selection.Count > 0)
                        EE_Boundary.DeleteBcGroup(m_model, m_selection, false);
                    else
                        EE_Boundary.DeleteBcGroup(m_model, c, false, false);
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    EE_BoundaryDataEdit.UpdateBC(m_manager.ActiveModel as EFDC.Model);
                    break;
                case EditOptions.Bc_DeleteSelGroup:
                    if (m_selection != null && m_selection.Count > 0)
                        EE_Boundary.DeleteBcGroup(m_model, m_selection, true);
                    else
                        EE_Boundary.DeleteBcGroup(m_model, c, false, true);
                    if (l != null && l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    EE_BoundaryDataEdit.UpdateBC(m_manager.ActiveModel as EFDC.Model);
                    break;
                case EditOptions.Bc_FavoriteGroups:
                    EE_Boundary.View_BCGroups(MdiParent, m_model, c, false);
                    break;
                case EditOptions.Bc_CoreGroups:
                    EE_Boundary.View_BCGroups(MdiParent, m_model, c, true);
                    break;
                case EditOptions.Bc_EditGroupLabel:
                    EE_Boundary.EditBcGroupLabel(MdiParent, m_model, c);
                    if (l is EFDC.BoundaryLayer)
                        (l as EFDC.BoundaryLayer).ReDraw();
                    glControl1.Invalidate();
                    break;
                case EditOptions.Bc_BoundaryData:
                    // Only structure boundary cells have lookup table data. Any other boundary
                    // type, or no boundary at all, makes this item do nothing.
                    BcStructCell bc_struct = m_model.FindBCCell(c) as BcStructCell;
                    if (bc_struct == null)
                        break;
                    // The structure's NQCTLQ picks which entry of FLOWTABLE is shown.
                    EE_BoundaryDataEdit.ViewBoundaryLookupTableDataSeries(MdiParent, m_model, m_model.FLOWTABLE, bc_struct.NQCTLQ);
                    break;
                case EditOptions.Bc_ViewCell:
                    EE_Boundary.View_BC_Flow_Cell(MdiParent, m_model, c);
                    break;
                case EditOptions.Bc_ViewGroup:
                    EFDC.BoundaryConditions.BoundaryCell bc_cell = m_model.FindBCCell(c);
                    if (bc_cell == null)
                    {
                        DialogService.Show("Could not find BC cell.");
                        break;
                    }
                    EE_Boundary.View_BC_Group_Flow(MdiParent, m_model, bc_cell.Group);
                    break;
                case EditOptions.Bc_ViewInterp:
                    EE_Boundary.View_BC_Flow_Cell(MdiParent, m_model, c);
                    break;
                case EditOptions.Bc_GetHarmonics:
                    GetHarmonicsData(sender, e);
                    break;
                case EditOptions.Bc_ViewHarmonicTSCell:
                case EditOptions.Bc_ViewHarmonicHSCell:
                case EditOptions.Bc_ViewHarmonicQSCell:
                    EFDC.BoundaryConditions.BoundaryCell bc_cell_ = m_model.FindBCCell(c);
                    if (bc_cell_ == null)
                    {
                        DialogService.Show("Could not find BC cell.");
                        break;
                    }
                    // The three harmonic options map to 0, 1 and 2 by subtracting from the TS
                    // option. For example, HS gives 1, provided the enum keeps TS, HS and QS
                    // consecutive and in that order.
                    EE_Boundary.View_BC_HSGroup(MdiParent, m_model, bc_cell_.Group, (int)eo.Option - (int)EditOptions.Bc_ViewHarmonicTSCell);
                    break;
                case EditOptions.Bc_AddBcType:
                    ManageControls();
                    break;

                /* Menu items for Scatter Layer */
                case EditOptions.AddTextLabel:
                    DialogService.Show("Not yet implemented!");
                    break;
                case EditOptions.EditTextLabel:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is Point3D)
                    {
                        (l as ScatterLayer).EditPoint(m_selection[0] as Point3D);
                    }
                    break;
                case EditOptions.CopyPoint:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is Point3D)
                    {
                        (l as ScatterLayer).CopyPoint(m_selection[0] as Point3D, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.MovePoint:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is Point3D)
                    {
                        (l as ScatterLayer).MovePoint(m_selection[0] as Point3D, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.CreatePoint:
                    (l as ScatterLayer).CreatePoint(pt_i, 0f);
                    glControl1.Invalidate();
                    break;
                case EditOptions.DeletePoint:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is Point3D)
                    {
                        (l as ScatterLayer).DeletePoint(m_selection[0] as Point3D);
                        glControl1.Invalidate();
                    }
                    break;
                
                /* Menu items for Label Layer */
                case EditOptions.CreateLabel:
                    DialogService.Show("Not yet implemented!");
                    break;
                case EditOptions.EditLabel:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        if (l is LabelLayer)
                            (l as LabelLayer).EditLabel(m_selection[0] as TextLabel);
                        // This branch calls EditLabel through a LabelLayer cast on a
                        // BoundaryLayer. The cast succeeds only if BoundaryLayer derives from
                        // LabelLayer; otherwise the result is null.
                        if (l is EFDC.BoundaryLayer && (l as LabelLayer).EditLabel(m_selection[0] as TextLabel))
                        {
                        }
                    }
                    break;
                case EditOptions.CopyLabel:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (l as LabelLayer).CopyLabel(m_selection[0] as TextLabel, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.MoveLabel:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (l as LabelLayer).MoveLabel(m_selection[0] as TextLabel, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.CreateLabelPoint:
                    (l as LabelLayer).CreateLabel(pt_i, "New Label");
                    glControl1.Invalidate();
                    break;
                case EditOptions.DeleteLabel:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (l as LabelLayer).DeleteLabel(m_selection[0] as TextLabel);
                        // The deleted label is also dropped from the selection, so later commands
                        // do not act on it.
                        m_selection.Objects.RemoveAt(0);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.FlipLabelHAlignment:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (m_selection[0] as TextLabel).FlipHorizontalAlignment();
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.FlipLabelVAlignment:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (m_selection[0] as TextLabel).FlipVerticalAlignment();
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.ToggleLabelVisibility:
                    if (m_selection.Objects.Count > 0 && m_selection[0] is TextLabel)
                    {
                        (m_selection[0] as TextLabel).ToggleVisibility();
                        glControl1.Invalidate();
                    }
                    break;

                /* Menu items for Sediment Bed Layer */
                case EditOptions.ImportSedBed:
                    try
                    {
                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.Filter = "Sediment Bed Cores (*.dat)|*.dat;*.txt";
                        openFileDialog1.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                        if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                        {
                            // The imported cores are read in the model coordinate system and added
                            // as a new layer that can be edited and selected. The file's folder
                            // becomes the working folder only after the import succeeds.
                            EFDC.EE_BedCoreViewLayer layer = BedSediment.ReadSedimentBedCores(_modelCoordSys, openFileDialog1.FileName, 0f);
                            layer.Type = (LayerType)EE_LayerType.layerSedimentCore;
                            layer.Name = "Sediment Bed Core";
                            layer.IsSelectable = true;
                            layer.IsEditable = true;
                            layer.OnModifyData += new EventHandler<EventArgs>(EditSedimentBedCore);
                            layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
                            // When cores arrive without a spatial reference and no default
                            // projection is set, the user is asked for one. If the dialog is
                            // cancelled, the layer is kept as read.
                            if (!Projection.ProjectionDefault && !layer.IsSpatialRef)
                            {
                                frmProjection proj_form = new frmProjection(_modelCoordSys, m_model.UTMZ, m_model.Grid.ISWGS84);
                                EVRALIX.Common.Utilities.SetControlCenter(this, proj_form);
                                if (proj_form.ShowDialog() == DialogResult.OK)
                                    layer.SetCoordSys(proj_form.CoordSys, false);
                            }
                            m_layers.AddLayer(layer, true, true);
                            layerControl1.SelectedLayer = layer;
                            glControl1.Invalidate();
                            EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
                        }
                    }
                    catch (Exception ex)
                    {
                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case EditOptions.EditSedBed:
                    // Sediment core commands use eo.Index, clamped at 0, as the position in the
                    // selection. They act only if that position exists and holds a BedCore.
                    if (m_selection.Objects.Count > index && m_selection[index] is BedCore)
                        BedSediment.EditBedCore(this, l as EFDC.EE_BedCoreViewLayer, m_selection[index] as BedCore);
                    break;
                case EditOptions.CopySedBed:
                    if (m_selection.Objects.Count > index && m_selection[index] is BedCore)
                    {
                        BedSediment.CopyBedCore(l as EFDC.EE_BedCoreViewLayer, m_selection[index] as BedCore, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.MoveSedBed:
                    if (m_selection.Objects.Count > index && m_selection[index] is BedCore)
                    {
                        BedSediment.MoveBedCore(l as EFDC.EE_BedCoreViewLayer, m_selection[index] as BedCore, pt_i);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.CreateSedBedLoc:
                    (pt_i.X, pt_i.Y) = Cartography.Transform(_toUtm, pt_i.X, pt_i.Y);
                    BedSediment.CreateBedCore(this, l as EFDC.EE_BedCoreViewLayer, pt_i, 0f);
                    glControl1.Invalidate();
                    break;
                case EditOptions.DeleteSedBedLoc:
                    if (m_selection.Objects.Count > index && m_selection[index] is BedCore)
                    {
                        if (DialogService.Show(EFDC.Constants.DoYouWantToDeleteBedCore, EE_Config.ApplicationName(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            BedSediment.DeleteBedCore(l as EFDC.EE_BedCoreViewLayer, m_selection[index] as BedCore);
                            glControl1.Invalidate();
                        }
                    }
                    break;
                case EditOptions.AddCoreNode:
                    DialogService.Show("Not yet implemented!");
                    break;
                case EditOptions.CopyCoreNode:
                    DialogService.Show("Not yet implemented!");
                    break;
                case EditOptions.MoveCoreNode:
                    DialogService.Show("Not yet implemented!");
                    break;
                case EditOptions.DeleteCoreNode:
                    DialogService.Show("Not yet implemented!");
                    break;

                case EditOptions.Open_WeightingStation:
                case EditOptions.Open_TideHeightStation:
                case EditOptions.Open_WindStationXY:
                    ShowWeightingStation(eo.Option);
                    break;
                case EditOptions.DownStream_Projection:
                    {
                        // Leaving with return instead of break skips the change notification at
                        // the end. These branches do not edit the model, so nothing is lost.
                        if (!(layerControl1.SelectedLayer is EFDC_Layer))
                            return;
                        EFDC_Layer rl = layerControl1.SelectedLayer as EFDC_Layer;
                        DownStreamProjection(c, rl);
                    }
                    break;
                case EditOptions.TimeSeriesContourAtSelection:
                    {
                        if (!(layerControl1.SelectedLayer is EFDC_Layer))
                            return;
                        EFDC_Layer rl = layerControl1.SelectedLayer as EFDC_Layer;
                        ShowTimeSeriesContour(c, rl);
                    }
                    break;
                case EditOptions.InterpolateValue:
                    if (layerControl1.EditingLayer is EFDC.EE_Surface)
                    {
                        EFDC.frmInterpData fi = new EFDC.frmInterpData(layerControl1.EditingLayer as EFDC.EE_Surface, m_layers, m_selection);
                        SetControlCenter(fi);
                        if (fi.ShowDialog(this) == DialogResult.OK)
                        {
                            (layerControl1.EditingLayer as EFDC.EE_Surface).ReDraw();
                            glControl1.Invalidate();
                        }
                    }
                    else
                        DialogService.Show("Interpolation is implemented for a 2D layer only!");
                    break;
                case EditOptions.ExportSelection2XYZ:
                    {
                        try
                        {
                            SaveFileDialog savefile = new SaveFileDialog();
                            savefile.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat";
                            savefile.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                            if (savefile.ShowDialog(this) == DialogResult.OK)
                            {
                                m_selection.ExportSelection(savefile.FileName, layerControl1.SelectedLayer as EFDC.EE_Surface);
                                EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(savefile.FileName));
                            }
                        }
                        catch (Exception ex)
                        {
                            DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    break;
                case EditOptions.GenPolygonFromSelectedCells:
                    {
                        GeneratePolygonFromSelectedCells();
                    }
                    break;
                case EditOptions.EditCellProperties:
                    EditCellProperties(m_selection);
                    break;
                case EditOptions.SlopeCalculatorFromTwoPoints:
                    ChangeMouseModeState(MouseMode.SlopeFromTwoPoints);
                    break;
                case EditOptions.BasicStatisticsAtSelection:
                    DialogService.Show("Not implemented!");
                    break;
                case EditOptions.VelocityRose_Velocity:
                    VelocityRose_Plot(c);
                    break;

                /* Menu items for Ship Track Layer */
                case EditOptions.EditShip:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    if (l is EFDC.ShipTrackLayer)
                    {
                        EFDC.ShipTrackLayer shipLayer = l as EFDC.ShipTrackLayer;
                        os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                        EFDC.ShipInfo shipInfo = (EFDC.ShipInfo)os.Objects[0];
                        if (shipLayer.EditShip(shipInfo))
                        {
                            shipLayer.ReDraw();
                            glControl1.Invalidate();
                        }
                    }
                    else if (l is EFDC.PropWashMeshLayer)
                    {
                        EFDC.PropWashMeshLayer propWashLayer = l as EFDC.PropWashMeshLayer;
                        os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                        EFDC.ShipInfo propWashShip = (EFDC.ShipInfo)os.Objects[0];
                        if (propWashLayer.EditShip(propWashShip))
                        {
                            propWashLayer.ReDraw();
                            glControl1.Invalidate();
                        }
                    }
                    break;
                case EditOptions.InsertTrackPoint:
                    {
                        if (!m_selection.IsSelectionObject(0))
                            break;
                        EFDC.ShipTrackLayer trackLayer = l as EFDC.ShipTrackLayer;
                        os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                        EFDC.ShipInfo trackShip = (EFDC.ShipInfo)os.Objects[0];
                        // The pixel selection tolerance is converted into a map distance at the
                        // current zoom, so hits are measured in model units.
                        float tolerance = (float)m_viewer.Distance((float)m_sel_tol, _fromViewer);
                        EFDC.ShipTrack track = null;
                        int trackIndex = -1;
                        EFDC.ShipTrackPoint newPoint = trackLayer.InsertSingleTrackPoint(trackShip, pt_i, tolerance, os.Indices, ref track, ref trackIndex);
                        if (newPoint == null || track == null)
                            break;
                        // The new point becomes the sole selection, with the point's position
                        // within the track as its index. The undo entry below stores the indices
                        // of this new selection.
                        os = new EVRALIX.Common.SystemHelpers.SelectedObject(ObjectType.ShipTrackPoint, trackLayer, trackShip, os.Indices[0], track, trackIndex, newPoint, track.track.IndexOf(newPoint), 0.0, newPoint.x, newPoint.y);
                        m_selection.Clear(false);
                        m_selection.Add(os);
                        trackLayer.ReDraw();
                        GetCellInfo(true);
                        // The undo text shows 1-based numbers. For example, Indices[2] = 4 and
                        // Indices[1] = 0 give "#5 track #1 of <ship>".
                        string undoText = string.Format("#{0} track #{1} of {2}", os.Indices[2] + 1, os.Indices[1] + 1, (os.Objects[0] as EFDC.ShipInfo).ToString());
                        if (m_UndoRedo != null)
                            m_UndoRedo.SaveUndoRedo(os.Layer, os.Indices, (int)EditOptions.InsertTrackPoint, undoText);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.InsertMultipleTrackPoints:
                    {
                        if (!m_selection.IsSelectionObject(0))
                            break;
                        EFDC.ShipTrackLayer multiLayer = l as EFDC.ShipTrackLayer;
                        os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                        EFDC.ShipInfo multiShip = (EFDC.ShipInfo)os.Objects[0];
                        float searchTol = (float)m_viewer.Distance((float)m_sel_tol, _fromViewer);
                        EFDC.ShipTrack multiTrack = null;
                        int multiTrackIndex = -1;
                        double distance = 0.0;
                        int pointIndex = multiLayer.FindTrackPoint(multiShip, pt_i, searchTol, ref multiTrack, ref multiTrackIndex, ref distance);
                        if (multiTrack == null || pointIndex < 0)
                            break;
                        EFDC.ShipTrackPoint p1 = multiTrack.track[pointIndex];
                        // This line reads the point after the one that was found, so
                        // FindTrackPoint must return an index of a segment start, not the last
                        // point.
                        EFDC.ShipTrackPoint p2 = multiTrack.track[pointIndex + 1];
                        int numPoints = 2;
                        InputBoxResult result = InputBox.Show(
                            string.Format("The time difference between two track points is {0:F3} minutes.", 1440.0 * (p2.t - p1.t))
                            + string.Format("\nThe distance between two track points is {0:F2} meters.", p1.Distance(p2.x, p2.y))
                            + "\nHow many equidistant interpolated points do you want to insert between these two points?",
                            "Insert multiple track points", numPoints.ToString());
                        // The insert is abandoned on cancel, on text that is not a number, or on a
                        // count of zero or less.
                        if (result.ReturnCode != DialogResult.OK || !int.TryParse(result.Text, out numPoints) || numPoints <= 0)
                            break;
                        EFDC.ShipTrackPoint firstPoint = multiLayer.InsertMultipleTrackPoints(multiShip, multiTrack, multiTrackIndex, pointIndex, numPoints, os.Indices);
                        // The selection moves to the first inserted point, which sits right after
                        // the segment start at pointIndex + 1.
                        os = new EVRALIX.Common.SystemHelpers.SelectedObject(ObjectType.ShipTrackPoint, multiLayer, multiShip, os.Indices[0], multiTrack, multiTrackIndex, firstPoint, pointIndex + 1, 0.0, firstPoint.x, firstPoint.y);
                        m_selection.Clear(false);
                        m_selection.Add(os);
                        multiLayer.ReDraw();
                        GetCellInfo(true);
                        string multiUndoText = string.Format("#{0} track #{1} of {2}", os.Indices[2] + 1, os.Indices[1] + 1, (os.Objects[0] as EFDC.ShipInfo).ToString());
                        if (m_UndoRedo != null)
                            m_UndoRedo.SaveUndoRedo(os.Layer, os.Indices, (int)EditOptions.InsertMultipleTrackPoints, multiUndoText);
                        glControl1.Invalidate();
                    }
                    break;
                case EditOptions.MoveTrackPoint:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                    break;
                case EditOptions.DeleteTrackPoint:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    DeleteTrackPoint(l as EFDC.ShipTrackLayer, (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0]);
                    break;
                case EditOptions.DeleteShipTrack:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    DeleteShipTrack(l as EFDC.ShipTrackLayer, (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0]);
                    break;
                case EditOptions.DeleteShip:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    DeleteShip(l as EFDC.ShipTrackLayer, (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0]);
                    break;
                case EditOptions.BreakShipTrack:
                    if (!m_selection.IsSelectionObject(0))
                        break;
                    BreakShipTrack(l as EFDC.ShipTrackLayer, (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0]);
                    break;
                case EditOptions.FocusViewingShip:
                    {
                        if (!m_selection.IsSelectionObject(0))
                            break;
                        os = (EVRALIX.Common.SystemHelpers.SelectedObject)m_selection[0];
                        // The focused ship is set from the selection and the view repaints.
                        // Cancelling sets it back to null.
                        m_focusingObject = (EFDC.ShipInfo)os.Objects[0];
                        if (m_focusingObject == null)
                            break;
                        glControl1.Invalidate();
                        break;
                    }
                case EditOptions.FocusViewingShipCancel:
                    m_focusingObject = null;
                    break;
                case EditOptions.ModelCalibParameters:
                    station = (EFDC.Station)eo.Object;

                    // The calibration branches expect eo.Object to be a Station. Any other object
                    // makes the cast throw.
                    frmCalibParams frmParam = new frmCalibParams(m_model, station, station.Type);
                    EVRALIX.Common.Utilities.SetControlCenter(m_parent, frmParam);
                    if (frmParam.ShowDialog(m_parent) != DialogResult.OK)
                        break;
                    break;
                case EditOptions.PlotGageTimeSeries:
                    station = (EFDC.Station)eo.Object;
                    CalibPlots.Calib_TSPlots(m_parent, m_model, station.ID, station.Type, diag);
                    break;
                case EditOptions.PlotGageTimeSeriesTD:
                    station = (EFDC.Station)eo.Object;
                    CalibPlots.Calib_TSPlots(m_parent, m_model, station.ID, ComparisonType.TD, diag);
                    break;
                case EditOptions.ExportDrifterTimeSeries:
                    {
                        var l_layer = l as EFDC.LPTLayer;
                        // Nothing is exported if no object was clicked. The export itself uses the
                        // whole current selection, not eo.Object.
                        if (eo.Object == null)
                            break;

                        l_layer.ExportSelectedDrifter(m_selection.Objects, diag);
                    }
                    break;
                case EditOptions.CopyCoordinates:
                    // The picked X and Y are copied as tab-separated text, so they paste into two
                    // spreadsheet columns.
                    Clipboard.SetData(DataFormats.Text, string.Format("{0}\t{1}", pt_i.X, pt_i.Y));
                    DialogService.Show(coordCalib);
                    break;

            } // <---close options switch-->

            // Notify the main form that the model input has changed
            if (changed)
            {
                frmMain m = m_parent as frmMain;
                if (m != null)
                    m.UpdateModelInput(this, e);
            } 
        }
        #endregion
    }
}
