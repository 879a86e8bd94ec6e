/*
 * Event handlers for the hydraulic-structure boundary-condition form that copy the form's control
 * settings onto every cell of the current group, and make Enter in its text boxes commit or
 * swallow input. The bulk handlers walk `m_group.Cells` or `Group.Cells` and write cell fields
 * such as `NQCTLQ`, `NQCTYP` and `Control`. Those writes depend on the flow control type chosen in
 * `cbxFlowControlType`: table-driven types point `NQCTLQ` at the model's `FLOWTABLE`, and the rest
 * point it at a matching entry in `HYDSTR`. Each bulk handler ends by reporting a changed-cell
 * count through `DialogService`.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	/// <summary>
	/// Summary description for frmHS (hydraulic structure).
	/// </summary>
    public partial class frmBcStructure : frmBase
    {
        #region Event Handlers

        /// <summary>
        /// Gives every cell in the group the same control reference: a `FLOWTABLE` index for
        /// table-driven types, or a 1-based `HYDSTR` position for the others.
        /// </summary>
        private void btnApplyAll_Click(object sender, EventArgs e)
		{
			// With nothing selected in the type combo, `ABGate` is used as the type for the
			// `HYDSTR` lookup below.
			var itemFlowControlType = new KeyValuePair<EVRALIX.EFDC.BoundaryConditions.FlowControlType, string>(FlowControlType.ABGate, "");
			if (cbxFlowControlType.SelectedItem != null)
				itemFlowControlType = (KeyValuePair<EVRALIX.EFDC.BoundaryConditions.FlowControlType, string>)cbxFlowControlType.SelectedItem;

            foreach (var cell in m_group.Cells)
			{

				int tableIdx = cbxTable.SelectedIndex;

				// Combo positions at or below `Eair`, or equal to `Sparrow`, are handled as
				// lookup-table controls. Every other type is resolved by name among the hydraulic
				// structures.
				if (cbxFlowControlType.SelectedIndex <= (int)FlowControlType.Eair || cbxFlowControlType.SelectedIndex == (int)FlowControlType.Sparrow)
				{
                    if (m_model.FLOWTABLE != null)
                    {
                        if (m_model.FLOWTABLE.Count > 0 && (tableIdx >= 0 && tableIdx < m_model.FLOWTABLE.Count))
                        {
                            var dataSeries = m_model.FLOWTABLE[tableIdx];
                        }
                        // `NQCTLQ` takes the raw combo position, and only when `FLOWTABLE` exists.
                        // With no selection this is -1.
                        cell.NQCTLQ = cbxTable.SelectedIndex;
                    }
                }
				else
				{
					// Matches the trimmed structure name against the combo text exactly
					// (case-sensitive) and also requires the same type code.
					int idx = m_model.HYDSTR.FindIndex(item => item.Name.Trim().Equals(cbxTable.Text) && item.TYPE == (int)itemFlowControlType.Key);
					// Stores a 1-based position, so 0 means no match. For example, a match at
					// index 2 stores 3.
					cell.NQCTLQ = idx == -1 ? 0 : idx + 1;
				}
			}
			// Reports the full entry count of `m_group.Cells`, including any repeated cells.
			DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
		}
        private void txtUsIdx_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the same commit logic as leaving the field. `SuppressKeyPress` then
                // stops the key from reaching the text box as a keystroke.
                txtUsIdx_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtUsCol_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtUsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtUsRow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtUsRow_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtDsIdx_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsIdx_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtDsCol_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtDsRow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsRow_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Both help entry points open the same help for this form.
        /// </summary>
        private void frmBcStructure_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);

        }

        private void frmBcStructure_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;

            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from passing on to parent controls.
            hlpevent.Handled = true;
        }

        private void cbxTimeCTL_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focus check ignores selection changes made while the combo is not focused, so
            // only user picks overwrite the current cell's control index.
            if(m_cell != null && cbxTimeControlRules.Focused)
                m_cell.Control.Idx = cbxTimeControlRules.SelectedIndex;
        }

        /// <summary>
        /// Copies the time-control option and rule to each distinct non-null cell of the group and
        /// reports how many were changed.
        /// </summary>
        private void btnAllTimeControl_Click(object sender, EventArgs e)
        {
            int count = 0;
            int grpIdx = m_model.BcGroupStruct.FindIndex(grp => grp.ID == m_group.ID);
            List<EVRALIX.EFDC.BoundaryConditions.BcStructCell> seenCells = new List<EVRALIX.EFDC.BoundaryConditions.BcStructCell>();

            foreach (var cell in Group.Cells)
            {
                if (cell != null)
                {
                    // `Contains` uses the cell type's equality, so a cell listed twice is updated
                    // and counted once. For example, four entries with one repeated give a count
                    // of 3.
                    if (!seenCells.Contains(cell))
                    {
                        count++;
                        seenCells.Add(cell);
                        cell.Control.Type = cbxTimeControlOption.SelectedIndex;
                        cell.Control.Idx = cbxTimeControlRules.SelectedIndex;
                    }
                }
            }
            DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, count), EE_Config.ApplicationName());
        }

        /// <summary>
        /// Only swallows Enter here; nothing is committed.
        /// </summary>
        private void txtHQCTLU_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }

        }
        private void txtHQCTLD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }

        }

        private void txtHCTLUA_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtLowChordElevation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtAccelerationParam_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtMultiplier_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter re-runs the `txtMultiplier_Enter` handler before the key is suppressed.
                txtMultiplier_Enter(sender, e);

                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Writes every form field onto each cell of `Group`, and may also update the shared lookup
        /// table entry.
        /// </summary>
        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {
            int idx;

            foreach (var cell in Group.Cells)
            {
                //Update all cells
                float.TryParse(txtLowChordElevation.Text, out cell.BQCLCE);
                // `TryParse` writes 0 into the cell field when the text does not parse, so a blank
                // box zeroes `BQCLCE` or `NQCMINS`.
                int.TryParse(txtMinimumNumberTimeStep.Text, out cell.NQCMINS);

                var itemFlowControlType = new KeyValuePair<EVRALIX.EFDC.BoundaryConditions.FlowControlType, string>(FlowControlType.ABGate, "");
                if (this.cbxFlowControlType.SelectedItem != null)
                {
                    itemFlowControlType = (KeyValuePair<EVRALIX.EFDC.BoundaryConditions.FlowControlType, string>)this.cbxFlowControlType.SelectedItem;
                    // `NQCTYP` is set only when a type is selected. Otherwise the cell keeps its
                    // type, while the lookup below still uses `ABGate`.
                    cell.NQCTYP = (int)itemFlowControlType.Key;
                }


                int selectedControlOption = cbxTimeControlRules.SelectedIndex;

                if (cbxFlowControlType.SelectedIndex <= (int)FlowControlType.Eair || cbxFlowControlType.SelectedIndex == (int)FlowControlType.Sparrow)
                {
                    //Flow or stage dependent control, update these values in the lookup table
                    if (m_model.FLOWTABLE != null)
                    {
                        EVRALIX.EFDC.BoundaryConditions.LookupTableDataSeries ltds = null;
                        // Rule position 0 selects no table, and 1..Count selects
                        // `FLOWTABLE[position-1]`. With two tables, position 2 selects
                        // `FLOWTABLE[1]`, and position 3 selects none.
                        if (m_model.FLOWTABLE.Count > 0 && (selectedControlOption > 0 && selectedControlOption <= m_model.FLOWTABLE.Count))
                        {
                            // `ltds` is the model's own table object, so the parses below change
                            // the series seen by every cell that references it.
                            ltds = m_model.FLOWTABLE[selectedControlOption - 1];
                        }

                        if (ltds != null)
                        {
                            //time dependent, update the time controlled valaues
                            double.TryParse(txtHCTLUA.Text, out ltds.HCTLUA);
                            double.TryParse(txtHCTLDA.Text, out ltds.HCTLDA);
                            double.TryParse(txtAccel.Text, out ltds.AQCTL);
                        }

                        // As in `btnApplyAll_Click`, this is set only when `FLOWTABLE` exists.
                        cell.NQCTLQ = cbxTimeControlRules.SelectedIndex;
                    }
                    
                    //update the multiplier
                    float.TryParse(txtQCTLMU.Text, out cell.QCTLMU);
                }
                else
                {
                    //udpdate the multiplier
                    float.TryParse(txtQCTLMU.Text, out cell.HS_FACTOR);

                    // First structure whose name equals the rule text exactly and whose type
                    // matches. `idx + 1` is stored, with 0 for no match.
                    idx = m_model.HYDSTR.FindIndex(item => item.Name.Equals(cbxTimeControlRules.Text) && item.TYPE == (int)itemFlowControlType.Key);
                    cell.NQCTLQ = idx == -1 ? 0 : idx + 1;
                }
            }
            // The count shown is the number of entries in `Group.Cells`.
            DialogService.Show( string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, Group.Cells.Count), EE_Config.ApplicationName());
        }
        #endregion

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // `components` is null when the designer created no components, so it is disposed only
            // when present and only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
