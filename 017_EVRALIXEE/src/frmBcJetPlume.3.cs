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
            // Clear the earlier mark first, so a column that has since been corrected or emptied
            // is no longer flagged.
            m_feedback.SetError(fields.Col, "");

            // Both parts are needed for a lookup. A half-entered pair is left unchecked and
            // isValidData is left alone.
            if (fields.Col.Text.Trim() == "" || fields.Row.Text.Trim() == "")
                return;

            // column ∈ [1..IC]
            if (!int.TryParse(fields.Col.Text, out int col) || col <= 0 || col > m_model.Grid.IC)
            {
                // Only failure paths write isValidData. A valid column leaves it as it was.
                isValidData = false;
                m_feedback.SetError(fields.Col, Constants.INotValid);
                return;
            }

            // The row text falls back to 0 when it does not parse. Its range check belongs to
            // ValidateCellRow on the row's own Leave.
            Cell targetCell = m_model.Grid.Cell(col, EVRALIX.Common.Parse.ParseInt(fields.Row.Text, 0, ""));

            if (targetCell == null)
            {
                // Column and row are each in range here, but together they name no cell, so the
                // index field is marked.
                m_feedback.SetError(fields.L, Constants.CellNotValid);
                return;
            }

            PopulateCellFields(fields, targetCell);
        }

        /// <summary>
        /// Validate cell FK: parse row → look up → populate or flag error.
        /// </summary>
        private void ValidateCellRow(CellFields fields)
        {
            m_feedback.SetError(fields.Row, "");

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
        /// Raises the withdrawal layer to at least the cell's KL layer.
        /// </summary>
        private void SetBottomLayer(Cell cell)
        {
            if (cell == null)
            { 
                return;
            }

            // This only ever raises the layer. Text that does not parse counts as 0 and is raised
            // too, so "2" with KL 4 becomes "4", while "5" with KL 4 is kept.
            if (EVRALIX.Common.Parse.ParseInt(this.txtUP_K.Text.Trim(), 0, "") >= cell.KL)
            {
                return;
            }

            this.txtUP_K.Text = cell.KL.ToString();
            // With no cell shown yet, only the text box is raised.
            if (m_cell != null)
            { 
                m_cell.Options.Withdrawal.Layer = cell.KL;
            }
        }

        #region QA/QC

        /// <summary>
        /// Stops at the first failing cell, scrolls hsbCell to it (1-based) and flags the field.
        /// Within each cell the withdrawal cell is checked before the discharge cell. A column and
        /// row that are both 0 count as unset.
        /// </summary>
        private bool GroupQACheck()
        {
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell = m_group.Cells[i];
                if (cell.Options.Withdrawal.Column == 0 && cell.Options.Withdrawal.Row == 0)
                {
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

                // A grid lookup is done only when column and row are both nonzero. A pair that
                // names no grid cell gets an error mark but no dialog, and still fails the check.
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

        private void btnEditWRSeries_Click(object sender, EventArgs e)
        {
            int idx = cbxWRSeries.SelectedIndex;
            var ads = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WithdrawlReturnDataSeries>(m_parent, m_model, ref m_model.QWRSR, EVRALIX.Common.Enums.DataSeriesType.WR, idx, out isSerialTotalOrNameChanged, out IReadOnlyList<int> renumberMap);

            if (ads is not null)
            {
                // renumberMap will be empty when we are choosing from db!
                // This loop should go if and only if we are editing/adding a serie!
                int adjustedIdx = idx;
                // Each old id in renumberMap can shift the selected index, so the ids are applied
                // in order to a running index. The backup group gets the same renumbering, so
                // Cancel restores a group whose series ids still match the list. The map is empty
                // when a series is picked from the database, and then the index is left unchanged.
                foreach (var oldId in renumberMap)
                {
                    adjustedIdx = EVRALIX.EFDC.BoundaryConditions.BoundaryGroupBase.RenumberSeriesId(adjustedIdx, oldId);
                    
                    bakGroup?.UpdateICSERGroup(9, oldId);
                }

                // If nothing or the leading entry was selected, select the series just returned,
                // found by reference. The +1 skips the combobox's leading entry.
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
                // Text that does not parse leaves cellNo at 0, and the range check then ignores
                // it. Enter is still suppressed.
                int.TryParse(txtCellNum.Text, out cellNo);
                if (cellNo > 0 && cellNo <= m_group.Cells.Count)
                {
                    // Detach the handler so setting Value does not run hsbCell_ValueChanged. The
                    // cell is then chosen and shown here directly, and the handler is reattached
                    // before that.
                    this.hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);

                    this.hsbCell.Value = cellNo;

                    this.hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);
                    this.m_cell = this.m_group.Cells[cellNo - 1];
                    ShowBoundaryCell();
                }
                // Keeps the Enter key from being passed on to the text box.
                e.SuppressKeyPress = true;
            }
        }

        private void hsbCell_ValueChanged(object sender, EventArgs e)
        {
            m_feedback.ClearAll();
            if (this.m_group.Cells.Count > 0)
            {
                // The flag stays raised while UpdateCell and ShowBoundaryCell run. The finally
                // block lowers it even if either one throws.
                _inScrollHandler = true;
                try {
                    // UpdateCell runs before m_cell moves to the new position, so pending edits
                    // are written into the cell being left. Swapping these steps would save them
                    // into the newly selected cell.
                    UpdateCell();

                    // Scroll values are 1-based, so Value 3 maps to Cells[2]. A value of 0 falls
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

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // A group added in this session is removed from the repository.
            if (addBC)
            {
                int idx = m_model.BoundaryConditionRepository.BcGroupJet.FindIndex(item => item.Index.Equals(m_group.Index));
                if (idx >= 0)
                {
                    m_model.BoundaryConditionRepository.BcGroupJet.RemoveAt(idx);
                }
            }

            for (int i = 0; i < m_model.BoundaryConditionRepository.BcGroupJet.Count; i++)
            {
                if (m_model.BoundaryConditionRepository.BcGroupJet[i].Index == m_group.Index)
                {
                    // The edited group object is swapped for the saved copy, so every edit made
                    // through m_group is dropped.
                    m_model.BoundaryConditionRepository.BcGroupJet[i] = this.bakGroup;
                    break;
                }
            }
        }

        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {
            // Each ParseFlt/ParseInt call falls back to the current value, so text that does not
            // parse keeps the old setting.
            m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = EVRALIX.Common.Parse.ParseFlt(txtAdjustmentFactor.Text, m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
            m_group.Options.EntrainmentCriteria.ConvergenceCriteria = EVRALIX.Common.Parse.ParseFlt(txtErrorCriteria.Text, m_group.Options.EntrainmentCriteria.ConvergenceCriteria);
            m_group.Options.DianosticsOption = this.cbxDiagnostics.SelectedIndex;
            m_group.Options.EntrainmentCriteria.Option = this.cbxEntraimentOption.SelectedIndex;
            m_group.Options.StopPlumeGrouthOption = this.cbxEntraimentStop.SelectedIndex;
            m_group.Options.MaximumNumberOfElements = EVRALIX.Common.Parse.ParseInt(txtElement.Text, m_group.Options.MaximumNumberOfElements, "");
            m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations = EVRALIX.Common.Parse.ParseInt(txtIteration.Text, m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations, "");
            m_group.Options.DianosticsOption = 0;
            m_group.Options.NumberofTimeStepforUpdate = EVRALIX.Common.Parse.ParseInt(txtNUDJP.Text, m_group.Options.NumberofTimeStepforUpdate, "");
            m_group.Options.VerticalPrintSavePoints = 20;

            // When the combobox text matches an enum description, the enum value replaces the
            // SelectedIndex written above. Otherwise the index stays.
            if (EnumHelper.GetDescription(EntrainmentOption.Normal).Equals(cbxEntraimentOption.Text))
            {
                m_group.Options.EntrainmentCriteria.Option = (int)EntrainmentOption.Normal;
            }
            else if (EnumHelper.GetDescription(EntrainmentOption.Swain).Equals(cbxEntraimentOption.Text))
            {
                m_group.Options.EntrainmentCriteria.Option = (int)EntrainmentOption.Swain;
            }

            // Same rule as above, for the stop option.
            if (EnumHelper.GetDescription(EntrainmentStop.Released).Equals(cbxEntraimentStop.Text))
            {
                m_group.Options.StopPlumeGrouthOption = (int)EntrainmentStop.Released;
            }
            else if (EnumHelper.GetDescription(EntrainmentStop.Neutrally).Equals(cbxEntraimentStop.Text))
            {
                m_group.Options.StopPlumeGrouthOption = (int)EntrainmentStop.Neutrally;
            }

            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;
            // Always assign the 'Control Type' here no matter if content changed or selected index changed.
            m_group.Options.Type = this.cbxControlType.SelectedIndex;
            m_group.Options.ConstantFlow = EVRALIX.Common.Parse.ParseFlt(this.txtConstFlow.Text, m_group.Options.ConstantFlow);
            m_group.Options.FlowSeriesId = 0;

            // Port geometry and flow come from the single set of text boxes and are written to
            // every cell. After this, all cells in the group share the same values.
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
                AssignFlow(cell);
            }
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }

        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog.
        /// </summary>
        private void dgvVariable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = false;
        }

    }
}
