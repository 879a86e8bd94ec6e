/*
 * Handles the boundary-condition commands of the model control form: deleting boundary groups with
 * or without their data series, converting a flow series to a layer-weighted distribution, opening
 * the editor for a group, and showing a model report in the embedded web view. Each handler reads
 * a MainMenuItems value and splits it into a menu base and a 1-based group index by taking the
 * remainder modulo 10000. It then takes the group from one of the model's per-type lists: level,
 * flow, withdrawal/return, structure or jet plume. After a deletion the handlers call
 * EE_BoundaryDataEdit.UpdateBC on m_model and then UpdateMenu, so the menu follows the changed
 * lists. Editing ends in ShowReport, which records the selected item and renders its report.
 */
using EVRALIX.Common;
using EVRALIX.Common.RtfToHtmlConverter;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Input;
using EVRALIX.EFDC.Output;
using GridPlus.DotNetCharting;
using Microsoft.Web.WebView2.WinForms;
using MongoDB.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenTK.WinForms;
using Sentry;
using System;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmModelControl : Form
	{
        /// <summary>
        /// Deletes one group together with the data series it references, then removes the group
        /// itself. A tag of 20003, for example, splits into group_index 3 and MenuIndex 20000, and
        /// group 3 is element 2 of the list. The index check guards only the upper end, so the tag
        /// must carry a group number of at least 1.
        /// </summary>
        private void DeleleFlowWRPressureClick(object sender, EventArgs e)
        {

            BoundaryGroup bc_group = null;
            MainMenuItems menuItem = (MainMenuItems)(((sender as ToolStripMenuItem).Tag));

            int group_index = (int)menuItem % 10000;
            int MenuIndex = (int)menuItem - group_index;


            DialogResult res = DialogService.Show("Are you sure you want to delete the selected BC Groups and their flows/pressure/WR series?", "Boundary Conditions", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                switch ((MainMenuItems)MenuIndex)
                {
                    case MainMenuItems.LevelBC:
                        if(group_index <= m_model.BcGroupLevel.Count)
                        {
                            bc_group = m_model.BcGroupLevel[group_index - 1];
                            // The series helpers run before the group leaves BcGroupLevel, so each
                            // helper receives a group that is still listed in the model.
                            // First-level, second-level and harmonic series are all cleared.
                            EE_Boundary.DeleteFirstLevelDataSeriesInGroup(m_model,bc_group);
                            EE_Boundary.DeleteSecondLevelDataSeriesInGroup(m_model, bc_group);
                            EE_Boundary.DeleteHarmonicDataSeriesInGroup(m_model, bc_group);
                            // Removal goes through FindIndex on the ID rather than through
                            // group_index - 1, so the element removed is the one whose ID matches
                            // the picked group; the other cases follow the same pattern.
                            m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(bc_group.ID)));
                            // UpdateNCSER and UpdateBC are called only after both the series and
                            // the group are gone, so they work from the reduced lists.
                            m_model.UpdateNCSER();
                            EE_BoundaryDataEdit.UpdateBC(m_model);
                        }
                        break;

                    case MainMenuItems.FlowBC:
                        if (group_index <= m_model.BcGroupFlow.Count)
                        {
                            bc_group = m_model.BcGroupFlow[group_index - 1];
                            EE_Boundary.DeleteFlowDataSeriesInBCFlow(m_model, bc_group);
                            m_model.BcGroupFlow.RemoveAt(m_model.BcGroupFlow.FindIndex(item => item.ID.Equals(bc_group.ID)));
                            m_model.UpdateNCSER();
                            EE_BoundaryDataEdit.UpdateBC(m_model);
                        }
                        break;

                    case MainMenuItems.WithdrawalReturnBC:
                        if (group_index <= m_model.BcGroupWR.Count)
                        {
                            // Withdrawal/return groups, like structure groups below, are removed
                            // without deleting any data series here.
                            bc_group = m_model.BcGroupWR[group_index - 1];
                            m_model.BcGroupWR.RemoveAt(m_model.BcGroupWR.FindIndex(item => item.ID.Equals(bc_group.ID)));
                            m_model.UpdateNCSER();
                            EE_BoundaryDataEdit.UpdateBC(m_model);
                        }
                        break;

                    case MainMenuItems.StructureBC:
                        if (group_index <= m_model.BcGroupStruct.Count)
                        {
                            bc_group = m_model.BcGroupStruct[group_index - 1];
                            m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(bc_group.ID)));
                            m_model.UpdateNCSER();
                            EE_BoundaryDataEdit.UpdateBC(m_model);
                        }
                        break;

                    case MainMenuItems.JetPlumeBC:
                        if (group_index <= m_model.BcGroupJet.Count)
                        {
                            bc_group = m_model.BcGroupJet[group_index - 1];
                            // Jet plume groups lose both their flow series and their
                            // withdrawal/return series before the group is removed.
                            EE_Boundary.DeleteFlowDataSeriesInBCJetPlume(m_model, bc_group);
                            EE_Boundary.DeleteWRSeriesInBCJetPlume(m_model, bc_group);
                            m_model.BcGroupJet.RemoveAt(m_model.BcGroupJet.FindIndex(item => item.ID.Equals(bc_group.ID)));
                            m_model.UpdateNCSER();
                            EE_BoundaryDataEdit.UpdateBC(m_model);
                        }
                        break;
                }
            }

            // This runs even when the user answers No, so the menu is refreshed either way.
            UpdateMenu();
           

            return;
            
        }

        
        /// <summary>
        /// The type is looked up as "EVRALIX.EE." plus the given name. Passing true makes the
        /// lookup throw if no such type exists. The form must declare a public constructor taking
        /// two object parameters, which receive the parent and the model. The form is shown
        /// modeless.
        /// </summary>
        public void GetForm(string name)
        {
            // GetConstructor matches parameter types exactly, so the target form must declare both
            // parameters as object. A constructor typed to a more specific class is not found.
            Type[] typeList = new Type[2];
            typeList[0] = typeof(System.Object); //Parent
            typeList[1] = typeof(System.Object); //Model
            Type form = Type.GetType("EVRALIX.EE." + name, true);
            System.Reflection.ConstructorInfo constructorInfo = form.GetConstructor(typeList);
            Form the_form = (Form)constructorInfo.Invoke(new object[] { m_parent, m_model });
            if (the_form != null)
            {
                (the_form as Form).Show();
            }
        }

        /// <summary>
        /// Removes only the group and leaves its data series in the model, unlike
        /// DeleleFlowWRPressureClick. The tag is split the same way, but the list chosen here only
        /// locates the group. DeleteBoundary then picks the list to remove from by the group's own
        /// Type.
        /// </summary>
        private void DeleteBoundaryClick(object sender, EventArgs e)
        {
            BoundaryGroup bc_group = null;
            MainMenuItems menuItem = (MainMenuItems)(((sender as ToolStripMenuItem).Tag));

            int group_index = (int)menuItem % 10000;
            int MenuIndex = (int)menuItem - group_index;

            DialogResult res = DialogService.Show("Are you sure you want to delete the selected BC Groups?", "Boundary Conditions", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                switch ((MainMenuItems)MenuIndex)
                {
                    case MainMenuItems.LevelBC:
                        if (group_index <= m_model.BcGroupLevel.Count)
                        {
                            bc_group = m_model.BcGroupLevel[group_index - 1];
                        }
                        break;

                    case MainMenuItems.FlowBC:
                        if (group_index <= m_model.BcGroupFlow.Count)
                        {
                            bc_group = m_model.BcGroupFlow[group_index - 1];
                        }
                        break;
                    case MainMenuItems.WithdrawalReturnBC:
                        if (group_index <= m_model.BcGroupWR.Count)
                        {
                            bc_group = m_model.BcGroupWR[group_index - 1];
                        }
                        break;

                    case MainMenuItems.StructureBC:
                        if (group_index <= m_model.BcGroupStruct.Count)
                        {
                            bc_group = m_model.BcGroupStruct[group_index - 1];
                        }
                        break;

                    case MainMenuItems.JetPlumeBC:
                        if (group_index <= m_model.BcGroupJet.Count)
                        {
                            bc_group = m_model.BcGroupJet[group_index - 1];
                        }
                        break;
                }

                // If the index exceeds the list count, bc_group is still null and DeleteBoundary
                // does nothing. UpdateBC and both menu refreshes still run.
                DeleteBoundary(bc_group);
                EE_BoundaryDataEdit.UpdateBC(m_model);

                // The tree view is rebuilt around the original tag before UpdateMenu runs.
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, menuItem);
                UpdateMenu();
            }

            
        }

        /// <summary>
        /// Maps the group's BoundaryType to the list that holds it: Flow to BcGroupFlow, Hydraulic
        /// to BcGroupStruct, the four level types to BcGroupLevel, WaterWithdrawalReturn to
        /// BcGroupWR and Pressure to BcGroupJet. Any other type, or a null group, leaves the model
        /// unchanged. The group must be present in its list, because a FindIndex result of -1 makes
        /// RemoveAt throw.
        /// </summary>
        private void DeleteBoundary(BoundaryGroup group)
        {
            if (group != null)
            {
                switch (group.Type)
                {
                    case BoundaryType.Flow:
                        m_model.BcGroupFlow.RemoveAt(m_model.BcGroupFlow.FindIndex(item => item.ID.Equals(group.ID)));
                        break;

                    case BoundaryType.Hydraulic:
                        m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(group.ID)));
                        // NHYDST is decremented together with the structure removal, keeping the
                        // count in step with BcGroupStruct for deletions made through this method.
                        m_model.NHYDST--;
                        break;

                    case BoundaryType.SSH:
                    case BoundaryType.SSHC:
                    case BoundaryType.WSEL:
                    case BoundaryType.WSELC:
                        m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(group.ID)));
                        break;

                    case BoundaryType.WaterWithdrawalReturn:
                        m_model.BcGroupWR.RemoveAt(m_model.BcGroupWR.FindIndex(item => item.ID.Equals(group.ID)));
                        break;

                    case BoundaryType.Pressure:
                        m_model.BcGroupJet.RemoveAt(m_model.BcGroupJet.FindIndex(item => item.ID.Equals(group.ID)));
                        break;
                }


            }
            return;

        }

        /// <summary>
        /// Replaces each row of the flow series used by a flow group with that row's total, spread
        /// over the active layers and weighted by the grid's DZCK values. Only the FlowBC branch
        /// does any work. Any other item, or a declined confirmation, returns with the model
        /// unchanged.
        /// </summary>
        public void SetUniformLayerFlow(EFDC.Model model, MainMenuItems selectedItem)
        {
            int kstart = 0;
            int kend;
            int csubscriptMax = 0;
            int iqseqq;
            float total = 0;

            DialogResult res = DialogService.Show("Are you sure you want to redistribute the flows to uniform flow by layer for the selected BC Groups?",
                "Boundary Conditions", MessageBoxButtons.YesNo);
            if (res != DialogResult.Yes)
            {
                return;
            }

            MainMenuItems menuItem = selectedItem;

            int group_index = (int)menuItem % 10000;
            int MenuIndex = (int)menuItem - group_index;
            if (MenuIndex == (int)MainMenuItems.FlowBC)
            {
                if (group_index <= m_model.BcGroupFlow.Count)
                {
                    // The series comes from the group's first cell. IQSERQ is 1-based, so
                    // subtracting one gives the index into QSER. Every flow cell in every group
                    // that points to the same series is then scanned.
                    iqseqq = (m_model.BcGroupFlow[group_index - 1].Cells[0] as BcFlowCell).IQSERQ - 1;
                    kend = m_model.Grid.KC;
                    foreach (BoundaryGroup bc_group1 in m_model.BcGroupFlow)
                    {
                        foreach (BcFlowCell bc_cell1 in bc_group1.Cells)
                        {
                            if (bc_cell1.IQSERQ - 1 == iqseqq)
                            {
                                if (bc_cell1 != null)
                                {
                                    Cell cell1 = m_model.Grid.Cell(bc_cell1.IPS, bc_cell1.JPS);
                                    if (cell1 != null)
                                    {
                                        // Keeps the cell with the smallest KL seen so far. Because
                                        // the test is >=, a later cell with an equal KL replaces
                                        // an earlier one, and starting kend at KC lets any cell
                                        // with KL up to KC qualify.
                                        if (kend >= cell1.KL)
                                        {
                                            kend = cell1.KL;
                                            csubscriptMax = cell1.ID;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // If no matching cell was found, csubscriptMax is still 0 and the code falls
                    // back to cell LC; a kend outside 1 to KC falls back the same way. Only the
                    // cell ID is used below, and kend serves just this check.
                    if (kend < 1 || kend > m_model.Grid.KC || csubscriptMax < 2)
                    {
                        kend = 1;
                        csubscriptMax = m_model.Grid.LC;
                    }

                    // A series index outside QSER skips the conversion, but the confirmation
                    // message below is still shown.
                    if (iqseqq >= 0 && iqseqq < m_model.QSER.Count)
                    {
                        // Each row is handled on its own. Its total over all KC layers is summed,
                        // then every layer is cleared because kstart is 0. Layers from the chosen
                        // cell's KL - 1 upward then get the total times DZCK. For example, with KC
                        // 3 a row of 2, 3 and 5 sums to 10; with KL 2 and DZCK 0.5 for layers 1
                        // and 2, the row becomes 0, 5 and 5.
                        for (int row = 0; row < m_model.QSER[iqseqq].RowCnt; row++)
                        {
                            total = 0;
                            for (int k = 0; k < m_model.Grid.KC; k++)
                            {
                                total += m_model.QSER[iqseqq].Values[row, k];
                            }
                            for (int k = kstart; k < m_model.Grid.KC; k++)
                            {
                                m_model.QSER[iqseqq].Values[row, k] = 0;
                            }

                            for (int k = m_model.Grid.Cells[csubscriptMax].KL - 1; k < m_model.Grid.KC; k++)
                            {
                                m_model.QSER[iqseqq].Values[row, k] = total * m_model.Grid.DZCK(csubscriptMax, k);
                            }
                        }
                    }

                    DialogService.Show("Converted 1 flow series to uniform flow by layer", EE_Config.ApplicationName());

                }
            }
        }

        

        /// <summary>
        /// Handles a tree selection for boundaries. A group index of 0 or less means a category
        /// node rather than a group, except for the groundwater item. In that case the context menu
        /// gets a "New Boundary Group" entry, plus "New Multiple Groups" only on the top Boundaries
        /// node, and nothing else happens. Otherwise the group's editor opens as a modal dialog
        /// centred on the parent.
        /// </summary>
        public void EditBoundary(EFDC.Model model, MainMenuItems selectedItem)
        {

            bool refresh = false;
            MainMenuItems menuItem = selectedItem;

            int group_index = (int)menuItem % 10000;
            int MenuIndex = (int)menuItem - group_index;

            if (group_index <= 0 && MenuIndex != (int)MainMenuItems.GroundWaterBC)
            {
                AddContextMenuItem("New Boundary Group", selectedItem, new EventHandler(AddBoundaryClick));
                if(selectedItem == MainMenuItems.Boundaries)
                    AddContextMenuItem("New Multiple Groups", selectedItem, new EventHandler(AddMultipleBoundariesClick));
                return;
            }

            string InvalidMsg = "Invalid boundary group index {0} for {1}!";

            BoundaryGroup group = null;
            switch ((MainMenuItems)MenuIndex)
            {
                case MainMenuItems.LevelBC:
                    if (group_index <= m_model.BcGroupLevel.Count)
                    {
                        group = m_model.BcGroupLevel[group_index - 1];
                        frmBcOpen bc_open  = new frmBcOpen(m_parent, m_model, group, group.Type, true);
                        Utilities.SetControlCenter(m_parent, bc_open);
                        DialogResult bcResult = bc_open.ShowDialog(m_parent);
                        // Only an OK result re-renders the report. The menu is refreshed only when
                        // the dialog reports that a series total or name changed.
                        if(bcResult == DialogResult.OK)
                        {
                            this.ShowReport(model, selectedItem);
                            refresh = bc_open.SeriesTotalOrNameChanged;

                        }
                    }
                    else
                    {
                        // An index beyond the list count shows the index and the boundary type
                        // label instead of opening an editor.
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Water Level"));
                    }
                    break;

                case MainMenuItems.FlowBC:
                    if (group_index <= m_model.BcGroupFlow.Count)
                    {
                        group = m_model.BcGroupFlow[group_index - 1];
                        frmBcFlow bc_flwo = new frmBcFlow(m_parent, m_model, group);
                        Utilities.SetControlCenter(m_parent, bc_flwo);
                        DialogResult bcResult = bc_flwo.ShowDialog(m_parent);
                        if(bcResult == DialogResult.OK)
                        {
                            this.ShowReport(model, selectedItem);
                            refresh = bc_flwo.SeriesTotalOrNameChanged;
                        }

                    }
                    else
                    {
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Discharge"));
                    }
                    break;

                case MainMenuItems.WithdrawalReturnBC:
                    if (group_index <= m_model.BcGroupWR.Count)
                    {
                        group = m_model.BcGroupWR[group_index - 1];
                        frmBcWR bc_wr = new frmBcWR(m_parent, m_model, group);
                        Utilities.SetControlCenter(m_parent, bc_wr);
                        DialogResult bcResult = bc_wr.ShowDialog(m_parent);
                        if (bcResult == DialogResult.OK)
                        {
                            this.ShowReport(model, selectedItem);
                            refresh = bc_wr.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                    {
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Withdrawal/Return"));
                    }
                    break;

                case MainMenuItems.StructureBC:
                    if (group_index <= m_model.BcGroupStruct.Count)
                    {
                        group = m_model.BcGroupStruct[group_index - 1];
                        frmBcStructure bc_struct = new frmBcStructure(m_parent, m_model, group);
                        Utilities.SetControlCenter(m_parent, bc_struct);
                        DialogResult bcResult = bc_struct.ShowDialog(m_parent);
                        if (bcResult == DialogResult.OK)
                        {
                            this.ShowReport(model, selectedItem);
                            refresh = bc_struct.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                    {
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Hydraulic Structure"));
                    }
                    break;

                case MainMenuItems.JetPlumeBC:
                    if (group_index <= m_model.BcGroupJet.Count)
                    {
                        group = m_model.BcGroupJet[group_index - 1];
                        frmBcJetPlume bc_jet = new frmBcJetPlume(m_parent, m_model, group);
                        Utilities.SetControlCenter(m_parent, bc_jet);
                        DialogResult bcResult = bc_jet.ShowDialog(m_parent);
                        if (bcResult == DialogResult.OK)
                        {
                            this.ShowReport(model, selectedItem);
                            refresh = bc_jet.SeriesTotalOrNameChanged;
                        }
                    }
                    else
                    {
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Jet Plume"));
                    }
                    break;


                // Groundwater has no per-group list. Its dialog is given OnRefreshInput, and an OK
                // result always triggers a menu refresh. This branch renders the report from
                // m_model rather than from the model argument.
                case MainMenuItems.GroundWaterBC:
                    if (MenuIndex == (int)MainMenuItems.GroundWaterBC)
                    {
                        frmGroundwater frmGW = new frmGroundwater(m_parent, OnRefreshInput, m_model);
                        Utilities.SetControlCenter(m_parent, frmGW);
                        DialogResult bcResult = frmGW.ShowDialog(m_parent);
                        if(bcResult == DialogResult.OK)
                        {
                            this.ShowReport(m_model, selectedItem);
                            refresh = true;
                        }
                    }

                    break;

            }

            if (refresh)
            {
                UpdateMenu();
            }


            return;

        }

        /// <summary>
        /// Records the item as SelectedReportItem before ModelReport builds the HTML. The HTML is
        /// loaded only once the WebView2 core exists; before that, the control is made visible
        /// without new content.
        /// </summary>
        public void ShowReport(EFDC.Model model, MainMenuItems selectedItem)
        {

            SelectedReportItem = selectedItem;

            string report = ModelReport(model, selectedItem);
            if (wbReport.CoreWebView2 != null)
            {
                wbReport.NavigateToString(report);
            }
            wbReport.Visible = true;


        }


    }
}
