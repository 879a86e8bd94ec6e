using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using FluentValidation;
using FluentValidation.Results;
using System.ComponentModel;
using EVRALIX.Common.Enums;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmBcStructure : frmBase
	{

        private bool IsRatingTableType(FlowControlType type)
        {
            // The raw values -2 and -1 count as rating-table types, along with the named
            // table-based types.
            return (int)type == -2 ||
                   (int)type == -1 ||
                   type == FlowControlType.GATEOP ||
                   type == FlowControlType.GATECL ||
                   type == FlowControlType.PIPEHQ ||
                   type == FlowControlType.CULVHQ ||
                   type == FlowControlType.WEREXTER ||
                   type == FlowControlType.SPDWTR;
        }
        private bool IsPhysicalEquation(FlowControlType type)
        {
            return type == FlowControlType.PUMP ||
                   type == FlowControlType.ORIFICE ||
                   type == FlowControlType.WEIRSHRP ||
                   type == FlowControlType.WEIRBROD;
        }

        private void txtMultiplier_Enter(object sender, System.EventArgs e)
        {
            FlowControlType? type = ((MyComboBox)this.cbxFlowControlType).SelectedValue as FlowControlType?;
            if (type == null) { return; }

            // One box serves two meanings. For rating tables it is the table multiplier, and for
            // other types it is the discharge distribution factor.
            string toolTipText = IsRatingTableType(type.Value) ? 
                "Multiplier associated with the current rating table. HCTLUA" :
                "Discharge distribution factor";
            this.toolTipBCStructure.SetToolTip(this.txtHCTLDA, toolTipText);
        }

        private void txtMultiplier_Leave(object sender, System.EventArgs e)
        {
            this.toolTipBCStructure.Hide(this.txtHCTLDA);
        }
        private void cbxFlowControlType_Leave(object sender, System.EventArgs e)
        {
            this.toolTipBCStructure.Hide(this.cbxFlowControlType); 
        }
        private void btnLowChordEAll_Click(object sender, System.EventArgs e)
        {
            // Every cell in the group gets the same values, including the current one.
            foreach (BcStructCell cell in m_group.Cells)
            {
                cell.Options.LowChord.Elevation = ((TextBox)this.txtLowChordElevation).Text.ParseTo(0.0f);
                cell.Options.LowChord.MinNumberTimestepAbove = ((TextBox)this.txtMinimumNumberTimeStep).Text.ParseTo(0);
            }
            DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // A newly added group is removed first. The restore loop below then finds no group
            // with this Index, so bakGroup is not put back for a new group.
            if (this.addBC)
            {   //Remove the group since it was added
                int toRemove = m_model.BoundaryConditionRepository.BcGroupStruct.FindIndex(item => item.Index.Equals(m_group.Index));
                if (toRemove >= 0) { m_model.BoundaryConditionRepository.BcGroupStruct.RemoveAt(toRemove); }
            }
            //Reset group back to original values
            for (int n = 0; n < m_model.BoundaryConditionRepository.BcGroupStruct.Count; n++)
            {
                // Only the first group with a matching Index is replaced by the backup.
                if (m_model.BoundaryConditionRepository.BcGroupStruct[n].Index == m_group.Index)
                {
                    m_model.BoundaryConditionRepository.BcGroupStruct[n] = bakGroup;
                    return;
                }
            }
        }
        private void btnInitTimeCTL_Click(object sender, System.EventArgs e)
        {
            frmBcStrCtrlIC frm = new frmBcStrCtrlIC(this, m_model, m_group, m_cell, (ControlType)((MyComboBox)this.cbxTimeControlOption).SelectedIndex);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);
        }
        
		private void btnEditRule_Click(object sender, System.EventArgs e)
		{
            // Time control options 1 and 4 use QCTLSER time series, options 2 and 3 use control
            // rules, and option 0 has none.
            if (((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 1 || ((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 4) //Edit Time Series for Gate Open/Close
            {
                var activeSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL<ControlDataSeries>(m_parent, m_model, ref m_model.QCTLSER, DataSeriesType.QCTLSER, ((MyComboBox)this.cbxTimeControlRules).SelectedIndex, out isSerialTotalOrNameChanged);
                if (activeSeries != null)
                {
                    BindQCRuleOrSeries();
                    ((MyComboBox)this.cbxTimeControlRules).SelectedIndex = m_model.QCTLSER.FindIndex(x => x.ID == activeSeries.ID) + 1;
                }
            }
            else //Control Rules
            {
                int bakQCTLSER = m_model.QCTLSER.Count;
                // The scroll value is 1-based, so this passes a 0-based cell index. The rule index
                // has the combo's leading entry removed.
                frmBcStrCtrlRules frm = new frmBcStrCtrlRules(this, m_model, m_group, m_cell, hsbCell.Value - 1, ((MyComboBox)this.cbxTimeControlRules).SelectedIndex - 1, (ControlType)((MyComboBox)this.cbxTimeControlOption).SelectedIndex);
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    BindQCRuleOrSeries();
                    if (frm.idxControlRule != -1 && this.cbxTimeControlRules.Items.Count > 0)
                    {
                        ((MyComboBox)this.cbxTimeControlRules).SelectedIndex = frm.idxControlRule + 1;
                    }
                }
                // Only a change in the number of QCTLSER series marks the list as changed on this
                // path.
                if (bakQCTLSER != m_model.QCTLSER.Count) { isSerialTotalOrNameChanged = true; }
            }
        }

        private void cbxTimeControlOption_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changes made while loading are ignored unless the user has focus on the combo, so
            // binding does not rebind rules or reset the layout.
            if (((Control)this.cbxTimeControlOption).Focused || !isLoading)
            {
                BindQCRuleOrSeries();
                changeTimeControl();
            }
        }
        private void changeTimeControl()
        {
            FlowControlType? type = ((MyComboBox)this.cbxFlowControlType).SelectedValue as FlowControlType?;
            if (type != null)
            {
                // A navigation lock uses its own flow inputs. The rating table group and the flow
                // multiplier do not apply to it.
                var navLock = (type == FlowControlType.NAVLOCK);
                ((Control)this.cbxFlowMultiplier).Enabled = !navLock;
                ((GroupBox)this.grpRatingTable).Visible = !navLock;
                ((GroupBox)this.grpNavLockFlows).Visible = navLock;
            }
            ((Button)this.btnInitTimeCTL).Visible = (((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 2 || ((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 3);
            ((Button)this.btnEditRule).Enabled = (((MyComboBox)this.cbxTimeControlOption).SelectedIndex != 0);
            ((Button)this.btnAllTimeCTLRules).Enabled = (((MyComboBox)this.cbxTimeControlOption).SelectedIndex != 0);
            ((Button)this.btnLocations).Visible = (((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 2 || ((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 3);
            BindSeriesCombobox();
            ((Control)this.cbxTimeControlRules).Visible = true;
            ((Control)this.lblTableCaption).Visible = true;
            if (((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 1 || ((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 4)
            {
                ((Control)this.lblTableCaption).Text = "Time Series:";
            }
            else if (((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 3 || ((MyComboBox)this.cbxTimeControlOption).SelectedIndex == 2)
            {
                ((Control)this.lblTableCaption).Text = "Control Rules:";
            }
            else
            {
                ((Control)this.lblTableCaption).Visible = false;
                ((Control)this.cbxTimeControlRules).Visible = false;
            }

            // With no time control selected, the rules combo is reset to its leading entry.
            if (((MyComboBox)this.cbxTimeControlOption).SelectedIndex <= 0 && cbxTimeControlRules.Items.Count > 0) { ((MyComboBox)this.cbxTimeControlRules).SelectedIndex = 0; }
        }

        
        private void BtnEditLocation_Click(object sender, System.EventArgs e)
        {
            if (m_cell == null) { return; }
            frmBcStrCtrlLocation frm = new frmBcStrCtrlLocation(this, m_model, m_group, m_cell, (ControlType)((MyComboBox)this.cbxTimeControlOption).SelectedIndex);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);
        }
        private void txtGroupName_TextChanged(object sender, System.EventArgs e)
        {
            // The focus check keeps a name set by code while loading from counting as a user
            // rename.
            if (((Control)this.txtGroupName).Focused) { isSerialTotalOrNameChanged = true; }
        }
        
        private void btnAllTimeCTL_Click(object sender, System.EventArgs e)
        {
            if (m_group != null)
            {
                // The group's time control type is the combo index, using the same 0 to 4
                // numbering as the option combo.
                m_group.Options.TimeControl.Type = ((MyComboBox)this.cbxTimeControlOption).SelectedIndex;
                m_group.Options.TimeControl.DataIndex = ((MyComboBox)this.cbxTimeControlRules).SelectedIndex;

                if (m_cell != null)
                {
                    // The current cell becomes the group's reference cell for time control.
                    // Without a current cell, the previous reference is kept.
                    m_group.Options.TimeControl.ReferenceCell.UpstreamColumn = m_cell.Options.column_idx;
                    m_group.Options.TimeControl.ReferenceCell.UpstreamRow = m_cell.Options.row_idx;
                    m_group.Options.TimeControl.ReferenceCell.DownstreamColumn = m_cell.Options.Downstream.Column;
                    m_group.Options.TimeControl.ReferenceCell.DownstreamRow = m_cell.Options.Downstream.Row;
                }
            }
        }

        private void HandleEnterKey(object sender, KeyEventArgs e, Action<object, EventArgs> action = null)
        {
            if (e.KeyCode == Keys.Enter)
            {
                action?.Invoke(sender, EventArgs.Empty); 
                // Suppressing the key press stops Enter from reaching the control after the action
                // runs.
                e.SuppressKeyPress = true;
            }
        }
        private void InitializeKeyHandlers()
        {
            // Enter runs the same handler as leaving the box, so the typed index is applied
            // without moving focus.
            this.txtUsIdx.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsIdx_Leave);
            this.txtUsCol.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsCol_Leave);
            this.txtUsRow.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsRow_Leave);

            this.txtDsIdx.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsIdx_Leave);
            this.txtDsCol.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsCol_Leave);
            this.txtDsRow.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsRow_Leave);

            // These boxes only swallow Enter and take no action.
            this.txtHQCTLU.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtHQCTLD.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtHCTLUA.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtLowChordElevation.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtAccel.KeyDown += (s, e) => HandleEnterKey(s, e);

            this.txtHCTLDA.KeyDown += (s, e) => HandleEnterKey(s, e, txtMultiplier_Enter);
        }
        private void frmBcStructure_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;  //Prevent default help
        }
        private void cbxTimeCTL_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // DataIndex is written only for a user's choice, so rebinding the combo does not
            // overwrite the group setting.
            if (m_group != null && this.cbxTimeControlRules.Focused)
            {
                m_group.Options.TimeControl.DataIndex = ((MyComboBox)this.cbxTimeControlRules).SelectedIndex;
            }
            UpdateHFSnapshotsButton();
        }
    }
}
