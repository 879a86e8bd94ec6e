/*
 * Handles the boundary-condition actions of the model control form's tree and context menus:
 * deleting, viewing, editing, duplicating and redistributing flow for groups, and showing the
 * report for a selection. Each handler decodes a MainMenuItems value. The remainder modulo 10000
 * is a 1-based group position, and the value minus that remainder is the group category. With
 * these the handler picks the matching list in m_model.BoundaryConditionRepository. Destructive
 * actions ask a Yes/No question first, change the repository lists, and then refresh through
 * EE_Menu.UpdateTreeMenu and/or UpdateMenu. ShowReport sends HTML to the wbReport WebView2
 * control, switching to an intercepted request answered by ServeLargeReport when the page is too
 * large to pass as a string.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using EVRALIX.Visualization;
using System.Xml.Serialization;
using System.Net.Http;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using Microsoft.Web.WebView2.Core;
using MathNet.Numerics.Statistics;

using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EE
{
    using EVRALIX.Common;
    using EVRALIX.Common.Enums;
    using EVRALIX.EFDC.BoundaryConditions;
    using Microsoft.Web.WebView2.Core;

    
    public partial class frmModelControl : Form
    {
        /// <summary>
        /// Try to remove a boundary group from the App's memory, if possible
        /// </summary>
        /// <typeparam name="T">The BCGroup type, e.g., structures.</typeparam>
        /// <param name="groups">The BCGroup list, like BcGroupStruct.</param>
        /// <param name="id">1-based index, so the struct group "id" can.</param>
        private void TryDeleteGroupAndUpdate<T>(List<T> groups, int id) 
            where T : BoundaryGroupBase
        {
            // Accepts only positions 1..Count, so a zero, negative or too-large id deletes nothing
            // and triggers no menu refresh. With three groups, id 3 reads groups[2] and id 4 is
            // ignored.
            if (id  > 0 && id <= groups.Count)
            {
                var group = groups[id - 1];
                // Passes the model and the group's own name to the group so that it removes itself
                // together with its series; the repository list is not touched here directly.
                group.DeleteBCSandSeries(m_model, group.Name, false);

                // The menu is refreshed on the form held by the group's model, which need not be
                // this form. If the model or its Form is null, or that Form is not a
                // frmModelControl, the deletion still stands but no menu is rebuilt.
                var frmParent = group.Model?.Form as frmModelControl;
                frmParent?.UpdateMenu();
            }
        }

        /// <summary>
        /// Auto-open a BCS Group in the same was as double-clickingg it, 
        /// nice and clean shortcut.
        /// </summary>
        private void TryViewGroup<T>(List<T> groups, int id) where T : BoundaryGroupBase
        {
            // Uses the same 1..Count guard as the delete helper; the null check below covers lists
            // that hold null entries.
            if (id  > 0 && id <= groups.Count)
            {
                var group = groups[id - 1];
                if (group != null)
                    EE_Boundary.View_BCGroups(m_parent, m_model, group, true);
            }
        }

        /// <summary>
        /// Context-menu handler that deletes a whole group together with its series. It expects the
        /// clicked ToolStripMenuItem's Tag to carry a MainMenuItems value that combines category
        /// and position.
        /// </summary>
        private void DeleteAllSeriesClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;

            if (item == null)
                return;

            // A sender of another type, or a Tag that is not a MainMenuItems, ends the handler
            // quietly before any prompt is shown.
            if (!(item.Tag is MainMenuItems selectedItem))
                return;

            // Splits the encoded value. A tag equal to StructureBC + 2 gives id 2 and mainType
            // StructureBC, provided category values are multiples of 10000 and positions stay
            // below 10000.
            int id = (int)selectedItem % 10000;
            var mainType = (MainMenuItems)((int)selectedItem - id);

            // Answering No returns here, so neither the repository nor the tree changes.
            if (DialogService.Show("Are you sure you want to delete the selected BC Group and ALL associated series?", "Boundary Conditions", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // Categories other than the five group lists delete nothing, but the tree is still
            // refreshed below.
            switch (mainType)
            {
                case MainMenuItems.LevelBC:
                    TryDeleteGroupAndUpdate(m_model.BoundaryConditionRepository.BcGroupLevel, id);
                    break;

                case MainMenuItems.PointSourceBC:
                    TryDeleteGroupAndUpdate(m_model.BoundaryConditionRepository.BcGroupPointSource, id);
                    break;

                case MainMenuItems.WithdrawalReturnBC:
                    TryDeleteGroupAndUpdate(m_model.BoundaryConditionRepository.BcGroupWR, id);
                    break;

                case MainMenuItems.StructureBC:
                    TryDeleteGroupAndUpdate(m_model.BoundaryConditionRepository.BcGroupStruct, id);
                    break;

                case MainMenuItems.JetPlumeBC:
                    TryDeleteGroupAndUpdate(m_model.BoundaryConditionRepository.BcGroupJet, id);
                    break;
            }

            // Rebuilds the tree with the full encoded item, not just the category, so the refresh
            // knows which selection was acted on.
            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
        }

        /// <summary>
        /// Variant of DeleteAllSeriesClick that casts sender and Tag directly, so it requires a
        /// ToolStripMenuItem carrying a MainMenuItems tag. It also uses the one-argument
        /// DeleteBCSandSeries overload.
        /// </summary>
        private void DeleteAllSeriesClick1(object sender, EventArgs e)
        {
            MainMenuItems selectedItem = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            int id = (int)selectedItem % 10000;
            var mainType = (MainMenuItems)((int)selectedItem - id);

            if (DialogService.Show("Are you sure you want to delete the selected BC Group and ALL associated series?", "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                switch (mainType)
                {
                    case MainMenuItems.LevelBC:
                        // The position must not exceed the list length; it becomes a 0-based index
                        // on the next line, so position 1 reads element 0.
                        if (id <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                        {
                            var group = m_model.BoundaryConditionRepository.BcGroupLevel[id - 1];
                            group.DeleteBCSandSeries(m_model);
                            (group.Model.Form as frmModelControl)?.UpdateMenu();
                        }
                        break;

                    case MainMenuItems.PointSourceBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                        {
                            var group = m_model.BoundaryConditionRepository.BcGroupPointSource[id - 1];
                            group.DeleteBCSandSeries(m_model);
                            (group.Model.Form as frmModelControl)?.UpdateMenu();
                        }
                        break;

                    case MainMenuItems.WithdrawalReturnBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                        {
                            var group = m_model.BoundaryConditionRepository.BcGroupWR[id - 1];
                            group.DeleteBCSandSeries(m_model);
                            (group.Model.Form as frmModelControl)?.UpdateMenu();
                        }
                        break;

                    case MainMenuItems.StructureBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                        {
                            var group = m_model.BoundaryConditionRepository.BcGroupStruct[id - 1];
                            group.DeleteBCSandSeries(m_model);
                            (group.Model.Form as frmModelControl)?.UpdateMenu();
                        }
                        break;

                    case MainMenuItems.JetPlumeBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                        {
                            var group = m_model.BoundaryConditionRepository.BcGroupJet[id - 1];
                            group.DeleteBCSandSeries(m_model);
                            (group.Model.Form as frmModelControl)?.UpdateMenu();
                        }
                        break;
                }
            }
            // Unlike in DeleteAllSeriesClick, this tree refresh sits outside the confirmation
            // block and runs even when the user answers No.
            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
        }

        /// <summary>
        /// Removes the selected group after deleting particular kinds of its series, with the kinds
        /// depending on the category, and then calls m_model.UpdateNCSER. The menu is rebuilt at
        /// the end whatever the answer.
        /// </summary>
        private void DeleleFlowWRPressureClick(object sender, EventArgs e)
        {
            MainMenuItems selectedItem = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            int id = (int)selectedItem % 10000;
            // type keeps the category as a plain int and is cast back for the switch. For a tag of
            // JetPlumeBC + 1, id is 1 and type is the JetPlumeBC value.
            int type = (int)selectedItem - id;

            DialogResult response = DialogService.Show("Are you sure you want to delete the selected BC Groups and their flows/pressure/WR series?", "Boundary Conditions",
                MessageBoxButtons.YesNo);

            if (response == DialogResult.Yes)
            {
                switch ((MainMenuItems)type)
                {
                    case MainMenuItems.LevelBC:
                    {
                        if (id <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                        {
                            OpenBcGroup group = m_model.BoundaryConditionRepository.BcGroupLevel[id - 1];

                            // Level groups drop three kinds of series (first-level, second-level
                            // and harmonic) before the group itself leaves the list.
                            group.DeleteFirstLevelDataSeriesInGroup(m_model);
                            group.DeleteSecondLevelDataSeriesInGroup(m_model);
                            group.DeleteHarmonicDataSeriesInGroup(m_model);

                            // The group is found again by its Index rather than removed by
                            // position. If several groups share an Index, the first one with that
                            // Index is removed. A match always exists because the group was just
                            // read from this list, so RemoveAt never receives -1 here.
                            m_model.BoundaryConditionRepository.BcGroupLevel.RemoveAt(
                                m_model.BoundaryConditionRepository.BcGroupLevel.FindIndex(delegate(OpenBcGroup item)
                                {
                                    return (item.Index.Equals(group.Index));
                                })
                            );
                            // UpdateNCSER runs only after the list has shrunk, so it sees the
                            // model without this group.
                            m_model.UpdateNCSER();
                        }
                        break;
                    }

                    case MainMenuItems.PointSourceBC:
                    {
                        if (id <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                        {
                            PointSourceBcGroup group = m_model.BoundaryConditionRepository.BcGroupPointSource[id - 1];
                            // Point-source groups lose only their flow series before removal.
                            group.DeleteFlowDataSeriesInBCFlow(m_model);

                            m_model.BoundaryConditionRepository.BcGroupPointSource.RemoveAt(
                                m_model.BoundaryConditionRepository.BcGroupPointSource.FindIndex(delegate(PointSourceBcGroup item)
                                {
                                    return (item.Index.Equals(group.Index));
                                })
                            );
                            m_model.UpdateNCSER();
                        }
                        break;
                    }

                    case MainMenuItems.WithdrawalReturnBC:
                    {
                        if (id <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                        {
                            WithdrawalReturnBcGroup group = m_model.BoundaryConditionRepository.BcGroupWR[id - 1];

                            // Withdrawal/return groups, like structure groups below, are removed
                            // from the list with no series deletion call in this handler.
                            m_model.BoundaryConditionRepository.BcGroupWR.RemoveAt(
                                m_model.BoundaryConditionRepository.BcGroupWR.FindIndex(delegate(WithdrawalReturnBcGroup item)
                                {
                                    return (item.Index.Equals(group.Index));
                                })
                            );
                            m_model.UpdateNCSER();
                        }
                        break;
                    }

                    case MainMenuItems.StructureBC:
                    {
                        if (id <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                        {
                            StructureBcGroup group = m_model.BoundaryConditionRepository.BcGroupStruct[id - 1];

                            m_model.BoundaryConditionRepository.BcGroupStruct.RemoveAt(
                                m_model.BoundaryConditionRepository.BcGroupStruct.FindIndex(delegate(StructureBcGroup item)
                                {
                                    return (item.Index.Equals(group.Index));
                                })
                            );
                            m_model.UpdateNCSER();
                        }
                        break;
                    }

                    case MainMenuItems.JetPlumeBC:
                    {
                        if (id <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                        {
                            JetPlumeBcGroup group = m_model.BoundaryConditionRepository.BcGroupJet[id - 1];

                            // Jet-plume groups drop both their flow series and their WR series
                            // before removal.
                            group.DeleteFlowDataSeriesInBCJetPlume(m_model);
                            group.DeleteWRSeriesInBCJetPlume(m_model);

                            m_model.BoundaryConditionRepository.BcGroupJet.RemoveAt(
                                m_model.BoundaryConditionRepository.BcGroupJet.FindIndex(delegate(JetPlumeBcGroup item)
                                {
                                    return (item.Index.Equals(group.Index));
                                })
                            );
                            m_model.UpdateNCSER();
                        }
                        break;
                    }
                }
            }
            // Runs whether the user answered Yes or No.
            UpdateMenu();
        }

        /// <summary>
        /// Creates a form of the given type name in this namespace by reflection and shows it.
        /// Used by the context menu.
        /// </summary>
        public void GetForm(string name)
        {
            // Looks up a constructor taking exactly two object parameters. The type name is
            // prefixed with this namespace, so name must be a bare class name of a form defined in
            // EVRALIX.EE.
            var paramV = new System.Type[] { typeof(object), typeof(object) };
            // throwOnError set to true makes a missing type raise an exception instead of
            // returning null. A type without an (object, object) constructor gives a null ctor,
            // and the Invoke call then fails.
            var ctor = System.Type.GetType("EVRALIX.EE." + name, true).GetConstructor(paramV);
            // Passes m_parent and m_model in that order; the cast throws if the created object is
            // not a Form.
            var frmType = (Form)ctor.Invoke(new object[] { this.m_parent, this.m_model });
            frmType?.Show();
        }

        /// <summary>
        /// Resolves the selected group without deleting any series, hands it to DeleteBoundary, and
        /// then refreshes both the tree and the menu.
        /// </summary>
        private void DeleteBoundaryClick(object sender, EventArgs e)
        {
            // Stays null when the position exceeds the list length or the category has no group
            // list; DeleteBoundary then does nothing.
            BoundaryGroupBase group = null;
            var item = sender as ToolStripMenuItem;
            // The direct cast requires sender to be a ToolStripMenuItem whose Tag holds a
            // MainMenuItems value.
            var menuType = (MainMenuItems)item.Tag;

            int id = (int)menuType % 10000;
            var mainType = (MainMenuItems)((int)menuType - id);

            if (DialogService.Show("Are you sure you want to delete the selected BC Groups?", "Boundary Conditions", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                 switch (mainType)
                {
                    case MainMenuItems.LevelBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                            group = m_model.BoundaryConditionRepository.BcGroupLevel[id - 1];
                        break;
                    case MainMenuItems.PointSourceBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                            group = m_model.BoundaryConditionRepository.BcGroupPointSource[id - 1];
                        break;
                    case MainMenuItems.WithdrawalReturnBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                            group = m_model.BoundaryConditionRepository.BcGroupWR[id - 1];
                        break;
                    case MainMenuItems.StructureBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                            group = m_model.BoundaryConditionRepository.BcGroupStruct[id - 1];
                        break;
                    case MainMenuItems.JetPlumeBC:
                        if (id <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                            group = m_model.BoundaryConditionRepository.BcGroupJet[id - 1];
                        break;
                }

                // Reached only after Yes, as are the two refresh calls that follow.
                DeleteBoundary(group);

                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, menuType);
                UpdateMenu();
            }
        }

        /// <summary>
        /// Removes the given boundary group from the model.
        /// </summary>
        /// <param name="group">Could be null, no checks before method call</param>
        private void DeleteBoundary(EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase group)
        {
            // Null arrives from DeleteBoundaryClick when no group matched the selection.
            if (group == null)
                return;

            // Dispatches on the group's own Type, not on the menu category, so the list searched
            // is the one that matches the group's kind.
            switch (group.Type)
            {
                case BoundaryType.Discharge:
                    // Removes the first point-source group whose Index equals this group's Index.
                    // Only the list entry is removed; no series deletion is called here.
                    this.m_model.BoundaryConditionRepository.BcGroupPointSource.RemoveAt(this.m_model.BoundaryConditionRepository.BcGroupPointSource.FindIndex(delegate(PointSourceBcGroup item)
                    {
                        return (item.Index.Equals(group.Index));
                    }));
                    break;

                case BoundaryType.Structure:
                    this.m_model.BoundaryConditionRepository.BcGroupStruct.RemoveAt(this.m_model.BoundaryConditionRepository.BcGroupStruct.FindIndex(delegate(StructureBcGroup item)
                    {
                        return (item.Index.Equals(group.Index));
                    }));
                    // Structure removal is the only case that also changes JsonInputData: its
                    // NumberOfEquations drops by one for each removed group.
                    this.m_model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations -= 1;
                    break;

                case BoundaryType.Level:
                    this.m_model.BoundaryConditionRepository.BcGroupLevel.RemoveAt(this.m_model.BoundaryConditionRepository.BcGroupLevel.FindIndex(delegate(OpenBcGroup item)
                    {
                        return (item.Index.Equals(group.Index));
                    }));
                    break;

                case BoundaryType.WithdrawalReturn:
                    this.m_model.BoundaryConditionRepository.BcGroupWR.RemoveAt(this.m_model.BoundaryConditionRepository.BcGroupWR.FindIndex(delegate(WithdrawalReturnBcGroup item)
                    {
                        return (item.Index.Equals(group.Index));
                    }));
                    break;

                case BoundaryType.JetPlume:
                    this.m_model.BoundaryConditionRepository.BcGroupJet.RemoveAt(this.m_model.BoundaryConditionRepository.BcGroupJet.FindIndex(delegate(JetPlumeBcGroup item)
                    {
                        return (item.Index.Equals(group.Index));
                    }));
                    break;
            }
        }

        /// <summary>
        /// Spreads the total flow of the selected point-source group's first flow series across
        /// layers, using the layer weights of one chosen grid cell. After the confirmation it works
        /// on m_model, and only PointSourceBC selections within the list length are processed.
        /// </summary>
        public void SetUniformLayerFlow(Model model, MainMenuItems selectedItem)
        {
            var kAdjust = 0; // Traditional bed level was INT = 1.
            var numLayers = 0;
            var targetCId = 0;
            var kWithFlow = 0;

            DialogResult response = DialogService.Show("Are you sure you want to redistribute the flows to uniform flow by layer for the selected BC Groups?",
                "Boundary Conditions", MessageBoxButtons.YesNo);

            if (response != DialogResult.Yes)
                return;

            int id = (int)selectedItem % 10000;
            var mainType = (MainMenuItems)((int)selectedItem - id);

            if (mainType != MainMenuItems.PointSourceBC)
                return;

            // A position above the list length ends the method after the prompt, with no message.
            if (!(id <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count))
                return;

            // QSER is indexed from 0 while FlowSeriesId is 1-based, hence the -1. The group must
            // have at least one cell, since Cells[0] is read without a check.
            var firstTimeSeriesInGroup = m_model.BoundaryConditionRepository.BcGroupPointSource[id - 1].Cells[0].Options.FlowSeriesId - 1;

            // Starting at KC lets any cell with KL up to KC qualify in the search below.
            numLayers = m_model.Grid.KC;

            // Set target cell to the one with the shallowest bed
            foreach (var ptGroup in m_model.BoundaryConditionRepository.BcGroupPointSource)
            {
                // Every point-source group is scanned, not just the selected one, so cells of
                // other groups that share the same flow series also take part.
                foreach (var ptCell in ptGroup.Cells)
                {
                    if (ptCell != null && ptCell.Options.FlowSeriesId - 1 == firstTimeSeriesInGroup)
                    {
                        var cell = m_model.Grid.Cell(ptCell.Options.column_idx, ptCell.Options.row_idx);
                        // Keeps the cell with the smallest KL, and the >= lets a later cell with
                        // an equal KL replace an earlier one. With cells of KL 3, 2 and 2, the
                        // second of the two KL-2 cells becomes the target.
                        if (cell != null && numLayers >= cell.KL)
                        {
                            numLayers = cell.KL;
                            targetCId = cell.ID;
                        }
                    }
                }
            }

            // Falls back to one layer and cell LC when no usable cell was found or the chosen
            // cell's ID is below 2. For example, when no cell matches, targetCId stays 0 and LC is
            // chosen.
            if (numLayers < 1 || numLayers > m_model.Grid.KC || targetCId < 2)
            {
                numLayers = 1;
                targetCId = m_model.Grid.LC;
            }

            // Update flow series for all groups, using the target cell number for layers
            // If this was never utilized before, the setup will be incorrect
            if (firstTimeSeriesInGroup >= 0 && firstTimeSeriesInGroup < m_model.QSER.Count)
            {
                // Each time row t is rewritten on its own, and the sum over all KC layer values
                // becomes the amount to redistribute.
                for (int t = 0; t < m_model.QSER[firstTimeSeriesInGroup].RowCnt; ++t)
                {
                    // Worked example with KC = 3 and a target cell KL of 2. A row of 1, 2 and 3
                    // sums to 6, and all three layers are zeroed starting from kAdjust 0. Layers 1
                    // and 2 then receive 6 × DZCK(target, 1, 1) and 6 × DZCK(target, 2, 1), while
                    // layer 0 stays 0. The row still totals 6 only when those two DZCK values sum
                    // to 1.
                    float volumePerTimeStep = 0.0f;
                    // The sum covers every layer, so flow held in layers that end up zeroed is not
                    // lost but moved into layers KL - 1 through KC - 1.
                    for (int k = 0; k < m_model.Grid.KC; ++k)
                        volumePerTimeStep += m_model.QSER[firstTimeSeriesInGroup].Values[t, k];

                    // Clear everything out first
                    for (int k = kAdjust; k < m_model.Grid.KC; ++k)
                        m_model.QSER[firstTimeSeriesInGroup].Values[t, k] = 0.0f;

                    // Base all cells on the target one that we determined earlier
                    for (int k = (m_model.Grid.Cells[targetCId].KL - 1); k < m_model.Grid.KC; ++k)
                        m_model.QSER[firstTimeSeriesInGroup].Values[t, k] = volumePerTimeStep * m_model.Grid.DZCK(targetCId, k, 1f);
                }
            }

            // This message is shown once the method gets past the early returns, whether or not
            // the series index was in range.
            DialogService.Show("Converted 1 flow series to uniform flow by layer", EFDC.EE_Config.ApplicationName());   
        }

        /// <summary>
        /// Opens the editor for the selected boundary group, or offers to add a new group.
        /// </summary>
        public void EditBoundary(Model model, MainMenuItems selectedItem)
        {
            // reRender records whether the edit dialog reported a changed series total or name;
            // only then is the menu rebuilt at the end.
            bool reRender = false;
            int id = (int)selectedItem % 10000;
            var selectedItemType = (MainMenuItems)((int)selectedItem - id);

            // Position 0 means the category node itself was chosen, so the context menu gets
            // creation entries instead of an editor opening. The groundwater category skips this
            // branch and opens its form below.
            if (id < 1 && selectedItemType != MainMenuItems.GroundWaterBC)
            {
                this.AddContextMenuItem("New Boundary Group", selectedItem, new EventHandler(this.AddBoundaryClick));

                // The extra "New Multiple Groups" entry is offered only for the top-level
                // Boundaries item.
                if (selectedItem == MainMenuItems.Boundaries)
                    this.AddContextMenuItem("New Multiple Groups", selectedItem, new EventHandler(this.AddMultipleBoundariesClick));

                return;
            }

            // The placeholders take the position and a readable category name, giving for example
            // "Invalid boundary group index 7 for Discharge!".
            string fail = "Invalid boundary group index {0} for {1}!";
            switch (selectedItemType)
            {
                case MainMenuItems.LevelBC:
                    if (id <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                    {
                        OpenBcGroup group = m_model.BoundaryConditionRepository.BcGroupLevel[id - 1];
                        // Opens a modal editor centred on m_parent. On OK the report is refreshed
                        // for the same selection, and the form's flag decides whether the menu is
                        // rebuilt. Cancel changes neither.
                        frmBcOpen f = new frmBcOpen(m_parent, m_model, group, group.Type, true, null, false);
                        Utilities.SetControlCenter(m_parent, f);
                        if (f.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(model, selectedItem);
                            reRender = f.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Water Level"));

                    break;
                case MainMenuItems.PointSourceBC:
                    if (id <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                    {
                        var group = m_model.BoundaryConditionRepository.BcGroupPointSource[id - 1];
                        var freshForm = new frmBC_PointSource(m_parent, m_model, group, null, false);
                        Utilities.SetControlCenter(m_parent, freshForm);
                        if (freshForm.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(model, selectedItem);
                            reRender = freshForm.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Discharge"));
                    break;

                case MainMenuItems.WithdrawalReturnBC:
                    if (id <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                    {
                        WithdrawalReturnBcGroup group = m_model.BoundaryConditionRepository.BcGroupWR[id - 1];
                        frmBcWR f = new frmBcWR(m_parent, m_model, group, null, false);
                        Utilities.SetControlCenter(m_parent, f);
                        if (f.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(model, selectedItem);
                            reRender = f.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Withdrawal/Return"));
                    break;

                case MainMenuItems.StructureBC:
                    if (id <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                    {
                        StructureBcGroup group = m_model.BoundaryConditionRepository.BcGroupStruct[id - 1];
                        frmBcStructure f = new frmBcStructure(m_parent, m_model, group, null, false);
                        Utilities.SetControlCenter(m_parent, f);
                        if (f.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(model, selectedItem);
                            reRender = f.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Hydraulic Structure"));
                    break;

                case MainMenuItems.JetPlumeBC:
                    if (id <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                    {
                        JetPlumeBcGroup group = m_model.BoundaryConditionRepository.BcGroupJet[id - 1];
                        frmBcJetPlume f = new frmBcJetPlume(m_parent, m_model, group, null, false);
                        Utilities.SetControlCenter(m_parent, f);
                        if (f.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(model, selectedItem);
                            reRender = f.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Jet Plume"));
                    break;

                // Groundwater opens with OnRefreshInput as a callback and always requests a menu
                // rebuild after OK.
                case MainMenuItems.GroundWaterBC:
                    if (selectedItemType == MainMenuItems.GroundWaterBC)
                    {
                        var frmNoDemo = new frmGroundwater(m_parent, OnRefreshInput, m_model);
                        Utilities.SetControlCenter(m_parent, frmNoDemo);
                        if (frmNoDemo.ShowDialog(m_parent) == DialogResult.OK)
                        {
                            ShowReport(m_model, selectedItem);
                            reRender = true;
                        }
                    }
                    break;
            }

            if (reRender)
                UpdateMenu();
        }

        /// <summary>
        /// Works on the model argument rather than m_model and asks the repository to copy the
        /// selected group. No confirmation is requested.
        /// </summary>
        public void DuplicateBoundary(Model model, MainMenuItems selectedItem)
        {
            int id = (int)selectedItem % 10000;
            var mainType = (MainMenuItems)((int)selectedItem - id);
            string fail = "Invalid boundary group index {0} for {1}!";
            switch(mainType)
            {
                case MainMenuItems.LevelBC:
                    // An out-of-range position shows the error message but still reaches
                    // UpdateMenu after the switch.
                    if (id <= model.BoundaryConditionRepository.BcGroupLevel.Count)
                    {
                        var oldGroup = model.BoundaryConditionRepository.BcGroupLevel[id - 1];
                        model.BoundaryConditionRepository.DuplicateGroup(oldGroup);
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Water Level"));
                    break;
                case MainMenuItems.PointSourceBC:
                    if (id <= model.BoundaryConditionRepository.BcGroupPointSource.Count)
                    {
                        var oldGroup = model.BoundaryConditionRepository.BcGroupPointSource[id - 1];
                        model.BoundaryConditionRepository.DuplicateGroup(oldGroup);
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Discharge"));
                    break;
                case MainMenuItems.WithdrawalReturnBC:
                    if (id <= model.BoundaryConditionRepository.BcGroupWR.Count)
                    {
                        var oldGroup = model.BoundaryConditionRepository.BcGroupWR[id - 1];
                        model.BoundaryConditionRepository.DuplicateGroup(oldGroup);
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Withdrawal/Return"));
                    break;
                case MainMenuItems.StructureBC:
                    if (id <= model.BoundaryConditionRepository.BcGroupStruct.Count)
                    {
                        var oldGroup = model.BoundaryConditionRepository.BcGroupStruct[id - 1];
                        model.BoundaryConditionRepository.DuplicateGroup(oldGroup);
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Hydraulic Structure"));
                    break;
                case MainMenuItems.JetPlumeBC:
                    if (id <= model.BoundaryConditionRepository.BcGroupJet.Count)
                    {
                        var oldGroup = model.BoundaryConditionRepository.BcGroupJet[id - 1];
                        model.BoundaryConditionRepository.DuplicateGroup(oldGroup);
                    }
                    else
                        DialogService.Show(string.Format(fail, id, "Jet Plume"));
                    break;
                // Categories without a group list return before UpdateMenu, leaving the menu
                // untouched.
                default:
                    return;
            }
            UpdateMenu();
        }
        
        /// <summary>
        /// Builds the report for the selected item and shows it in the report browser.
        /// </summary>
        public void ShowReport(Model model, MainMenuItems selectedItem)
        {
                // Stored first, so the selection is recorded even when the browser cannot show the
                // report yet.
                SelectedReportItem = selectedItem;
                // The report is built on every call, even when it will not be displayed because
                // the browser core is not available.
                string report = ModelReport(model, selectedItem);

                // The CoreWebView2 is not ready when the form is first loaded.
                if(wbReport.CoreWebView2 != null)
                {
                    NavigateReport(report);
                }
                // The browser control is made visible whether or not navigation took place.
                wbReport.Visible = true;
        }

        /// <summary>
        /// Chooses between passing the HTML directly and serving it through an intercepted request,
        /// based on its UTF-8 byte size rather than its character count.
        /// </summary>
        private void NavigateReport(string html)
        {
            html = html ?? string.Empty;
            // Byte count matters because non-ASCII characters take more than one byte each; 1,000
            // 'é' characters come to 2,000 bytes. A size of exactly MaxNavigateToStringBytes still
            // goes the direct way.
            if (System.Text.Encoding.UTF8.GetByteCount(html) <= MaxNavigateToStringBytes)
            {
                wbReport.NavigateToString(html);
                return;
            }

            // The filter and handler are registered once per form. Without the flag, each large
            // report would add another subscription, and ServeLargeReport would run several times
            // for one request.
            if (!m_isServingLargeReports)
            {
                // The trailing wildcard lets the filter match the URI with any query string,
                // including the version appended below. Only document requests are intercepted.
                wbReport.CoreWebView2.AddWebResourceRequestedFilter(LargeReportUri + "*", CoreWebView2WebResourceContext.Document);
                wbReport.CoreWebView2.WebResourceRequested += ServeLargeReport;
                m_isServingLargeReports = true;
            }

            // The handler reads this field when the request arrives, so it has to be set before
            // Navigate is called.
            m_largeReportHtml = html;
            // The pre-increment gives a new query each time (v=1 for the first large report, v=2
            // for the next), so every navigation uses a fresh URL.
            wbReport.CoreWebView2.Navigate($"{LargeReportUri}?v={++m_largeReportVersion}");
        }

        // Answers the browser's request for LargeReportUri with the report NavigateReport kept.
        private void ServeLargeReport(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            // Returns whatever report was stored last, regardless of the version in the requested
            // URL; a null report gives an empty page.
            var content = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(m_largeReportHtml ?? string.Empty));
            // Builds the response from the environment of the same CoreWebView2, with status 200
            // and a UTF-8 HTML content type that matches the encoding used for the bytes.
            e.Response = wbReport.CoreWebView2.Environment.CreateWebResourceResponse(content, 200, "OK", "Content-Type: text/html; charset=utf-8");
        }
    }
}
