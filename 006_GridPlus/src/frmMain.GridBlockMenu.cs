/*
 * Builds the right-click menu for a selected grid block and runs the grid edits behind its items,
 * plus the menu handlers for grid display properties, labels and index orientation.
 * ShowGridEditMenu chooses items from the block's Type, node Count and LineMode and from whether
 * the active layer is an EFDC_Grid. Each edit handler reads the active layer and m_selectedObject
 * again. It applies one operation to the CurvilinearGrid, sets IsModified, redraws, invalidates
 * glControl1 and then calls m_Undo.Save with an action type. The refine and coarsen handlers share
 * the static GridRefine.MFAC and NFAC values as the starting factors for their dialogs.
 * SetColorBar creates a color bar the first time a grid needs one and reuses it on later calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    public partial class frmMain : global::System.Windows.Forms.Form
    {
        /// <summary>
        /// Shows nothing unless the current selection is a GridBlock whose Type is above zero. A
        /// block of Type 1 is a single row of nodes and Type 2 is a single column, as the spline
        /// handlers below read them. Types above 2 unlock the block-wide actions. The menu opens at
        /// pos, which is relative to glControl1.
        /// </summary>
        private void ShowGridEditMenu(global::EVRALIX.Common.Geometry.Point3D pt, global::System.Drawing.Point pos)
        {
            if (!(m_selectedObject is global::GridPlus.GridBlock)) {
                return;
            }
            global::System.Windows.Forms.ContextMenuStrip contextMenuStrip = new global::System.Windows.Forms.ContextMenuStrip();
            global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
            if (gridBlock.Type > 0) {
                // The active layer is read once here and decides below whether the structural
                // edits are offered at all.
                global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
                if (gridBlock.Type > 2) {
                    AddMenuItem(contextMenuStrip, "Orthogonalize Grid Block", OrthogonalizeGridBlock_Click, null);
                    AddMenuItem(contextMenuStrip, "Fit to Nearest Spline", FitToSpline_Click, null);
                    AddMenuItem(contextMenuStrip, "Fit to Nearest Land Boundary", FitToLandboundary_Click, null);
                }
                // Refine, coarsen, merge, extract and delete items are left out for EFDC_Grid
                // layers. This matches the handlers, several of which refuse those layers with a
                // message.
                if (!(activeLayer is global::GridPlus.EFDC_Grid)) {
                    AddMenuItem(contextMenuStrip, "Refine Grid Block", RefineGridBlock_Click, null);
                    AddMenuItem(contextMenuStrip, "Coarsen Grid Block", CoarsenGridBlock_Click, null);
                    // The merge item needs at least two curvilinear grid layers, because
                    // ConnectGrids_Click looks for another visible grid besides the active one.
                    if (CountLayerType(typeof(global::GridPlus.CurvilinearGrid)) > 1) {
                        contextMenuStrip.Items.Add(new global::System.Windows.Forms.ToolStripSeparator());
                        AddMenuItem(contextMenuStrip, "Merge Two Grids", ConnectGrids_Click, null);
                    }
                    contextMenuStrip.Items.Add(new global::System.Windows.Forms.ToolStripSeparator());
                    if (gridBlock.Type > 2) {
                        AddMenuItem(contextMenuStrip, "Extract Grid Block", ExtractGridBlock_Click, null);
                    }
                    AddMenuItem(contextMenuStrip, "Delete Grid Block", DeleteGridBlock_Click, null);
                    if (gridBlock.Type > 2) {
                        AddMenuItem(contextMenuStrip, "Delete Grid Nodes Outside a Block", DeleteGridOutsideBlock_Click, null);
                    }
                }
                contextMenuStrip.Items.Add(new global::System.Windows.Forms.ToolStripSeparator());
                // Line and elevation tools need at least two selected nodes. LineRepulsion_Click
                // still acts only when Count is above 2, so with exactly two nodes that item does
                // nothing.
                if (gridBlock.Count >= 2) {
                    if (gridBlock.Type == 1 || gridBlock.Type == 2) {
                        AddMenuItem(contextMenuStrip, "Line Mirror", LineMirror_Click, null);
                    }
                    AddMenuItem(contextMenuStrip, "Line Smooth", SmoothGrid_Click, null);
                    // Attraction and repulsion are offered only while the block is in line mode.
                    if (gridBlock.LineMode) {
                        AddMenuItem(contextMenuStrip, "Line Attraction", LineAttraction_Click, null);
                        AddMenuItem(contextMenuStrip, "Line Repulsion", LineRepulsion_Click, null);
                    }
                    contextMenuStrip.Items.Add(new global::System.Windows.Forms.ToolStripSeparator());
                    AddMenuItem(contextMenuStrip, "Delete Bottom Elevation", DeleteBlockElevation_Click, null);
                    AddMenuItem(contextMenuStrip, "Modify Bottom Elevation", ModifyBlockElevation_Click, null);
                    AddMenuItem(contextMenuStrip, "Interpolate Elevation in I-Direction", InterpZI_Click, null);
                    AddMenuItem(contextMenuStrip, "Interpolate Elevation in J-Direction", InterpZJ_Click, null);
                    AddMenuItem(contextMenuStrip, "Extend Elevation in I-Direction", ExtendZI_Click, null);
                    AddMenuItem(contextMenuStrip, "Extend Elevation in J-Direction", ExtendZJ_Click, null);
                    AddMenuItem(contextMenuStrip, "Create XYZ Data from Block", CreateXYZFromBlock_Click, null);
                    AddMenuItem(contextMenuStrip, "Export Block Outline", ExportBlockOutline_Click, null);
                }
                // Spline and guide-point items use GetSplineJ or GetSplineI, which only Type 1 and
                // Type 2 blocks map to.
                if (gridBlock.Type == 1 || gridBlock.Type == 2) {
                    AddMenuItem(contextMenuStrip, "Create Spline", CreateSplineFromGridBlock_Click, null);
                    AddMenuItem(contextMenuStrip, "Copy to Memory as Guide Points", CopyGuidePointsToMemory_Click, null);
                    // Whatever spline is on the clipboard is passed as the last argument of
                    // AddMenuItem for the refinement item. That item is added only when the spline
                    // has at least two points.
                    global::EVRALIX.Common.Geometry.Spline splineFromClipboard = GetSplineFromClipboard();
                    if (splineFromClipboard.Count > 1) {
                        AddMenuItem(contextMenuStrip, "Refine Grid according to Guide Points", RefineUsingGuidePoints_Click, splineFromClipboard);
                    }
                }
                contextMenuStrip.Items.Add(new global::System.Windows.Forms.ToolStripSeparator());
                AddMenuItem(contextMenuStrip, "Clear Selection", ClearSelection_Click, null);
                contextMenuStrip.Show(glControl1, pos);
            }
        }

        /// <summary>
        /// Gives the toolbar merge button the same preconditions as the menu item: an active
        /// curvilinear grid with a GridBlock selected.
        /// </summary>
        private void btnMerge_Click(object sender, global::System.EventArgs e)
        {
            ConnectGrids_Click(sender, e);
        }

        /// <summary>
        /// Orthogonalizes the index range of the selected block, or the whole grid when no block is
        /// selected. For example, with NX = 50 and NY = 30 and no selection, the range is i 0..49
        /// and j 0..29. The result is marked modified and redrawn, and the undo snapshot is saved
        /// last.
        /// </summary>
        private void OrthogonalizeGridBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            // iType is read from the block but not passed on by this handler.
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
            }
            Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
            curvilinearGrid.Orthogonalize(i, j, iMax, jMax, 1);
            curvilinearGrid.IsModified = true;
            curvilinearGrid.ReDraw();
            glControl1.Invalidate();
            m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.OrthogonalizeGrid);
            Cursor = global::System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Refines a block, or the whole grid, by factors the user confirms in frmFactors. It
        /// refuses EFDC_Grid layers with a message before doing any work.
        /// </summary>
        private void RefineGridBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            if (activeLayer is global::GridPlus.EFDC_Grid) {
                global::EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot refine an existing EFDC model grid.", "Grid refinement", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
            }
            // The last factors used are the defaults. Values below 1 are raised to 1, so the
            // dialog never opens with a zero or negative factor.
            int mFactor = global::GridPlus.GridRefine.MFAC;
            int nFactor = global::GridPlus.GridRefine.NFAC;
            if (mFactor < 1) {
                mFactor = 1;
            }
            if (nFactor < 1) {
                nFactor = 1;
            }
            // frmFactors edits these GridFactor objects in place, so the result is read back from
            // them after the dialog closes, not from the dialog itself.
            global::EVRALIX.Common.Geometry.GridFactor mFac = new global::EVRALIX.Common.Geometry.GridFactor(mFactor);
            global::EVRALIX.Common.Geometry.GridFactor nFac = new global::EVRALIX.Common.Geometry.GridFactor(nFactor);
            global::GridPlus.frmFactors frmFactors = new global::GridPlus.frmFactors(mFac, nFac, "Grid Block Refinement", "Refinement", "Refinement Factor:", iType, false);
            global::EVRALIX.Common.Utilities.SetControlCenter(this, frmFactors);
            if (frmFactors.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK) {
                // The factor is Count - 1. For example, a GridFactor holding 3 entries gives a
                // factor of 2. If either result is 0 or less, nothing is changed.
                mFactor = ((mFac != null) ? (mFac.Count - 1) : 0);
                nFactor = ((nFac != null) ? (nFac.Count - 1) : 0);
                if (mFactor > 0 && nFactor > 0) {
                    Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                    // The accepted factors go back to the shared statics, so the next refine or
                    // coarsen dialog opens with them.
                    global::GridPlus.GridRefine.MFAC = mFactor;
                    global::GridPlus.GridRefine.NFAC = nFactor;
                    // gridBlock is null when no block is selected. Refine then gets only the
                    // whole-grid index range.
                    curvilinearGrid.Refine(i, j, iMax, jMax, mFactor, nFactor, gridBlock);
                    curvilinearGrid.IsModified = true;
                    curvilinearGrid.ReDraw();
                    glControl1.Invalidate();
                    Cursor = global::System.Windows.Forms.Cursors.Default;
                    m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.RefineGrid);
                }
            }
        }

        /// <summary>
        /// Mirrors RefineGridBlock_Click but calls Coarsen. Unlike refinement, the stored factors
        /// are passed to GridFactor without raising them to at least 1.
        /// </summary>
        private void CoarsenGridBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            if (activeLayer is global::GridPlus.EFDC_Grid) {
                global::EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot coarsen an existing EFDC model grid.", "Grid coarsening", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
            }
            global::EVRALIX.Common.Geometry.GridFactor mFac = new global::EVRALIX.Common.Geometry.GridFactor(global::GridPlus.GridRefine.MFAC);
            global::EVRALIX.Common.Geometry.GridFactor nFac = new global::EVRALIX.Common.Geometry.GridFactor(global::GridPlus.GridRefine.NFAC);
            global::GridPlus.frmFactors frmFactors = new global::GridPlus.frmFactors(mFac, nFac, "Grid Block Coarsening", "Coarsening", "Coarsening Factor:", iType, false);
            global::EVRALIX.Common.Utilities.SetControlCenter(this, frmFactors);
            if (frmFactors.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK) {
                // Uses the same Count - 1 rule as refinement. For example, a Count of 4 coarsens
                // by 3. Both factors must be positive to proceed.
                int mFactor = ((mFac != null) ? (mFac.Count - 1) : 0);
                int nFactor = ((nFac != null) ? (nFac.Count - 1) : 0);
                if (mFactor > 0 && nFactor > 0) {
                    Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                    // Shared with refinement, so a coarsening factor becomes the default the next
                    // time either dialog opens.
                    global::GridPlus.GridRefine.MFAC = mFactor;
                    global::GridPlus.GridRefine.NFAC = nFactor;
                    curvilinearGrid.Coarsen(i, j, iMax, jMax, mFactor, nFactor, gridBlock);
                    curvilinearGrid.IsModified = true;
                    curvilinearGrid.ReDraw();
                    glControl1.Invalidate();
                    m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.CoarsenGrid);
                    Cursor = global::System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Mirrors the selected line through GridMirror. The block's own Grid is passed by ref, so
        /// the lines after the call use whatever reference LineMirror leaves in grid for IsModified
        /// and the undo snapshot.
        /// </summary>
        private void LineMirror_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid && m_selectedObject is global::GridPlus.GridBlock) {
                Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                // Fewer than two nodes leaves the grid untouched, but the wait cursor is still
                // reset.
                if (gridBlock.Count >= 2) {
                    global::GridPlus.CurvilinearGrid grid = gridBlock.Grid;
                    global::GridPlus.GridMirror.LineMirror(ref grid, gridBlock);
                    grid.IsModified = true;
                    activeLayer.ReDraw();
                    glControl1.Invalidate();
                    m_Undo.Save(grid, global::GridPlus.ActionType.MirrorGridLine);
                }
                Cursor = global::System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Smooths the selected nodes. There is no Count check here; the menu adds this item only
        /// when Count is at least 2.
        /// </summary>
        private void SmoothGrid_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid && m_selectedObject is global::GridPlus.GridBlock) {
                Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                global::GridPlus.CurvilinearGrid grid = gridBlock.Grid;
                // As with mirroring, the grid goes by ref and the returned reference is the one
                // marked modified and saved for undo.
                global::GridPlus.GridSmooth.Smooth(ref grid, gridBlock);
                grid.IsModified = true;
                activeLayer.ReDraw();
                glControl1.Invalidate();
                m_Undo.Save(grid, global::GridPlus.ActionType.SmoothGridLine);
                Cursor = global::System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Applies line attraction with a fixed argument of 80 to blocks of at least two nodes, and
        /// records the result for undo.
        /// </summary>
        private void LineAttraction_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid && m_selectedObject is global::GridPlus.GridBlock) {
                Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                if (gridBlock.Count >= 2) {
                    global::GridPlus.CurvilinearGrid grid = gridBlock.Grid;
                    global::GridPlus.GridSpacing.LineAttraction(ref grid, gridBlock, 80);
                    grid.IsModified = true;
                    activeLayer.ReDraw();
                    glControl1.Invalidate();
                    m_Undo.Save(grid, global::GridPlus.ActionType.LineAttraction);
                }
                Cursor = global::System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Applies line repulsion with the same fixed argument of 80. This needs more than two
        /// nodes, which is stricter than the Count of 2 or more that attraction requires.
        /// </summary>
        private void LineRepulsion_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid && m_selectedObject is global::GridPlus.GridBlock) {
                Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                if (gridBlock.Count > 2) {
                    global::GridPlus.CurvilinearGrid grid = gridBlock.Grid;
                    global::GridPlus.GridSpacing.LineRepulsion(ref grid, gridBlock, 80);
                    grid.IsModified = true;
                    activeLayer.ReDraw();
                    glControl1.Invalidate();
                    m_Undo.Save(grid, global::GridPlus.ActionType.LineRepulsion);
                }
                Cursor = global::System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Copies the selected block's index range into a new CurvilinearGrid layer and leaves the
        /// source grid unchanged. Nothing happens when no block is selected.
        /// </summary>
        private void ExtractGridBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
                global::GridPlus.CurvilinearGrid extracted = curvilinearGrid.ExtractBlock(i, j, iMax, jMax);
                // The composite-format pattern (source name plus a three-digit placeholder) is
                // handed to m_layers.GetLayerName to produce the new layer's name.
                extracted.Name = m_layers.GetLayerName(curvilinearGrid.Name + "_{0:D3}");
                extracted.Type = global::EVRALIX.Common.ViewLayers.LayerType.CurvilinearGrid;
                // SetGridProperties_Click casts its sender to CurvilinearGrid, so this handler
                // works because the grid itself raises the event.
                extracted.OnShowProperties += new global::System.EventHandler(SetGridProperties_Click);
                // The extract inherits the source grid's coordinate system, so both overlay
                // correctly.
                extracted.SetCoordSys(curvilinearGrid.CoordSys, false);
                // The order matters here: the layer is added, then given handlers, then the layer
                // list is refreshed, and only then is it selected. Undo is recorded against the
                // new layer, not the source.
                m_layers.AddLayer(extracted, false, false);
                AddLayerHandlers(extracted);
                UpdateLayers(null, null);
                SelectLayer(extracted);
                glControl1.Invalidate();
                m_Undo.Save(extracted, global::GridPlus.ActionType.ExtractGrid);
            }
        }

        /// <summary>
        /// Removes the selected block's cells from the active grid. EFDC_Grid layers are refused
        /// with a message.
        /// </summary>
        private void DeleteGridBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            if (activeLayer is global::GridPlus.EFDC_Grid) {
                global::EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot delete grid cell in an existing EFDC model grid.", "Grid Cell Deleting", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
                curvilinearGrid.DeleteBlock(i, j, iMax, jMax);
                curvilinearGrid.IsModified = true;
                curvilinearGrid.ReDraw();
                // The selection is cleared so that later menu actions do not point at the removed
                // range.
                m_selectedObject = null;
                glControl1.Invalidate();
                m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.DeleteGridBlock);
            }
        }

        /// <summary>
        /// Keeps only the selected block's range of the active grid. Unlike DeleteGridBlock_Click,
        /// it leaves m_selectedObject as it is. EFDC_Grid layers are refused with a message.
        /// </summary>
        private void DeleteGridOutsideBlock_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                return;
            }
            if (activeLayer is global::GridPlus.EFDC_Grid) {
                global::EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot delete grid cell in an existing EFDC model grid.", "Grid Cell Deleting", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = null;
            int iType = 0;
            int i = 0;
            int j = 0;
            int iMax = curvilinearGrid.NX - 1;
            int jMax = curvilinearGrid.NY - 1;
            if (m_selectedObject is global::GridPlus.GridBlock) {
                gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                iType = gridBlock.Type;
                i = gridBlock.I1;
                j = gridBlock.J1;
                iMax = gridBlock.I2;
                jMax = gridBlock.J2;
                curvilinearGrid.DeleteOutsideBlock(i, j, iMax, jMax);
                curvilinearGrid.IsModified = true;
                curvilinearGrid.ReDraw();
                gridBlock = null;
                glControl1.Invalidate();
                m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.DeleteGridOutsideBlock);
            }
        }

        /// <summary>
        /// Merges the active grid with another visible curvilinear grid through the selected block.
        /// If merging works, the result is added as a new layer; if not, an error explains the
        /// likely cause.
        /// </summary>
        private void ConnectGrids_Click(object sender, global::System.EventArgs e)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (!(activeLayer is global::GridPlus.CurvilinearGrid) || !(m_selectedObject is global::GridPlus.GridBlock)) {
                return;
            }
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
            global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
            int type = gridBlock.Type;
            int i = gridBlock.I1;
            int j = gridBlock.J1;
            int iMax = gridBlock.I2;
            int jMax = gridBlock.J2;
            // Candidates are every visible CurvilinearGrid layer except the active one. Hidden
            // grids are never merge partners.
            global::System.Collections.Generic.List<global::GridPlus.CurvilinearGrid> list = new global::System.Collections.Generic.List<global::GridPlus.CurvilinearGrid>();
            using (global::System.Collections.Generic.IEnumerator<object> enumerator = m_layers.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    global::EVRALIX.Common.ViewLayers.Layer layer = (global::EVRALIX.Common.ViewLayers.Layer)enumerator.Current;
                    if (layer.IsVisible && layer is global::GridPlus.CurvilinearGrid && layer != curvilinearGrid) {
                        list.Add((global::GridPlus.CurvilinearGrid)layer);
                    }
                }
            }
            string str = "Cannot find any matching grid to merge.";
            // With no candidates, the code skips to the final message, which holds only the base
            // text.
            if (list.Count > 0) {
                // Connect returns null when no candidate matches. A non-null result is a new grid;
                // the inputs are not replaced as layers here.
                global::GridPlus.CurvilinearGrid merged = global::GridPlus.GridConnection.Connect(curvilinearGrid, list, gridBlock);
                if (merged != null) {
                    // The merged layer gets the same property handler as an extract, plus a
                    // cell-map handler. Delegate.Combine appends each handler to any existing
                    // ones.
                    merged.UpdateFlags(true);
                    merged.Type = global::EVRALIX.Common.ViewLayers.LayerType.CurvilinearGrid;
                    merged.OnShowProperties = (global::System.EventHandler)global::System.Delegate.Combine(merged.OnShowProperties, new global::System.EventHandler(SetGridProperties_Click));
                    merged.ShowCellMap = (global::System.EventHandler)global::System.Delegate.Combine(merged.ShowCellMap, new global::System.EventHandler(ShowCellMapClick));
                    merged.SetCoordSys(curvilinearGrid.CoordSys, false);
                    m_layers.AddLayer(merged, false, false);
                    AddLayerHandlers(merged);
                    UpdateLayers(null, null);
                    SelectLayer(merged);
                    glControl1.Invalidate();
                    m_Undo.Save(merged, global::GridPlus.ActionType.ConnectGrid);
                    return;
                }
                // The hint appended to the error follows the block Type. Type 2 points to
                // mismatched row and column counts, Type 1 to differing index orientation, and any
                // other Type to selecting too few nodes.
                if (gridBlock.Type == 2) {
                    str += "\nThe numbers of grid cell rows and columns in the \nconnecting region are not the same acrossing the grids.\nPlease use grid refine/coarsen functions to make them the same.";
                } else if (gridBlock.Type == 1) {
                    str += "\nTo merge the grids along the selected line, \nthe grids should have the same indexing orientations.\nPlease use grid indexing functions to make them the same.";
                } else {
                    str += "\nYou should select more than one grid node \nin the connecting region.\nPlease hold SHIFT key and left mouse click to define the connecting region";
                }
                global::EVRALIX.Common.SystemHelpers.DialogService.Show(str, "Error merging grids", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            global::EVRALIX.Common.SystemHelpers.DialogService.Show(str, "Error merging grids", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Switches the active curvilinear grid to show the given cell property, then updates its
        /// color bar before redrawing.
        /// </summary>
        private void ShowGridProperties(global::GridPlus.GridProperties type)
        {
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid) {
                Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
                global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
                curvilinearGrid.PropertyType = type;
                SetColorBar(curvilinearGrid);
                curvilinearGrid.ReDraw();
                glControl1.Invalidate();
                Cursor = global::System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Sets which grid property is displayed from the clicked item's Tag, which must convert to
        /// a 16-bit integer matching a GridProperties value.
        /// </summary>
        private void ShowGridProperties_Click(object sender, global::System.EventArgs e)
        {
            if (!(sender is global::System.Windows.Forms.ToolStripMenuItem)) {
                return;
            }
            int propertyType = global::System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripItem)(sender as global::System.Windows.Forms.ToolStripMenuItem)).Tag);
            // Acts like a radio group: every item whose Tag equals the clicked value is checked,
            // and every other item is unchecked.
            foreach (object item in (global::System.Windows.Forms.Layout.ArrangedElementCollection)mnuShowGridProperties.DropDownItems) {
                if (item is global::System.Windows.Forms.ToolStripMenuItem) {
                    global::System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = (global::System.Windows.Forms.ToolStripMenuItem)item;
                    int itemValue = global::System.Convert.ToInt16(toolStripMenuItem.Tag);
                    toolStripMenuItem.Checked = itemValue == propertyType;
                }
            }
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid) {
                ((global::GridPlus.CurvilinearGrid)activeLayer).PropertyType = (global::GridPlus.GridProperties)propertyType;
                // The grid, not the menu item, is passed as sender because SetGridProperties_Click
                // casts its sender to CurvilinearGrid.
                SetGridProperties_Click((object)((global::GridPlus.CurvilinearGrid)activeLayer), e);
            }
        }

        /// <summary>
        /// Refreshes the color bar, redraws the grid, updates the layer list and saves an undo
        /// snapshot. sender must be a CurvilinearGrid or the cast throws.
        /// </summary>
        private void SetGridProperties_Click(object sender, global::System.EventArgs e)
        {
            global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)sender;
            SetColorBar(curvilinearGrid);
            curvilinearGrid.ReDraw();
            UpdateLayers(sender, e);
            m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.SetGridProperties);
        }

        /// <summary>
        /// Sets the grid's label type from the clicked item's Tag with the same check-one-item
        /// logic as the property menu. It redraws labels and then the grid, and saves no undo
        /// state.
        /// </summary>
        private void ShowGridLabels_Click(object sender, global::System.EventArgs e)
        {
            if (!(sender is global::System.Windows.Forms.ToolStripMenuItem)) {
                return;
            }
            int labelType = global::System.Convert.ToInt16(((global::System.Windows.Forms.ToolStripItem)(sender as global::System.Windows.Forms.ToolStripMenuItem)).Tag);
            foreach (object item in (global::System.Windows.Forms.Layout.ArrangedElementCollection)mnuShowGridLabels.DropDownItems) {
                if (item is global::System.Windows.Forms.ToolStripMenuItem) {
                    global::System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = (global::System.Windows.Forms.ToolStripMenuItem)item;
                    int itemValue = global::System.Convert.ToInt16(toolStripMenuItem.Tag);
                    toolStripMenuItem.Checked = itemValue == labelType;
                }
            }
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.CurvilinearGrid) {
                global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
                curvilinearGrid.LabelType = (global::GridPlus.GridLabels)labelType;
                curvilinearGrid.RedrawLabels();
                curvilinearGrid.ReDraw();
                glControl1.Invalidate();
            }
        }

        private void ModifyGridIndexing_Click(object sender, global::System.EventArgs e)
        {
            if (!(sender is global::System.Windows.Forms.ToolStripMenuItem)) {
                return;
            }
            global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
            if (activeLayer is global::GridPlus.EFDC_Grid) {
                global::EVRALIX.Common.SystemHelpers.DialogService.Show("You cannot modify an existing EFDC model grid.", "Grid Indexing", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
            } else if (activeLayer is global::GridPlus.CurvilinearGrid) {
                global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
                global::System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = (global::System.Windows.Forms.ToolStripMenuItem)sender;
                switch (global::System.Convert.ToInt16(toolStripMenuItem.Tag)) {
                    case 0:
                        curvilinearGrid.TransposeIJIndices();
                        break;
                    case 1:
                        curvilinearGrid.FlipIIndices();
                        break;
                    case 2:
                        curvilinearGrid.FlipJIndices();
                        break;
                    case 3:
                        curvilinearGrid.RotateIndicesCW();
                        break;
                    case 4:
                        curvilinearGrid.RotateIndicesCCW();
                        break;
                }
                curvilinearGrid.IsModified = true;
                // Labels are redrawn before the grid because the indices they display have just
                // changed.
                curvilinearGrid.RedrawLabels();
                curvilinearGrid.ReDraw();
                glControl1.Invalidate();
                m_Undo.Save(curvilinearGrid, global::GridPlus.ActionType.ModifyGridIndex);
            }
        }

        /// <summary>
        /// Gives a grid its color bar if it has none, then sets the bar's title, ramp, visibility,
        /// caption and the status text from the grid's PropertyType.
        /// </summary>
        private void SetColorBar(global::GridPlus.CurvilinearGrid grid)
        {
            global::EVRALIX.Common.Graphics.Controls.ColorBar colorBar = grid.ColorBar;
            // The first call creates a bar 320 wide and hidden, 8 units right of and 24 down from
            // the top-left of glControl1's client area. It is added to m_colorbars and stored on
            // the grid, so later calls reuse it.
            if (grid.ColorBar == null) {
                global::System.Drawing.Rectangle clientRectangle = glControl1.ClientRectangle;
                colorBar = new global::EVRALIX.Common.Graphics.Controls.ColorBar(glControl1, false, new global::EVRALIX.Common.Graphics.ColorRamp(), "", "", null, "F2", 0, 0f);
                colorBar.Style = global::EVRALIX.Common.Graphics.Controls.ColorBarStyle.Static;
                colorBar.Width = 320;
                colorBar.Visible = false;
                colorBar.Left = clientRectangle.Left + 8;
                colorBar.Top = clientRectangle.Top + 24;
                m_colorbars.Add(colorBar);
                grid.ColorBar = colorBar;
            }
            int propertyType = (int)grid.PropertyType;
            colorBar.Title = grid.Name;
            colorBar.ColorRamp = grid.ColorRamp;
            // A PropertyType of 0 hides the bar; any positive value shows it.
            colorBar.Visible = propertyType > 0;
            // Most captions hold a {0:F2} composite-format placeholder for a mean value. A
            // property type not listed keeps the previous caption and status text.
            switch ((global::GridPlus.GridProperties)propertyType) {
                case global::GridPlus.GridProperties.Orthogonal:
                    colorBar.Text = "Orthogonal Deviation, Mean: {0:F2} (°)";
                    lblStatus.Text = "Displayed Grid Orthogonal Deviation";
                    break;
                case global::GridPlus.GridProperties.AspectRatio:
                    colorBar.Text = "Cell Aspect Ratio, Mean: {0:F2}";
                    lblStatus.Text = "Displayed Grid Cell Aspect Ratio";
                    break;
                case global::GridPlus.GridProperties.Area:
                    colorBar.Text = "Cell Area, Mean: {0:F2} (m²)";
                    lblStatus.Text = "Displayed Grid Cell Area";
                    break;
                case global::GridPlus.GridProperties.DX:
                    colorBar.Text = "Cell DX, Mean: {0:F2} (m)";
                    lblStatus.Text = "Displayed Grid Cell DX";
                    break;
                case global::GridPlus.GridProperties.DY:
                    colorBar.Text = "Cell DY, Mean: {0:F2} (m)";
                    lblStatus.Text = "Displayed Grid Cell DY";
                    break;
                case global::GridPlus.GridProperties.NodeZ:
                    // Bounds are recomputed first so the ramp spans the current node elevations.
                    // For example, Z values from -12.5 to 3.0 set the ramp limits to -12.5 and
                    // 3.0.
                    grid.UpdateBounds();
                    grid.ColorRamp.SetLimits(grid.Bounds.Min.Z, grid.Bounds.Max.Z);
                    colorBar.Text = "Bottom Elevation (m)";
                    lblStatus.Text = "Displayed Grid Node Bottom Elevation";
                    break;
            }
        }

        /// <summary>
        /// Turns the selected row or column of nodes into a spline and adds it to a spline layer
        /// chosen in a dialog, which can also create a new layer.
        /// </summary>
        private void CreateSplineFromGridBlock_Click(object sender, global::System.EventArgs e)
        {
            if (m_selectedObject is global::GridPlus.GridBlock) {
                global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
                if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                    return;
                }
                global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                global::EVRALIX.Common.Geometry.Spline spline = null;
                switch (gridBlock.Type) {
                    case 1:
                        // Type 1 is read as the row at J1 from I1 to I2, and Type 2 as the column
                        // at I1 from J1 to J2. Any other Type leaves spline null, and the method
                        // ends without a dialog.
                        spline = curvilinearGrid.GetSplineJ(gridBlock.J1, gridBlock.I1, gridBlock.I2);
                        break;
                    case 2:
                        spline = curvilinearGrid.GetSplineI(gridBlock.I1, gridBlock.J1, gridBlock.J2);
                        break;
                }
                if (spline != null && spline.Count > 1) {
                    global::GridPlus.frmSelectLayer frmSelectLayer = new global::GridPlus.frmSelectLayer(m_viewer, (global::System.Collections.Generic.List<object>)m_layers.Layers, typeof(global::EVRALIX.Common.ViewLayers.SplineLayer), showNewLayerButton: true);
                    if (frmSelectLayer.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK) {
                        global::EVRALIX.Common.ViewLayers.SplineLayer splineLayer = (global::EVRALIX.Common.ViewLayers.SplineLayer)frmSelectLayer.Layer;
                        if (splineLayer != null) {
                            bool isNewLayer = frmSelectLayer.IsNewLayer;
                            // A new layer is named from its ID with three digits, for example ID 7
                            // gives "Spline 007". It is registered in m_layers and the layer list
                            // before use.
                            if (isNewLayer) {
                                splineLayer.Name = $"Spline {splineLayer.ID:D3}";
                                m_layers.AddLayer(splineLayer, true, true);
                                AddLayerHandlers(splineLayer);
                                UpdateLayers(null, null);
                                // In both branches the undo snapshot is saved before the spline is
                                // added to the layer.
                                m_Undo.Save(splineLayer, global::GridPlus.ActionType.AddSpline);
                            } else {
                                m_Undo.Save(splineLayer, global::GridPlus.ActionType.AddSpline);
                            }
                            splineLayer.Add(spline, 1e-09f);
                            splineLayer.UpdateData();
                            glControl1.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same row or column spline as CreateSplineFromGridBlock_Click and copies it to
        /// the clipboard when it has at least two points. ShowGridEditMenu offers guide-point
        /// refinement when GetSplineFromClipboard returns a spline with more than one point.
        /// </summary>
        private void CopyGuidePointsToMemory_Click(object sender, global::System.EventArgs e)
        {
            if (m_selectedObject is global::GridPlus.GridBlock) {
                global::EVRALIX.Common.ViewLayers.Layer activeLayer = GetActiveLayer(isGraphicsLoaded: true);
                if (!(activeLayer is global::GridPlus.CurvilinearGrid)) {
                    return;
                }
                global::GridPlus.CurvilinearGrid curvilinearGrid = (global::GridPlus.CurvilinearGrid)activeLayer;
                global::GridPlus.GridBlock gridBlock = (global::GridPlus.GridBlock)m_selectedObject;
                global::EVRALIX.Common.Geometry.Spline spline = null;
                switch (gridBlock.Type) {
                    case 1:
                        spline = curvilinearGrid.GetSplineJ(gridBlock.J1, gridBlock.I1, gridBlock.I2);
                        break;
                    case 2:
                        spline = curvilinearGrid.GetSplineI(gridBlock.I1, gridBlock.J1, gridBlock.J2);
                        break;
                }
                if (spline != null && spline.Count > 1) {
                    CopySplineToClipboard(activeLayer, spline);
                }
            }
        }
    }
}
