using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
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
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmModelControl : Form
	{

        
        private void DeleteBoundaryClick(object sender, EventArgs e)
        {
            BoundaryGroupBase bc_group = null;
            MainMenuItems menuItem = (MainMenuItems)(((sender as ToolStripMenuItem).Tag));

            // Same tag packing as above: the remainder is the 1-based group number and the rest is
            // the category.
            int group_index = (int)menuItem % 10000;
            int MenuIndex = (int)menuItem - group_index;

            DialogResult res = DialogService.Show("Are you sure you want to delete the selected BC Groups?", "Boundary Conditions", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                // This step only picks out the group. If the index is out of range, bc_group stays
                // null, and DeleteBoundary then does nothing. The group's time series are left in
                // the model.
                switch ((MainMenuItems)MenuIndex)
                {
                    case MainMenuItems.LevelBC:
                        if (group_index <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                        {
                            bc_group = m_model.BoundaryConditionRepository.BcGroupLevel[group_index - 1];
                        }
                        break;

                    case MainMenuItems.PointSourceBC:
                        if (group_index <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                        {
                            bc_group = m_model.BoundaryConditionRepository.BcGroupPointSource[group_index - 1];
                        }
                        break;
                    case MainMenuItems.WithdrawalReturnBC:
                        if (group_index <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                        {
                            bc_group = m_model.BoundaryConditionRepository.BcGroupWR[group_index - 1];
                        }
                        break;

                    case MainMenuItems.StructureBC:
                        if (group_index <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                        {
                            bc_group = m_model.BoundaryConditionRepository.BcGroupStruct[group_index - 1];
                        }
                        break;

                    case MainMenuItems.JetPlumeBC:
                        if (group_index <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                        {
                            bc_group = m_model.BoundaryConditionRepository.BcGroupJet[group_index - 1];
                        }
                        break;
                }

                DeleteBoundary(bc_group);
                EE_BoundaryDataEdit.UpdateBC(m_model);

                // The tree menu is rebuilt for the selected item first, and the context menu after
                // it.
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, menuItem);
                UpdateMenu();
            }

            
        }

        /// <summary>
        /// Each category has its own editor form, opened as a modal dialog. A group number of zero
        /// or less means a category node was picked, so the context menu offers to add a group
        /// instead. Groundwater has no groups and always opens its editor.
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
                // Only the Boundaries root node also offers to add multiple groups at once.
                if(selectedItem == MainMenuItems.Boundaries)
                    AddContextMenuItem("New Multiple Groups", selectedItem, new EventHandler(AddMultipleBoundariesClick));
                return;
            }

            string InvalidMsg = "Invalid boundary group index {0} for {1}!";

            BoundaryGroupBase group = null;
            switch ((MainMenuItems)MenuIndex)
            {
                case MainMenuItems.LevelBC:
                    if (group_index <= m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                    {
                        group = m_model.BoundaryConditionRepository.BcGroupLevel[group_index - 1];
                        // The trailing true is passed to the open-boundary editor along with the
                        // group's own type.
                        frmBcOpen bc_open  = new frmBcOpen(m_parent, m_model, (OpenBcGroup)group, group.Type, true);
                        Utilities.SetControlCenter(m_parent, bc_open);
                        DialogResult bcResult = bc_open.ShowDialog(m_parent);
                        if(bcResult == DialogResult.OK)
                        {
                            // The report is redrawn after every OK. The menu is rebuilt only when
                            // the editor reports that a series total or name changed.
                            this.ShowReport(model, selectedItem);
                            refresh = bc_open.SeriesTotalOrNameChanged;

                        }
                    }
                    else
                    {
                        // A group number beyond the list is reported to the user, and nothing is
                        // opened.
                        DialogService.Show(string.Format(InvalidMsg, group_index, "Water Level"));
                    }
                    break;

                case MainMenuItems.PointSourceBC:
                    if (group_index <= m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                    {
                        group = m_model.BoundaryConditionRepository.BcGroupPointSource[group_index - 1];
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
                    if (group_index <= m_model.BoundaryConditionRepository.BcGroupWR.Count)
                    {
                        group = m_model.BoundaryConditionRepository.BcGroupWR[group_index - 1];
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
                    if (group_index <= m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                    {
                        group = m_model.BoundaryConditionRepository.BcGroupStruct[group_index - 1];
                        frmBcStructure bc_struct = new frmBcStructure(m_parent, m_model, (StructureBcGroup)group, null);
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
                    if (group_index <= m_model.BoundaryConditionRepository.BcGroupJet.Count)
                    {
                        group = m_model.BoundaryConditionRepository.BcGroupJet[group_index - 1];
                        frmBcJetPlume bc_jet = new frmBcJetPlume(m_parent, m_model, (JetPlumeBcGroup)group);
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


                // The editor receives OnRefreshInput so it can ask for the input to be refreshed.
                // An OK always rebuilds the menu.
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

    }
}
