/*
 * Edits a jet-plume boundary group and the cells in it, moving values between the dialog's
 * controls and the model's group and cell options. UpdateCell is the central step: CheckValidData
 * screens the numeric boxes, then the diffuser, flow, entrainment and upstream/downstream cell
 * fields are written into the current cell (m_cell) and its group (m_group). btnCellAdd_Click and
 * btnOK_Click both call UpdateCell first so the cell on screen is saved before the form moves to a
 * new cell or closes. The add and remove handlers keep the hsbCell scroll bar range in step with
 * m_group.Cells, and they detach its ValueChanged handler while changing it. A variable-series
 * grid records each row's chosen series index in the cell's Tag through a chain of editing events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;


using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class frmBcJetPlume : frmBase
    {
        /// <summary>
        /// Puts the forcing controls back to their starting state: first flow series selected,
        /// every variable row set to the none series with index 0 in its Tag, constant flow 0, and
        /// every related control enabled.
        /// </summary>
        private void ForcingApproach()
        {
            if (cbxFlowSeries.Items.Count > 0) cbxFlowSeries.SelectedIndex = 0;

            for (int i = 0; i < dgvVariable.Rows.Count; i++)
            {
                ((DataGridViewComboBoxCell)dgvVariable.Rows[i].Cells[1]).Tag = 0;
                dgvVariable.Rows[i].Cells[1].Value = Constants.NONE_SERIES_NAME;
            }

            txtConstFlow.Text = "0";

            // The constant-concentration grid is rebound only while a cell is being edited.
            if (m_cell != null) EE_BoundaryDataEdit.BindConstantConcentration(m_model, (int)m_group.Type, m_group.Options, dgvConst, true);

            // Fixed at true, so each control below ends up enabled.
            bool useFlowRatio = true;

            tabControlBGC.TabPages[0].Enabled = true;
            tabControlBGC.TabPages[1].Enabled = true;

            this.btnEditFlowSeries.Enabled = useFlowRatio;
            this.cbxFlowSeries.Enabled = useFlowRatio;
            this.tabControlBGC.TabPages[0].Enabled = useFlowRatio;
            this.grpVariable.Enabled = useFlowRatio;
            this.tabControlBGC.TabPages[1].Enabled = useFlowRatio;
            this.txtConstFlow.Enabled = useFlowRatio;
            this.btnDistrQ.Enabled = useFlowRatio;
            this.grpConst.Enabled = useFlowRatio;
        }


        /// <summary>
        /// Checks, in a fixed order, that each filled numeric box parses as a double. An empty box
        /// passes. The first box that fails gets focus and the method returns false, so the user
        /// sees one bad field at a time.
        /// </summary>
        private bool CheckValidData()
        {
            double dVal;

            if (txtPortTotal.Text.Trim() != "")
            {
                if (double.TryParse(txtPortTotal.Text, out dVal) == false)
                {
                    txtPortTotal.Focus();
                    return false;
                }
            }

            if (txtVerticalAngle.Text.Trim() != "")
            {
                if (double.TryParse(txtVerticalAngle.Text, out dVal) == false)
                {
                    txtVerticalAngle.Focus();
                    return false;
                }
            }

            if (txtHorizontalAngle.Text.Trim() != "")
            {
                if (double.TryParse(txtHorizontalAngle.Text, out dVal) == false)
                {
                    txtHorizontalAngle.Focus();
                    return false;
                }
            }

            if (txtElevation.Text.Trim() != "")
            {
                if (double.TryParse(txtElevation.Text, out dVal) == false)
                {
                    txtElevation.Focus();
                    return false;
                }
            }

            if (txtX.Text.Trim() != "")
            {
                if (double.TryParse(txtX.Text, out dVal) == false)
                {
                    txtX.Focus();
                    return false;
                }
            }

            if (txtY.Text.Trim() != "")
            {
                if (double.TryParse(txtY.Text, out dVal) == false)
                {
                    txtY.Focus();
                    return false;
                }
            }

            if (txtNUDJP.Text.Trim() != "")
            {
                if (double.TryParse(txtNUDJP.Text, out dVal) == false)
                {
                    txtNUDJP.Focus();
                    return false;
                }
            }

            if (txtAdjustmentFactor.Text.Trim() != "")
            {
                if (double.TryParse(txtAdjustmentFactor.Text, out dVal) == false)
                {
                    txtAdjustmentFactor.Focus();
                    return false;
                }
            }

            if (txtErrorCriteria.Text.Trim() != "")
            {
                if (double.TryParse(txtErrorCriteria.Text, out dVal) == false)
                {
                    txtErrorCriteria.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the dialog's values into the current cell and its group. It returns false if a
        /// numeric box fails CheckValidData, if no cell is being edited, or if an upstream or
        /// downstream index box holds text that is not an integer. Location checks only show
        /// warnings and do not stop the save. Flow assignment always runs last.
        /// </summary>
        private bool UpdateCell()
        {
            if (CheckValidData() == false) return false;

            if (m_cell == null) return false;

            int iVal;
            bool isUpstreamCell = false;
            bool isDownstreamCell = false;
            int dn_col = 0, dn_row = 0, dn_layer = 0;
            int up_row = 0, up_col = 0, up_layer = 0;

            // This fixed count is what VerticalPrintSavePoints gets, whatever the dialog shows.
            const int max_save_comments = 20;

            // Each Parse call below passes the option's current value as its second argument.
            m_group.Options.NumberofTimeStepforUpdate = Parse.ParseInt(txtNUDJP.Text, m_group.Options.NumberofTimeStepforUpdate);

            m_cell.Options.DiffuserPort.NumberofPort = Parse.ParseInt(txtPortTotal.Text, m_cell.Options.DiffuserPort.NumberofPort);
            m_cell.Options.DiffuserPort.Diameter = Parse.ParseFlt(txtDiameter.Text, m_cell.Options.DiffuserPort.Diameter);
            m_cell.Options.DiffuserPort.VerticalAngle = Parse.ParseFlt(txtVerticalAngle.Text, m_cell.Options.DiffuserPort.VerticalAngle);
            m_cell.Options.DiffuserPort.HorizontalAngle = Parse.ParseFlt(txtHorizontalAngle.Text, m_cell.Options.DiffuserPort.HorizontalAngle);
            m_cell.Options.DiffuserPort.Location.X = Parse.ParseFlt(txtX.Text, m_cell.Options.DiffuserPort.Location.X);
            m_cell.Options.DiffuserPort.Location.Y = Parse.ParseFlt(txtY.Text, m_cell.Options.DiffuserPort.Location.Y);
            m_cell.Options.DiffuserPort.Location.Elevation = Parse.ParseFlt(txtElevation.Text, m_cell.Options.DiffuserPort.Location.Elevation);
            m_group.Options.VerticalPrintSavePoints = max_save_comments;
            // Runs before the entrainment fields so a change to the constant flow clears the
            // per-cell shares first.
            StoreConstFlow();

            // The saved code comes from matching the combo text to an enum description: max gives
            // 0 and sum gives 1. Any other text leaves the option unchanged. btnOK_Click later
            // stores the combo's SelectedIndex into the same field.
            if(EnumHelper.GetDescription(EntrainmentOption.UseMaxOfShearOrForced).Equals(cbxEntraimentOption.Text))m_group.Options.EntrainmentCriteria.Option = 0;
            else if (EnumHelper.GetDescription(EntrainmentOption.UseSumOfShearOrForced).Equals(cbxEntraimentOption.Text)) m_group.Options.EntrainmentCriteria.Option = 1;

            // The text is matched the same way here: boundary gives 2 and centerline gives 1.
            if (EnumHelper.GetDescription(EntrainmentStop.BoundaryPenetrates).Equals(cbxEntraimentStop.Text)) m_group.Options.StopPlumeGrouthOption = 2;
            else if (EnumHelper.GetDescription(EntrainmentStop.CenterlinePenetrates).Equals(cbxEntraimentStop.Text)) m_group.Options.StopPlumeGrouthOption = 1;

            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;

            // Each filled row or column box sets the downstream flag by parsing its partner box.
            // So the flag reflects the last filled box checked. For example, row "4" with column
            // "9" gives dn_col 9, then dn_row 4, and the flag is true.
            if (txtDN_Row.Text.Trim() != "")
            {
                if (int.TryParse(txtDN_Row.Text.Trim(), out iVal)) isDownstreamCell = int.TryParse(txtDN_Col.Text, out dn_col);
                else
                {
                    // On an error, focus moves to the downstream L box, not to the row box.
                    DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
                    txtDN_Ldx.Focus();
                    return false;
                }
            }

            if (txtDN_Col.Text.Trim() != "")
            {
                if (int.TryParse(txtDN_Col.Text.Trim(), out iVal)) isDownstreamCell = int.TryParse(txtDN_Row.Text, out dn_row);
                else
                {
                    DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
                    txtDN_Ldx.Focus();
                    return false;
                }
            }

            // The upstream row, column and layer boxes follow the same pattern. The layer box
            // comes last, so when it is filled, its own parse alone sets isUpstreamCell.
            if (txtUP_Row.Text.Trim() != "")
            {
                if (int.TryParse(txtUP_Row.Text.Trim(), out iVal)) isUpstreamCell = int.TryParse(txtUP_Col.Text, out up_col);
                else
                {
                    DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
                    txtUP_Ldx.Focus();
                    return false;
                }
            }

            if (txtUP_Col.Text.Trim() != "")
            {
                if (int.TryParse(txtUP_Col.Text.Trim(), out iVal)) isUpstreamCell = int.TryParse(txtUP_Row.Text, out up_row);
                else
                {
                    DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
                    txtUP_Ldx.Focus();
                    return false;
                }
            }

            if (txtUP_K.Text.Trim() != "")
            {
                if (int.TryParse(txtUP_K.Text.Trim(), out iVal)) isUpstreamCell = int.TryParse(txtUP_K.Text, out up_layer);
                else
                {
                    DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName());
                    txtUP_K.Focus();
                    return false;
                }
            }

            // The withdrawal layer is raised to the cell's active bottom layer KL when it falls
            // below it. For example, with KL = 3, a typed 1 shows a warning and becomes 3. A blank
            // or 0 becomes 3 without a warning, because up_layer stays 0. The box is then updated
            // to match.
            if (isUpstreamCell)
            {
                // If the grid has no cell at the given column and row, the upstream indices and
                // layer are left unchanged.
                EFDC.Cell us_cell = m_model.Grid.Cell(up_col, up_row);
                if (us_cell != null)
                {
                    if (up_layer < us_cell.KL)
                    {
                        if (up_layer > 0) DialogService.Show("Withdrawal layer is below active layer bottom (KL = " + us_cell.KL +
                            ") for this cell!", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        up_layer = us_cell.KL;
                        txtUP_K.Text = up_layer.ToString();
                    }
                    m_cell.SetUpstreamCellIndices(up_col, up_row);
                    m_cell.Options.Withdrawal.Layer = up_layer;
                }
            }

            if (isDownstreamCell)
            {
                EFDC.Cell d_cell = m_model.Grid.Cell(dn_col, dn_row);
                if (d_cell != null)
                {
                    // The ID is 0-based; the warning shows the 1-based L number, the same
                    // numbering PopulateCellFields uses.
                    int m_no = d_cell.ID + 1;
                    // The outlet must lie between the cell bottom BELV and the surface BELV +
                    // Depth. For example, with BELV -5 and Depth 3 the surface is -2, so an
                    // elevation of -1 warns that the outlet is above the surface. The cell is
                    // saved either way.
                    if (m_cell.Options.DiffuserPort.Location.Elevation < d_cell.BELV)
                        DialogService.Show("JetPlume diffuser outlet is below cell bottom elevation for this cell (L = " + m_no +
                            ")!", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (m_cell.Options.DiffuserPort.Location.Elevation > d_cell.BELV + d_cell.Depth)
                        DialogService.Show("JetPlume diffuser outlet is above the water surface elevation for this cell (L = " + m_no
                            + ")!", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // The downstream layer is worked out from the outlet elevation, not typed in.
                    dn_layer = m_model.Grid.GetWCLayer(d_cell, m_cell.Options.DiffuserPort.Location.Elevation);
                    m_cell.SetDownstreamCellIndices(dn_col, dn_row);
                    m_cell.Options.layer_idx = dn_layer;
                }
            }

            AssignFlow(m_cell);
            return true;
        }

        /// <summary>
        /// Stores the flow box as the group's constant flow. A new flow typed in the box takes the
        /// place of the shares Distribute Q gave the cells.
        /// </summary>
        private void StoreConstFlow()
        {
            // Any change in the flow value zeroes every cell's ConstantFlowPerCell. For example, a
            // stored 10 and a typed 12.5 clear all per-cell shares before 12.5 is saved. Retyping
            // 10 leaves the shares as they are.
            float flow = Parse.ParseFlt(txtConstFlow.Text, m_group.Options.ConstantFlow);
            if (flow != m_group.Options.ConstantFlow)
                foreach (var c in m_group.Cells) c.Options.ConstantFlowPerCell = 0;
            m_group.Options.ConstantFlow = flow;
        }

        /// <summary>
        /// The flow series takes precedence. When its combo is enabled, only the group's flow
        /// series index is stored. The withdrawal/return series index goes to both the group and
        /// the cell only when the flow combo is disabled and the series combo is enabled.
        /// </summary>
        private void AssignFlow(BcJetPlumeCell jetPlumeCell)
        {
            if (cbxFlowSeries.Enabled)
            {
                jetPlumeCell.Group.Options.FlowSeriesId = cbxFlowSeries.SelectedIndex;
                return;
            }

            if (cbxWRSeries.Enabled)
            {
                jetPlumeCell.Group.Options.WRSeriesId = cbxWRSeries.SelectedIndex;
                jetPlumeCell.Options.SecondaryId = cbxWRSeries.SelectedIndex;
            }
        }

        /// <summary>
        /// Setting DialogResult to None keeps the modal form open after each failed check. The
        /// checks run in this order: the group has cells, the current cell saves, the group passes
        /// its QA check, then the name is unique among jet-plume groups other than this one. Group
        /// options are written only after all of them pass.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_group.Cells.Count == 0)
            {
                DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName());
                this.DialogResult = DialogResult.None;
                return;
            }

            if (m_cell != null && UpdateCell() == false)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            if (GroupQACheck() == false)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            string sNewGroupName = txtGroupName.Text.Trim();

            if (m_model.BoundaryConditionRepository.IsGroupNameExists(BoundaryType.JetPlume, sNewGroupName, m_group.Options.ID))
            {
                DialogService.Show("A boundary group named '" + sNewGroupName + "' already exists. Please use a unique name.",
                    EE_Config.ApplicationName());
                this.DialogResult = DialogResult.None;
                return;
            }

            m_group.Options.Name = sNewGroupName;
            m_group.Type = BoundaryType.JetPlume;

            // The Froude adjustment and convergence values are stored only here, not in
            // UpdateCell.
            m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = Parse.ParseFlt(txtAdjustmentFactor.Text, m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
            m_group.Options.EntrainmentCriteria.ConvergenceCriteria = Parse.ParseFlt(txtErrorCriteria.Text, m_group.Options.EntrainmentCriteria.ConvergenceCriteria);

            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;
            m_group.Options.EntrainmentCriteria.Option = cbxEntraimentOption.SelectedIndex;
            m_group.Options.StopPlumeGrouthOption = cbxEntraimentStop.SelectedIndex;
            m_group.Options.MaximumNumberOfElements = Parse.ParseInt(txtElement.Text, m_group.Options.MaximumNumberOfElements);
            m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations = Parse.ParseInt(txtIteration.Text, m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations);
            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;
            m_group.Options.Type = cbxControlType.SelectedIndex;

            // The control-type combo holds key/value pairs. Its index goes to Options.Type and its
            // enum key goes to JetPlumeType.
            var selectedItem = (KeyValuePair<JetPlumeType, string>)cbxControlType.SelectedItem;
            m_group.JetPlumeType = selectedItem.Key;

            // The time-varying and constant grids are read back into the group's series indices
            // and constant concentrations.
            m_group.UpdateTimeVarying(dgvVariable, m_group.Options.SeriesIndices);
            m_group.UpdateConstant(dgvConst, m_group.Options.ConstantConcentration);

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clears the error markers and drops the reference to the current cell. Index and depth
        /// boxes are blanked, and diffuser and flow boxes are set to "0". The first entry of each
        /// series combo is selected only if the combo is enabled and has items.
        /// </summary>
        private void ResetCellData()
        {
            m_feedback.ClearAll();
            m_cell = null;

            this.txtCellCount.Text = "0";
            this.txtDN_Ldx.Text = "";
            this.txtDN_Row.Text = "";
            this.txtDN_Col.Text = "";

            this.txtUsDepth.Text = "";
            this.txtUsBottom.Text = "";
            this.txtUP_Ldx.Text = "";
            this.txtUP_Row.Text = "";
            this.txtUP_Col.Text = "";

            this.txtDsDepth.Text = "";
            this.txtDsBottom.Text = "";
            this.txtUP_K.Text = "";

            this.txtPortTotal.Text = "0";
            this.txtDiameter.Text = "0";
            this.txtX.Text = "0";
            this.txtY.Text = "0";
            this.txtElevation.Text = "0";
            this.txtVerticalAngle.Text = "0";
            this.txtHorizontalAngle.Text = "0";

            this.txtConstFlow.Text = "0";

            if (cbxFlowSeries.Enabled == true && cbxFlowSeries.Items.Count > 0)
                cbxFlowSeries.SelectedIndex = 0;

            if (cbxWRSeries.Enabled == true && cbxWRSeries.Items.Count > 0)
                cbxWRSeries.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves the cell on screen first, though its success is not checked, so a failed save
        /// still moves on to the new cell. The new cell's ID is one more than the highest cell ID
        /// in the repository's jet-plume groups. The group's series indices are all set back to 0
        /// when the cell is added.
        /// </summary>
        private void btnCellAdd_Click(object sender, EventArgs e)
        {
            UpdateCell();
            ResetCellData();
            // The count is set before the new cell is added, so after the Add it matches
            // m_group.Cells.Count.
            this.txtCellCount.Text = string.Format("{0}", m_group.Cells.Count + 1);
            m_cell = new EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell(m_model);
            m_cell.ID = m_model.BoundaryConditionRepository.GetMaxCellIDInGroupByType<EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell>(m_model.BoundaryConditionRepository.BcGroupJet) + 1;

            this.txtCellNum.Text = string.Format("{0}", m_cell.ID);
            m_cell.Type = BoundaryType.JetPlume;

            BindWRSeriesCombobox();
            m_cell.Group = m_group;
            foreach (SeriesKey sKey in m_cell.Group.Options.SeriesIndices.Keys.ToList()) 
            {
                m_cell.Group.Options.SeriesIndices[sKey] = 0;
            }
            m_group.Cells.Add(m_cell);

            // The first cell sets the minimum to 1. The ValueChanged handler is detached while
            // Value moves to the new last cell, so this programmatic change does not run
            // hsbCell_ValueChanged.
            hsbCell.Maximum = m_group.Cells.Count;
            if (hsbCell.Maximum == 1) hsbCell.Minimum = 1;
            hsbCell.ValueChanged -= hsbCell_ValueChanged;
            hsbCell.Value = m_group.Cells.Count;
            hsbCell.ValueChanged += hsbCell_ValueChanged;
            // This replaces the ID shown a few lines above with the cell's 1-based position in the
            // group.
            this.txtCellNum.Text = string.Format("{0}", m_group.Cells.Count);
            EnableCellIdxControls(m_group.Cells.Count > 0);
        }

        /// <summary>
        /// After confirmation, removes the current cell and shows the group's first remaining cell.
        /// If none are left, it clears the fields and collapses the scroll bar range to 0..0.
        /// </summary>
        private void btnCellRemove_Click(object sender, EventArgs e)
        {
          if (DialogResult.Yes == DialogService.Show(Constants.CurrentCellDeleteConfirmation, "Confirmation",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                m_group.Cells.Remove(m_cell);

                m_feedback.ClearAll();

                if (m_group.Cells.Count > 0)
                {
                    m_cell = m_group.Cells[0];

                    // The handler is detached so that changing the range does not fire it while
                    // the cell is shown by ShowBoundaryCell.
                    hsbCell.ValueChanged -= hsbCell_ValueChanged;
                    hsbCell.Minimum = 1;
                    hsbCell.Maximum = m_group.Cells.Count;
                    this.txtCellCount.Text = m_group.Cells.Count.ToString();
                    hsbCell.ValueChanged += hsbCell_ValueChanged;
                    ShowBoundaryCell();
                }
                else
                {
                    // ResetCellData sets m_cell to null before ShowBoundaryCell runs.
                    ResetCellData();
                    ShowBoundaryCell();
                }

                EnableCellIdxControls(m_group.Cells.Count != 0);

                if (m_group.Cells.Count == 0)
                {
                    hsbCell.Maximum = 0;
                    hsbCell.Minimum = 0;
                }
            }
        }

        /// <summary>
        /// Empties the group after confirmation, clears the fields, disables the cell-index
        /// controls and sets the scroll bar range to 0..0.
        /// </summary>
        private void btnCellRemoveAll_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == DialogService.Show(Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                m_group.Cells.Clear();

                ResetCellData(); 
                ShowBoundaryCell();

                EnableCellIdxControls(false);

                hsbCell.Maximum = 0;
                hsbCell.Minimum = 0;
            }
        }

        private void dgvVariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The shared helper handles the click and reports through isSerialTotalOrNameChanged
            // whether a series total or name changed.
            EE_BoundaryDataEdit.dgvVariable_CellClick(sender, e, m_model, m_parent, m_cell, dgvVariable, m_group.Options.SeriesIndices, out this.isSerialTotalOrNameChanged);
        }

        /// <summary>
        /// This is the last step of the series-selection chain. The index captured by
        /// comboBox_SelectedIndexChanged is copied into the grid cell's Tag. m_cbx is then cleared
        /// so a later edit in the same column without a selection leaves the Tag unchanged.
        /// </summary>
        private void dgvVariable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_cbx != null && e.ColumnIndex == 1)
            {
                dgvVariable[e.ColumnIndex, e.RowIndex].Tag = m_cbx.SelectedIndex;
                m_cbx = null;
            }
        }

        private void dgvVariable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvVariable.CurrentCell.ColumnIndex == 1)
            {
                // Removing before adding keeps one subscription when the same editing control is
                // shown again.
                ComboBox cbx = e.Control as ComboBox;
                cbx.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
                cbx.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Keeps the combo that raised the event and its current index for dgvVariable_CellEndEdit
        /// to read.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_cbx = (ComboBox)sender;
            m_cbx.Tag = m_cbx.SelectedIndex;
        }

        /// <summary>
        /// Shows the cell's 1-based L, column, row, and depth and bottom to three decimals, then
        /// clears the error marks on those boxes. The bottom layer is set only when the field set
        /// has a K box.
        /// </summary>
        private void PopulateCellFields(CellFields fields, Cell cell)
        {
            fields.L.Text = (cell.ID + 1).ToString();
            fields.Col.Text = cell.Col.ToString();
            fields.Row.Text = cell.Row.ToString();
            fields.Depth.Text = cell.Depth.ToString("F3");
            fields.Bottom.Text = cell.BELV.ToString("F3");
            if (fields.K != null) SetBottomLayer(cell);
            m_feedback.Clear(fields.L, fields.Col, fields.Row);
        }
        
        /// <summary>
        /// Reads a 1-based L number and fills the field set from the matching grid cell. An empty
        /// box does nothing. Text that is not a number, a value of 0 or less, or a value whose
        /// 0-based index is above LC marks the box and sets isValidData to false. L "1", for
        /// example, looks up Cell(0). If no cell exists there, the box gets an error, but
        /// isValidData is left unchanged.
        /// </summary>
        private void ValidateCellIndex(CellFields fields)
        {
            m_feedback.SetError(fields.L, "");

            if (fields.L.Text.Trim() == "") return;

            int iVal;
            if (!int.TryParse(fields.L.Text, out iVal) || iVal <= 0 || iVal - 1 > m_model.Grid.LC) // Range Error
            {
                isValidData = false;
                m_feedback.SetError(fields.L, "L is invalid");
                return;
            }

            Cell cell = m_model.Grid.Cell(iVal - 1);
            if (cell == null)
            {
                m_feedback.SetError(fields.L, Constants.CellNotValid);
                return;
            }

            PopulateCellFields(fields, cell);
        }     
    }
}
