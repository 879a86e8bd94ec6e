/*
 * Builds the map view's right-click menu entries and carries out choices aimed at one particular
 * boundary-condition group. AddContextMenuItem adds a top-level item tagged with the option, the
 * clicked point, the object and the current selection. For boundary options, when a single
 * selected cell belongs to more than one group, it adds one sub-item per group. Clicking one of
 * those sub-items reaches ContextMenuEditGroupClick, which finds the cell within that group and
 * calls the matching boundary editor or viewer. For a station under Calibration, the plot
 * sub-items depend on the station's comparison type.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Interfaces;
using Microsoft.Web.WebView2.Core;
using OpenTK.Mathematics;
using OpenTK.WinForms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EFDC = EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        #region Context Menu
        /// <summary>
        /// Handles the per-group sub-items that AddContextMenuItem creates. Each sub-item's Tag
        /// names the cell, the group and the option, so one handler serves every group listed under
        /// an item.
        /// </summary>
        private void ContextMenuEditGroupClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // The Tag is always a BoundaryGroupEditOptions, because AddContextMenuItem gives this
            // handler only to sub-items tagged that way.
            BoundaryGroupEditOptions obj = (BoundaryGroupEditOptions)item.Tag;

            #region Set Edit CellIJ
            // Column maps to i and row maps to j, which is the order FindBcCell and
            // DeleteBcCellBelongGroups take.
            int i = obj.Cell.Col;
            int j = obj.Cell.Row;
            #endregion

            #region Get BC Cell
            // The lookup is limited to the chosen group, so a cell shared by several groups
            // resolves to that group's entry. Only the edit cases use the result.
            BoundaryCell bcCell = obj.Group.FindBcCell(i, j);
            #endregion

            EditOptions opt = obj.Option;
            switch (opt)
            {
                #region EditBcGroup
                case EditOptions.EditBcGroup:
                case EditOptions.EditBcCell:
                #region Edit Bc Cell
                    // Each group kind opens its own editor, handed the cell found in that group.
                    BoundaryEdits.EditBcGroupDialog(this, m_model, obj.Group, bcCell);
                    return;
                #endregion
                #endregion

                #region Delete Cell From Group
                case EditOptions.DeleteBcCell:
                    // Removes the cell only from the selected group and leaves the cell's other
                    // groups unchanged.
                    BoundaryEdits.DeleteBcCellBelongGroups(m_model, obj.Group, i, j);
                    return;
                #endregion

                #region Delete Cell Group
                case EditOptions.DeleteBcGroup:
                    #region Delete BC Cell Group
                    BoundaryEdits.DeleteBcGroup(m_model, obj.Group);
                    // Redraws the GL view so the deleted group's cells no longer show as
                    // boundaries.
                    glControl1.Invalidate();
                    #endregion
                    return;
                #endregion

                #region View Cell Group
                case EditOptions.ViewBcGroup:
                    EE_Boundary.View_BCGroups(this.MdiParent, m_model, obj.Group, false);
                    return;
                #endregion

                #region Edit Group Name
                case EditOptions.EditBcLabel:
                    BoundaryEdits.EditBcGroupLabel(this.MdiParent, obj.Group);
                    // Redraws the view so the new group name appears on the map.
                    glControl1.Invalidate();
                    break;
            #endregion

                #region View Group Flow
                case EditOptions.ViewBcGroupFlow:
                    EE_Boundary.View_BC_Group_Flow(this.MdiParent, m_model, obj.Group);
                    return;
                #endregion

                #region View HS Flow
                case EditOptions.ViewOpeningStates:
                case EditOptions.ViewOpeningHeight:
                case EditOptions.ViewOpeningWith:
                case EditOptions.ViewOpeningSill:
                    // The HS plot index is the option's distance from ViewOpeningStates, so these
                    // four enum members must stay consecutive in that order: state gives 0,
                    // height 1, width 2, sill 3.
                    EE_Boundary.View_BC_HSGroup(this.MdiParent, m_model, obj.Group, (int)obj.Option - (int)EditOptions.ViewOpeningStates);
                    return;

                #endregion
            }
        }
        /// <summary>
        /// Creates one top-level menu item and adds it to m_menu; the caller gets the item back so
        /// it can attach more sub-items.
        /// </summary>
        private ToolStripMenuItem AddContextMenuItem(string text, EditOptions opt, object obj, EVRALIX.Common.Geometry.Point3D point)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, ContextMenuItemClick);
            // Captures m_selection when the item is built, so the click acts on the selection as
            // it was when the menu opened.
            item.Tag = new ObjectEditOptions(opt, point, obj, m_selection);
            m_menu.Items.Add(item);
            switch (opt)
            {
                case EditOptions.ViewBcGroup:
                case EditOptions.DeleteBcGroup:
                case EditOptions.DeleteBcCell:
                case EditOptions.EditBcLabel:
                case EditOptions.ViewOpeningStates:
                case EditOptions.ViewOpeningHeight:
                case EditOptions.ViewOpeningWith:
                case EditOptions.ViewOpeningSill:
                case EditOptions.ViewBcGroupFlow:
                case EditOptions.EditBcCell:
                case EditOptions.EditBcGroup:
                    // For these options, obj must be a Cell whenever exactly one object is
                    // selected. With several objects selected, no group sub-items are added.
                    if (m_selection.Objects.Count == 1)
                    {
                        Cell c = (Cell)obj;
                        List<BoundaryGroupBase> bcs = FindBCCell(m_model, c);
                        // A group list appears only when the cell is shared. For example, a cell
                        // in two groups gets two named sub-items, while a cell in a single group
                        // gets none and is handled by the top-level item.
                        if (bcs.Count > 1)
                        {
                            foreach (BoundaryGroupBase bc in bcs)
                            {
                                // These sub-items use ContextMenuEditGroupClick rather than
                                // ContextMenuItemClick, so a click acts on the one group named.
                                ToolStripMenuItem bcItem = new ToolStripMenuItem(bc.Name, null, ContextMenuEditGroupClick);
                                bcItem.Tag = new BoundaryGroupEditOptions(c, bc, opt);
                                item.DropDownItems.Add(bcItem);
                            }
                        }
                    }
                    break;

                // Objects that are not stations get the bare Calibration item with no sub-items.
                case EditOptions.Calibration:
                    if (obj is EFDC.Station)
                    {
                        EFDC.Station s = (EFDC.Station)obj;

                        // Every station gets a settings entry, whatever its comparison type.
                        AddContextSubMenuItem(item, "Calibration Settings", EditOptions.CalibSettings, s, point, 0);
                        switch (s.Type)
                        {
                            // HF stations get no plot entries, so their only sub-item is
                            // Calibration Settings.
                            case EFDC.ComparisonType.HF:
                                break;
                            case EFDC.ComparisonType.Flow:
                            case EFDC.ComparisonType.TS:
                                AddContextSubMenuItem(item, "Time Series Plot", EditOptions.CalibTimeSeries, s, point, 0);
                                AddContextSubMenuItem(item, "Correlation Plot", EditOptions.CalibCorrelation, s, point, 0);
                                break;
                            case EFDC.ComparisonType.HydraulicStructures:
                            case EFDC.ComparisonType.CP:
                                AddContextSubMenuItem(item, "Time Series Plot", EditOptions.CalibTimeSeries, s, point, 0);
                                break;
                            case EFDC.ComparisonType.VP:
                                AddContextSubMenuItem(item, "Vertical Profile Plot", EditOptions.CalibVertProfile, s, point, 0);
                                break;
                            case EFDC.ComparisonType.CR:
                                AddContextSubMenuItem(item, "Cruise Line Plot", EditOptions.CalibCruiseLine, s, point, 0);
                                AddContextSubMenuItem(item, "Cruise Profile Plot", EditOptions.CalibCruiseProfile, s, point, 0);
                                break;
                        }
                    }
                    break;
            }

            return item;
        }
        #endregion
    }
}
