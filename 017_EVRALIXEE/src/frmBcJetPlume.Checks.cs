/*
 * Handles cell entry, navigation, checks and bulk edits for a form that edits one group of
 * jet/plume boundary cells, each with a discharge cell and a withdrawal cell on the model grid.
 * Leave and Enter handlers pass a CellFields mapping (m_dischargeFields or m_withdrawalFields) to
 * shared validators, then call RefreshDuplicateWarning. The cell scroll bar and cell-number box
 * switch m_cell, always calling UpdateCell first so the shown cell's edits are saved before
 * ShowBoundaryCell loads the next one. GroupQACheck, the series editors, bulk updates and Cancel
 * all work on the shared m_group, m_model, m_feedback and bakGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmBcJetPlume : frmBase
    {
        /// <summary>
        /// Validate cell FK: parse col → look up → populate or flag error.
        /// Shared by txtUsCol/txtDsCol Leave handlers for both discharge
        /// and withdrawal cells (parameterized by CellFields mapping).
        /// </summary>
        private void ValidateCellColumn(CellFields fields)
        {
            // The column mark is cleared first so a corrected value loses its old error; the mark
            // on fields.L is not cleared here.
            m_feedback.SetError(fields.Col, "");

            // When either box is blank the method stops without flagging anything, so a
            // half-entered pair raises no error until both boxes hold text.
            if (fields.Col.Text.Trim() == "" || fields.Row.Text.Trim() == "")
                return;

            // column ∈ [1..IC]
            if (!int.TryParse(fields.Col.Text, out int col) || col <= 0 || col > m_model.Grid.IC)
            {
                // isValidData is set to false only for a bad column number; the missing-cell case
                // below leaves it unchanged.
                isValidData = false;
                m_feedback.SetError(fields.Col, Constants.INotValid);
                return;
            }

            // Only the column has been checked so far; the row goes through ParseInt with fallback
            // 0, and its own range check happens in ValidateCellRow. Example: column "5", row "7",
            // IC 10 looks up Grid.Cell(5, 7).
            Cell targetCell = m_model.Grid.Cell(col, EVRALIX.Common.Parse.ParseInt(fields.Row.Text, 0, ""));

            // A null result means the grid has no cell at that column and row, even though the
            // column is within range; the error is attached to fields.L rather than the column
            // box.
            if (targetCell == null)
            {
                m_feedback.SetError(fields.L, Constants.CellNotValid);
                return;
            }

            // Only a found cell reaches PopulateCellFields, which fills the boxes named in this
            // CellFields mapping.
            PopulateCellFields(fields, targetCell);
        }

        /// <summary>
        /// Validate cell FK: parse row → look up → populate or flag error.
        /// </summary>
        private void ValidateCellRow(CellFields fields)
        {
            m_feedback.SetError(fields.Row, "");

            // Works like ValidateCellColumn with the roles swapped: the row is range-checked
            // against JC and the column goes through ParseInt with fallback 0.
            if (fields.Col.Text.Trim() == "" || fields.Row.Text.Trim() == "")
                return;

            // row ∈ [1..JC]
            if (!int.TryParse(fields.Row.Text, out int row) || row <= 0 || row > m_model.Grid.JC)
            {
                isValidData = false;
                m_feedback.SetError(fields.Row, Constants.JNotValid);
                return;
            }

            Cell targetCell = m_model.Grid.Cell(EVRALIX.Common.Parse.ParseInt(fields.Col.Text, 0, ""), row);

            if (targetCell == null)
            {
                m_feedback.SetError(fields.L, Constants.CellNotValid);
                return;
            }

            PopulateCellFields(fields, targetCell);
        }

        /// <summary>
        /// Handles leaving the discharge cell index field.
        /// </summary>
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            // Each discharge Leave handler validates its box, then refreshes the duplicate warning
            // so it reflects the new discharge and withdrawal pair.
            ValidateCellIndex(m_dischargeFields);
            RefreshDuplicateWarning();
        }

        /// <summary>
        /// Handles leaving the discharge cell column field.
        /// </summary>
        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            ValidateCellColumn(m_dischargeFields);
            RefreshDuplicateWarning();
        }

        /// <summary>
        /// Handles leaving the discharge cell row field.
        /// </summary>
        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            ValidateCellRow(m_dischargeFields);
            RefreshDuplicateWarning();
        }

        /// <summary>
        /// Raises the withdrawal layer to at least the cell's KL layer.
        /// </summary>
        private void SetBottomLayer(Cell cell)
        {
            if (cell == null)
            { 
                return;
            }

            // The layer is only ever raised. Blank or unparseable text counts as 0. Example: box
            // "1" and KL 3 set the box to "3" and the withdrawal layer to 3; a box of "4" is left
            // alone.
            if (EVRALIX.Common.Parse.ParseInt(this.txtUP_K.Text.Trim(), 0, "") >= cell.KL)
            {
                return;
            }

            this.txtUP_K.Text = cell.KL.ToString();
            // The box is updated even when no cell is loaded; the model value is written only when
            // m_cell exists.
            if (m_cell != null)
            { 
                m_cell.Options.Withdrawal.Layer = cell.KL;
            }
        }

        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            // The withdrawal handlers match the discharge ones but pass m_withdrawalFields.
            ValidateCellIndex(m_withdrawalFields);
            RefreshDuplicateWarning();
        }

        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            ValidateCellColumn(m_withdrawalFields);
            RefreshDuplicateWarning();
        }

        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            ValidateCellRow(m_withdrawalFields);
            RefreshDuplicateWarning();
        }

        #region QA/QC

        private bool GroupQACheck()
        {
            // Cells are checked in order and the first problem ends the check, so only one message
            // appears at a time. The withdrawal cell is checked before the discharge cell, and an
            // empty group returns true.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell = m_group.Cells[i];
                // A cell counts as unset only when both its column and row are 0.
                if (cell.Options.Withdrawal.Column == 0 && cell.Options.Withdrawal.Row == 0)
                {
                    // Setting the scroll bar raises hsbCell_ValueChanged whenever the value
                    // changes, which stores the shown cell and displays the failing one before the
                    // message appears.
                    this.hsbCell.Value = i + 1;
                    EVRALIX.Common.SystemHelpers.DialogService.Show($@"Cell {i + 1}: withdrawal cell is not set. Please enter a valid cell index.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtUP_Ldx.Focus();
                    return false;
                }

                if (cell.Options.column_idx == 0 && cell.Options.row_idx == 0)
                {
                    this.hsbCell.Value = i + 1;
                    EVRALIX.Common.SystemHelpers.DialogService.Show($@"Cell {i + 1}: discharge cell is not set. Please enter a valid cell index.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtDN_Ldx.Focus();
                    return false;
                }

                // The grid lookup runs only when both column and row are nonzero. A null result
                // means the saved position is not a grid cell, and this is shown as an error mark
                // rather than a dialog.
                if (cell.Options.Withdrawal.Column != 0 && cell.Options.Withdrawal.Row != 0 && m_model.Grid.Cell(cell.Options.Withdrawal.Column, cell.Options.Withdrawal.Row) == null)
                {
                    this.hsbCell.Value = i + 1;
                    m_feedback.SetError(this.txtUP_Ldx, Constants.CellNotValid);
                    return false;
                }

                if (cell.Options.column_idx != 0 && cell.Options.row_idx != 0 && m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx) == null)
                {
                    this.hsbCell.Value = i + 1;
                    m_feedback.SetError(this.txtDN_Ldx, Constants.CellNotValid);
                    return false;
                }
            }

            return true;
        }
        #endregion QA/QC

        private void btnEditFlowSeries_Click(object sender, EventArgs e)
        {
            // isSerialTotalOrNameChanged is an out argument here, so the editor's result replaces
            // whatever the flag held before.
            var ads = EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<FlowDataSeries>(m_parent, m_model, ref m_model.QSER, EVRALIX.Common.Enums.DataSeriesType.Flow, this.cbxFlowSeries.SelectedIndex, out isSerialTotalOrNameChanged);

            if (ads != null)
            {
                BindFlowSeriesCombobox();
                // QSER position i maps to combo item i + 1. A series not found gives FindIndex -1,
                // which selects item 0.
                cbxFlowSeries.SelectedIndex = m_model.QSER.FindIndex(x => x.ID == ads.ID) + 1;
            }
        }

        private void btnEditWRSeries_Click(object sender, EventArgs e)
        {
            int idx = cbxWRSeries.SelectedIndex;
            // idx is saved before the editor runs because the combo is rebound afterwards and the
            // old selection would be lost.
            var ads = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WithdrawlReturnDataSeries>(m_parent, m_model, ref m_model.QWRSR, EVRALIX.Common.Enums.DataSeriesType.WithdrawReturn, idx, out isSerialTotalOrNameChanged, out IReadOnlyList<int> renumberMap);

            if (ads is not null)
            {
                // renumberMap will be empty when we are choosing from db!
                // This loop should go if and only if we are editing/adding a serie!
                int adjustedIdx = idx;
                foreach (var oldId in renumberMap)
                {
                    // Each id in renumberMap adjusts the remembered selection in turn, so the
                    // combo can point at the same series after renumbering.
                    adjustedIdx = EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase.RenumberSeriesId(adjustedIdx, oldId);
                    
                    // bakGroup, which Cancel puts back into the repository, is passed each old id
                    // too. With no backup the call is skipped.
                    bakGroup?.UpdateICSERGroup(9, oldId);
                }

                // When nothing was selected before (index 0 or -1), the new selection is taken
                // from where the returned series now sits in QWRSR, offset by one as for the flow
                // combo.
                if (idx <= 0)
                {
                    adjustedIdx = m_model.QWRSR.FindIndex(s => s == ads) + 1;
                }

                BindWRSeriesCombobox();
                cbxWRSeries.SelectedIndex = adjustedIdx;
            }
        }

        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int cellNo = 0;
                // If TryParse fails, cellNo stays 0 and the range test rejects it. Example: with 3
                // cells, "5" or "x" leaves the view unchanged, but Enter is still suppressed.
                int.TryParse(txtCellNum.Text, out cellNo);
                if (cellNo > 0 && cellNo <= m_group.Cells.Count)
                {
                    // The handler is detached so setting Value does not run hsbCell_ValueChanged.
                    // The same steps then run here directly, but the feedback marks are not
                    // cleared and _inScrollHandler is not set.
                    this.hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);

                    this.hsbCell.Value = cellNo;

                    this.hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);
                    // UpdateCell has to run before m_cell changes so the edits go to the cell
                    // being left, not the one being opened.
                    UpdateCell();
                    this.m_cell = this.m_group.Cells[cellNo - 1];
                    ShowBoundaryCell();
                }
                e.SuppressKeyPress = true;
            }
        }

        private void btnDistrQ_Click(object sender, EventArgs e)
        {
            frmEnterVal ef = new frmEnterVal();
            ef.m_frmType = FormTemplateType.TotalFlow;
            EVRALIX.Common.Utilities.SetControlCenter(this.m_parent, ef);
            if (ef.ShowDialog(m_parent) == DialogResult.OK)
            {
                // The shown cell is stored first, so a cell still being edited gets its share.
                UpdateCell();
                float totalFlow = ef.totalFlow;
                m_group.DistributeConstFlows(totalFlow);
                this.txtConstFlow.Text = totalFlow.ToString();
                m_group.Options.ConstantFlow = totalFlow;
            }
        }

        private void btnAll_Click(object sender, EventArgs e)
        {
            // AssignFlow is applied to every cell; the message reports the group's cell count, not
            // a count of cells that changed.
            foreach (BcJetPlumeCell cc in m_group.Cells)
            {
                AssignFlow(cc);
            }

            var msg = string.Format(Constants.Change_N_Cells, m_group.Cells.Count);
            EVRALIX.Common.SystemHelpers.DialogService.Show(msg, EE_Config.ApplicationName());
        }

        private void cbxControlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Focused guard lets only a user's choice toggle the controls, so selections set
            // while loading the form do not. Index 2 enables the withdrawal/return series and
            // disables the flow series; any other index does the reverse.
            if (cbxControlType.Focused)
            {
                cbxFlowSeries.Enabled = !(cbxControlType.SelectedIndex == 2);
                btnEditFlowSeries.Enabled = !(cbxControlType.SelectedIndex == 2);
                cbxWRSeries.Enabled = (cbxControlType.SelectedIndex == 2);
                btnEditWRSeries.Enabled = (cbxControlType.SelectedIndex == 2);
            }
        }

        private void hsbCell_ValueChanged(object sender, EventArgs e)
        {
            // Error marks from the previous cell are cleared before another cell is shown.
            m_feedback.ClearAll();
            if (this.m_group.Cells.Count > 0)
            {
                // _inScrollHandler marks the switch in progress; the finally block resets it even
                // if UpdateCell or ShowBoundaryCell throws.
                _inScrollHandler = true;
                try {
                    UpdateCell();

                    // The scroll value is 1-based, so value 3 selects Cells[2]; a value of 0 falls
                    // back to the first cell.
                    if (this.hsbCell.Value > 0)
                    {
                        this.m_cell = this.m_group.Cells[this.hsbCell.Value - 1];
                    }
                    else
                    {
                        this.m_cell = this.m_group.Cells[0];
                    }

                    txtCellNum.Text = string.Format("{0}", this.hsbCell.Value);
                    ShowBoundaryCell();
                } finally { _inScrollHandler = false; }
            }
        }

        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            // Only typing while the box has focus marks the group as changed; loading the name
            // into the box does not.
            if (txtGroupName.Focused)
            {
                isSerialTotalOrNameChanged = true;
            }
        }

        private void txtUsIdx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the same validation as leaving the box without moving focus;
                // SuppressKeyPress stops the key from going any further.
                txtUsIdx_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtUsCol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtUsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// This row handler runs on key release and does not set SuppressKeyPress, unlike the other
        /// cell boxes.
        /// </summary>
        private void txtUsRow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtUsRow_Leave(sender, e);
            }
        }

        private void txtDsIdx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsIdx_Leave(sender, e); 
                e.SuppressKeyPress = true;
            }
        }

        private void txtDsCol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void txtDsRow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtDsRow_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        private void frmBcJetPlume_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmBcJetPlume_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // HelpRequested sets Handled so the request is not passed on to parent controls after
            // help is shown.
            Control control = (System.Windows.Forms.Control)sender;

            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // addBC marks a group that was added while this form was open; on Cancel it is removed
            // from the repository by its Index.
            if (addBC)
            {
                int idx = m_model.BoundaryConditionRepository.BcGroupJet.FindIndex(item => item.Index.Equals(m_group.Index));
                if (idx >= 0)
                {
                    m_model.BoundaryConditionRepository.BcGroupJet.RemoveAt(idx);
                }
            }

            // For an edited group, the entry with the same Index is replaced by the backup taken
            // earlier, which undoes the edits. After a removal above, this loop matches only if
            // another entry shares that Index.
            for (int i = 0; i < m_model.BoundaryConditionRepository.BcGroupJet.Count; i++)
            {
                if (m_model.BoundaryConditionRepository.BcGroupJet[i].Index == m_group.Index)
                {
                    m_model.BoundaryConditionRepository.BcGroupJet[i] = this.bakGroup;
                    break;
                }
            }
        }

        /// <summary>
        /// These KeyDown handlers only swallow Enter so it does not reach the form; the values are
        /// read later when cells are stored.
        /// </summary>
        private void txtPortTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtDiameter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtGroupName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtAdjustmentFactor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtErrorCriteria_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtNUDJP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }


        private void txtElevation_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtVerticalAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtHorizontalAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtConstFlow_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtConstFlow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtElement_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txtIteration_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {
            // Each Parse call falls back to the current value, so blank or unparseable text keeps
            // the existing setting. Example: txtElement "abc" leaves MaximumNumberOfElements
            // unchanged.
            m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = EVRALIX.Common.Parse.ParseFlt(txtAdjustmentFactor.Text, m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
            m_group.Options.EntrainmentCriteria.ConvergenceCriteria = EVRALIX.Common.Parse.ParseFlt(txtErrorCriteria.Text, m_group.Options.EntrainmentCriteria.ConvergenceCriteria);
            m_group.Options.DianosticsOption = this.cbxDiagnostics.SelectedIndex;
            m_group.Options.EntrainmentCriteria.Option = this.cbxEntraimentOption.SelectedIndex;
            m_group.Options.StopPlumeGrouthOption = this.cbxEntraimentStop.SelectedIndex;
            m_group.Options.MaximumNumberOfElements = EVRALIX.Common.Parse.ParseInt(txtElement.Text, m_group.Options.MaximumNumberOfElements, "");
            m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations = EVRALIX.Common.Parse.ParseInt(txtIteration.Text, m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations, "");
            // DianosticsOption is written more than once in this method; the last write, from
            // cbxDiagnostics.SelectedIndex, is the one that remains.
            m_group.Options.DianosticsOption = 0;
            m_group.Options.NumberofTimeStepforUpdate = EVRALIX.Common.Parse.ParseInt(txtNUDJP.Text, m_group.Options.NumberofTimeStepforUpdate, "");
            m_group.Options.VerticalPrintSavePoints = 20;

            // The combo's display text is compared with each enum description, and a match
            // overrides the index stored above. Text that matches neither description keeps the
            // SelectedIndex value.
            if (EnumHelper.GetDescription(EntrainmentOption.UseMaxOfShearOrForced).Equals(cbxEntraimentOption.Text))
            {
                m_group.Options.EntrainmentCriteria.Option = (int)EntrainmentOption.UseMaxOfShearOrForced;
            }
            else if (EnumHelper.GetDescription(EntrainmentOption.UseSumOfShearOrForced).Equals(cbxEntraimentOption.Text))
            {
                m_group.Options.EntrainmentCriteria.Option = (int)EntrainmentOption.UseSumOfShearOrForced;
            }

            if (EnumHelper.GetDescription(EntrainmentStop.BoundaryPenetrates).Equals(cbxEntraimentStop.Text))
            {
                m_group.Options.StopPlumeGrouthOption = (int)EntrainmentStop.BoundaryPenetrates;
            }
            else if (EnumHelper.GetDescription(EntrainmentStop.CenterlinePenetrates).Equals(cbxEntraimentStop.Text))
            {
                m_group.Options.StopPlumeGrouthOption = (int)EntrainmentStop.CenterlinePenetrates;
            }

            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;
            // Always assign the 'Control Type' here no matter if content changed or selected index changed.
            m_group.Options.Type = this.cbxControlType.SelectedIndex;
            // FlowSeriesId is reset only after StoreConstFlow has run.
            StoreConstFlow();
            m_group.Options.FlowSeriesId = 0;

            // Every cell gets the same diffuser values from the shared boxes, but each Parse falls
            // back to that cell's own value, so a blank box leaves each cell's existing value in
            // place instead of copying one value to all.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell = m_group.Cells[i];
                cell.Options.DiffuserPort.NumberofPort = EVRALIX.Common.Parse.ParseInt(txtPortTotal.Text, cell.Options.DiffuserPort.NumberofPort, "");
                cell.Options.DiffuserPort.Diameter = EVRALIX.Common.Parse.ParseFlt(txtDiameter.Text, cell.Options.DiffuserPort.Diameter);
                cell.Options.DiffuserPort.VerticalAngle = EVRALIX.Common.Parse.ParseFlt(txtVerticalAngle.Text, cell.Options.DiffuserPort.VerticalAngle);
                cell.Options.DiffuserPort.HorizontalAngle = EVRALIX.Common.Parse.ParseFlt(txtHorizontalAngle.Text, cell.Options.DiffuserPort.HorizontalAngle);
                cell.Options.DiffuserPort.Location.X = EVRALIX.Common.Parse.ParseFlt(txtX.Text, cell.Options.DiffuserPort.Location.X);
                cell.Options.DiffuserPort.Location.Y = EVRALIX.Common.Parse.ParseFlt(txtY.Text, cell.Options.DiffuserPort.Location.Y);
                cell.Options.DiffuserPort.Location.Elevation = EVRALIX.Common.Parse.ParseFlt(txtElevation.Text, cell.Options.DiffuserPort.Location.Elevation);
                // Flow is assigned last, after the per-cell port values are set.
                AssignFlow(cell);
            }
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }

        private void dgvVariable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError stops the grid from showing its default error dialog; the bad
            // value is not reported anywhere here.
            e.Cancel = false;
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not during finalization; the
            // base form then releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
