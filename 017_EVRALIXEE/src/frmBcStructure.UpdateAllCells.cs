/*
 * Copies the low-chord and flow-control values typed into this structure boundary form onto each
 * cell of the current group. The selected flow control type decides whether the values go through
 * a rating table from the model or through a matched hydraulic structure's control id. Pressing
 * Enter in the upstream or downstream index box commits it the same way as leaving that box.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE;

public partial class frmBcStructure : frmBase
{
    private void btnUpdateAllCells_Click(object sender, EventArgs e)
    {
        object selectedValue = cbxFlowControlType.SelectedValue;
        FlowControlType type;
        // With no flow control type selected, the handler returns before any group, table or cell
        // is changed.
        if (selectedValue is FlowControlType)
        {
            type = (FlowControlType)selectedValue;
        }
        else
        {
            return;
        }
        float lowChordElevation = txtLowChordElevation.Text.ParseTo(0f);
        int minimumNumberTimeStep = txtMinimumNumberTimeStep.Text.ParseTo(0);
        float qctlmu = txtQCTLMU.Text.ParseTo(0f);
        double hcTlua = txtHCTLUA.Text.ParseTo(0.0);
        double hcTlda = txtHCTLDA.Text.ParseTo(0.0);
        double aqctl = txtAccel.Text.ParseTo(0.0);
        int ruleIndex = cbxTimeControlRules.SelectedIndex;
        m_group.Options.Option = (int)type;
        bool ratingTableType = IsRatingTableType(type);
        LookupTableDataSeries flowTable = null;
        // The rule combo's index 0 maps to no table, so the index is used 1-based. For example,
        // SelectedIndex 2 picks FLOWTABLE[1] and stores 2 as DataIndex.
        if (ratingTableType && m_model.FLOWTABLE != null && m_model.FLOWTABLE.Count > 0 && ruleIndex > 0 && ruleIndex <= m_model.FLOWTABLE.Count)
        {
            flowTable = m_model.FLOWTABLE[ruleIndex - 1];
            m_group.Options.TimeControl.DataIndex = ruleIndex;
        }
        int tableControlId = 0;
        if (!ratingTableType)
        {
            // A structure matches when its control name equals the combo text and its structure
            // type equals the chosen type. The id is its 1-based position, so a match at index 3
            // gives 4, and no match gives 0.
            int structIndex = m_model.HYDSTR.FindIndex((HydraulicStructure item) => item.ControlData?.Name != null && item.ControlData.Name.Equals(cbxTimeControlRules.Text) && item.ControlData.StructureType == (int)type);
            tableControlId = structIndex == -1 ? 0 : (structIndex + 1);
        }
        foreach (BcStructCell cell in ((BoundaryGroup<BcStructCell>)Group).Cells)
        {
            cell.Options.LowChord.Elevation = lowChordElevation;
            cell.Options.LowChord.MinNumberTimestepAbove = minimumNumberTimeStep;
            // Rating types write the head and acceleration values onto the one shared table,
            // repeating the same values per cell. The qctlmu value becomes FlowSplit here, but
            // DischargeDistributionFactor otherwise.
            if (ratingTableType)
            {
                if (flowTable != null)
                {
                    flowTable.HCTLUA = hcTlua;
                    flowTable.HCTLDA = hcTlda;
                    flowTable.AQCTL = aqctl;
                }
                cell.Options.FlowSplit = qctlmu;
            }
            else
            {
                cell.Options.DischargeDistributionFactor = qctlmu;
                cell.Options.TableControlId = tableControlId;
            }
        }
        DialogService.Show(string.Format(Constants.Change_N_Cells, ((BoundaryGroup<BcStructCell>)Group).Cells.Count), EE_Config.ApplicationName());
    }

    private void txtUsIdx_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // Enter reuses the leave handler to commit the index, and SuppressKeyPress keeps the
            // key from reaching the text box.
            txtUsIdx_Leave(sender, e);
            e.SuppressKeyPress = true;
        }
    }

    private void txtDsIdx_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            txtDsIdx_Leave(sender, e);
            e.SuppressKeyPress = true;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
