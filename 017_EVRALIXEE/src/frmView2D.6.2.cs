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
        /// Handles a click on a per-group submenu entry. The Tag is always a
        /// BoundaryGroupEditOptions built in AddContextMenuItem, so any other sender or Tag fails
        /// on the cast.
        /// </summary>
        private void ContextMenuEditGroupClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            BoundaryGroupEditOptions obj = (BoundaryGroupEditOptions)item.Tag;

            #region Set Edit CellIJ
            int i = obj.Cell.Col;
            int j = obj.Cell.Row;
            #endregion

            #region Get BC Cell
            // Looks up the clicked cell's entry within the chosen group; the delete and edit
            // branches below pass it on as is.
            BoundaryCell bcCell = obj.Group.FindBcCell(i, j);
            #endregion

            EditOptions opt = obj.Option;
            switch (opt)
            {
                #region EditBcGroup
                case EditOptions.EditBcGroup:
                case EditOptions.EditBcCell:
                #region Edit Bc Cell
                    // Water surface, sediment, salinity and temperature groups share the
                    // open-boundary editor, which gets the group type to tell them apart.
                    if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Water_Surface ||
                        obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Sediment ||
                        obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Salinity ||
                        obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Temperature)
                    {
                        // The "as" casts hand each editor a null cell when the found cell is not
                        // of the expected kind.
                        var frmBcLevel = new frmBcOpen(this, m_model, obj.Group, obj.Group.Type, false, bcCell as BcLevelCell);
                        // Lets the editor highlight the cell it is working on in this map view.
                        frmBcLevel.OnShowCell += ShowWorkingCell;
                        SetControlCenter(frmBcLevel);
                        frmBcLevel.ShowDialog(this);
                        return;
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flows)
                    {
                        var frmBcFlow = new frmBcFlow(this, m_model, obj.Group, bcCell as BcPtSrcCell);
                        frmBcFlow.OnShowCell += ShowWorkingCell;
                        SetControlCenter(frmBcFlow);
                        frmBcFlow.ShowDialog(this);
                        return;
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Withdrawal_Return)
                    {
                        var frmBcWR = new frmBcWR(this, m_model, obj.Group, bcCell as EVRALIX.EFDC.BoundaryConditions.BcWRPair);
                        frmBcWR.OnShowCell += ShowWorkingCell;
                        SetControlCenter(frmBcWR);
                        frmBcWR.ShowDialog(this);
                        return;
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Hydraulic_Structure)
                    {
                        var frmBcStruct = new frmBcStructure(this, m_model, obj.Group, bcCell as EVRALIX.EFDC.BoundaryConditions.BcStructCell);
                        frmBcStruct.OnShowCell += ShowWorkingCell;
                        SetControlCenter(frmBcStruct);
                        frmBcStruct.ShowDialog(this);
                        return;
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Jet)
                    {
                        var frmBcJetPlume = new frmBcJetPlume(this, m_model, obj.Group, bcCell as EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell);
                        frmBcJetPlume.OnShowCell += ShowWorkingCell;
                        SetControlCenter(frmBcJetPlume);
                        frmBcJetPlume.ShowDialog(this);
                        return;
                    }     
                #endregion
                    // Reached only when the group type matches none of the editor branches;
                    // nothing is opened.
                    break;
                #endregion

                #region Delete Cell From Group
                case EditOptions.DeleteBcCell:
                    EE_Boundary.DeleteBcCellBelongGroups(obj.Group, bcCell);
                    return;
                #endregion

                #region Delete Cell Group
                case EditOptions.DeleteBcGroup:
                    #region Delete BC Cell Group
                    // Each group type lives in its own model list, so deletion must target the
                    // list matching the type; the level list holds all four level-style types.
                    if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Water_Surface ||
                       obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Sediment ||
                       obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Salinity ||
                       obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Temperature)
                    {
                        EE_Boundary.DeleteBcGroup(m_model.BcGroupLevel, obj.Group);
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Flows)
                    {
                        EE_Boundary.DeleteBcGroup(m_model.BcGroupFlow, obj.Group);
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Withdrawal_Return)
                    {
                        EE_Boundary.DeleteBcGroup(m_model.BcGroupWR, obj.Group);
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Hydraulic_Structure)
                    {
                        EE_Boundary.DeleteBcGroup(m_model.BcGroupStruct, obj.Group);
                    }
                    else if (obj.Group.Type == EVRALIX.EFDC.BoundaryConditions.BoundaryType.Jet)
                    {
                        EE_Boundary.DeleteBcGroup(m_model.BcGroupJet, obj.Group);
                    }    
                    // The map is redrawn after any delete attempt so the removed group's cells
                    // disappear from the view.
                    glControl1.Invalidate();
                    #endregion
                    return;
                #endregion

                #region View Cell Group
                case EditOptions.BCCellGroup:
                    EE_Boundary.View_BCGroups(this.MdiParent, m_model, obj.Group);
                    return;
                #endregion

                #region Edit Group Name
                case EditOptions.BCRenameGroup:
                    EE_Boundary.EditBcGroupLabel(this.MdiParent, m_model, obj.Group);
                    // Redraws so the new group label shows on the map.
                    glControl1.Invalidate();
                    break;
            #endregion

                #region View Group Flow
                case EditOptions.BCViewGroupFlow:
                    EE_Boundary.View_BC_Group_Flow(this.MdiParent, m_model, obj.Group);
                    return;
                #endregion

                #region View HS Flow
                case EditOptions.ViewHSFlowPlot:
                case EditOptions.ViewHSHeadPlot:
                case EditOptions.ViewHSBlock1Extra1Plot:
                case EditOptions.ViewHSBlock2Extra1Plot:
                    // The HS plot index is the option's distance from ViewHSFlowPlot, so these
                    // four enum members must stay consecutive in that order: flow gives 0, head 1,
                    // block 1 extra gives 2, block 2 extra gives 3.
                    EE_Boundary.View_BC_HSGroup(this.MdiParent, m_model, obj.Group, (int)obj.Option - (int)EditOptions.ViewHSFlowPlot);
                    return;

                #endregion
            }
        }
        /// <summary>
        /// Adds a top-level context menu item tagged with the option, the clicked point, the object
        /// and the current selection, and for boundary and station options may attach submenus.
        /// </summary>
        private ToolStripMenuItem AddContextMenuItem(string text, EditOptions opt, object obj, EVRALIX.Common.Geometry.Point3D point)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, ContextMenuItemClick);
            item.Tag = new ObjectEditOptions(opt, point, obj, m_selection);
            m_menu.Items.Add(item);
            switch (opt)
            {
                case EditOptions.BCCellGroup:
                case EditOptions.DeleteBcGroup:
                case EditOptions.DeleteBcCell:
                case EditOptions.BCRenameGroup:
                case EditOptions.ViewHSFlowPlot:
                case EditOptions.ViewHSHeadPlot:
                case EditOptions.ViewHSBlock1Extra1Plot:
                case EditOptions.ViewHSBlock2Extra1Plot:
                case EditOptions.BCViewGroupFlow:
                case EditOptions.EditBcInflow:
                case EditOptions.EditBcCell:
                case EditOptions.EditBcGroup:
                case EditOptions.BC_NEW:
                    // Group submenus are built only for a single selected object, and that object
                    // is then cast to Cell, so these options must only be offered when a cell is
                    // selected.
                    if (m_selection.Objects.Count == 1)
                    {
                        Cell c = (Cell)obj;
                        List<BoundaryGroupBase> bcs = FindBCCell(m_model, c);
                        // Per-group submenu items are added only when the cell belongs to more
                        // than one boundary group; with one or no group the top item stays a plain
                        // entry handled by ContextMenuItemClick.
                        if (bcs.Count > 1)
                        {
                            foreach (BoundaryGroupBase bc in bcs)
                            {
                                ToolStripMenuItem bcItem = new ToolStripMenuItem(bc.Name, null, ContextMenuEditGroupClick);
                                // Each group entry carries the clicked cell, the group and the
                                // chosen option, which ContextMenuEditGroupClick unpacks to act on
                                // that exact group.
                                bcItem.Tag = new BoundaryGroupEditOptions(c, bc, opt);
                                item.DropDownItems.Add(bcItem);
                            }
                        }
                    }
                    break;

                // Station items get a submenu whose plot entries depend on the comparison type;
                // continuous stations get calibration settings only.
                case EditOptions.StationCaliParamMenu:
                    if (obj is EFDC.Station)
                    {
                        EFDC.Station s = (EFDC.Station)obj;

                        AddContextSubMenuItem(item, "Calibration Settings", EditOptions.StationCaliParamMain, s, point, 0);
                        switch (s.Type)
                        {
                            case EFDC.ComparisonType.Continuous:
                                break;
                            case EFDC.ComparisonType.Flow:
                            case EFDC.ComparisonType.Constituent:
                                AddContextSubMenuItem(item, "Time Series Plot", EditOptions.StationCaliParamTimeSeriesPlots, s, point, 0);
                                AddContextSubMenuItem(item, "Correlation Plot", EditOptions.StationCaliParamCorrelationPlots, s, point, 0);
                                break;
                            case EFDC.ComparisonType.Inflows:
                            case EFDC.ComparisonType.Withdrawals:
                                AddContextSubMenuItem(item, "Time Series Plot", EditOptions.StationCaliParamTimeSeriesPlots, s, point, 0);
                                break;
                            case EFDC.ComparisonType.WaterQualityGroup:
                                AddContextSubMenuItem(item, "Vertical Profile Plot", EditOptions.StationCaliParamVerticalProfile, s, point, 0);
                                break;
                            case EFDC.ComparisonType.CruiseLine:
                                AddContextSubMenuItem(item, "Cruise Line Plot", EditOptions.StationCaliParamCruiseALine, s, point, 0);
                                AddContextSubMenuItem(item, "Cruise Profile Plot", EditOptions.StationCaliParamCruiseProfile, s, point, 0);
                                break;
                        }
                    }
                    break;
                // These options need no submenu and return straight away.
                case EditOptions.PreferStr:
                case EditOptions.PreviewChart:
                case EditOptions.ModifyLayerThickness:
                case EditOptions.DownloadPostviewPlot:
                case EditOptions.DownloadPostviewPlotCurrent:
                    return item;
            }

            return item;
        }
        #endregion
    }
}
