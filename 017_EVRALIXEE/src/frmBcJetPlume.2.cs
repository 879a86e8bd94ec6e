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


        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_group.Cells.Count == 0)
            {
                DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName());
                // Setting None keeps the dialog open when the button would otherwise close it.
                this.DialogResult = DialogResult.None;
                return;
            }

            // The selected cell's edits must be written before GroupQACheck so the check sees
            // them.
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

            m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor = Parse.ParseFlt(txtAdjustmentFactor.Text, m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor);
            m_group.Options.EntrainmentCriteria.ConvergenceCriteria = Parse.ParseFlt(txtErrorCriteria.Text, m_group.Options.EntrainmentCriteria.ConvergenceCriteria);

            m_group.Options.DianosticsOption = cbxDiagnostics.SelectedIndex;
            m_group.Options.EntrainmentCriteria.Option = cbxEntraimentOption.SelectedIndex;
            m_group.Options.StopPlumeGrouthOption = cbxEntraimentStop.SelectedIndex;
            m_group.Options.MaximumNumberOfElements = Parse.ParseInt(txtElement.Text, m_group.Options.MaximumNumberOfElements);
            m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations = Parse.ParseInt(txtIteration.Text, m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations);
            m_group.Options.DianosticsOption = 0;
            m_group.Options.Type = cbxControlType.SelectedIndex;
            m_group.Options.ConstantFlow = 0f;
            m_group.Options.FlowSeriesId =0;

            // cbxControlType must hold KeyValuePair<JetPlumeType, string> items and have one
            // selected; a null SelectedItem cannot be unboxed.
            var selectedItem = (KeyValuePair<JetPlumeType, string>)cbxControlType.SelectedItem;
            m_group.JetPlumeType = selectedItem.Key;

            m_group.UpdateTimeVarying(dgvVariable, m_group.Options.SeriesIndices);
            m_group.UpdateConstant(dgvConst, m_group.Options.ConstantConcentration);

            this.DialogResult = DialogResult.OK;
        }

        private void ResetCellData()
        {
            m_feedback.ClearAll();
            // With m_cell null, a later UpdateCell returns false and writes nothing.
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

            // Combos are reset only when enabled and not empty; setting SelectedIndex 0 on an
            // empty combo would throw.
            if (cbxFlowSeries.Enabled == true && cbxFlowSeries.Items.Count > 0)
                cbxFlowSeries.SelectedIndex = 0;

            if (cbxWRSeries.Enabled == true && cbxWRSeries.Items.Count > 0)
                cbxWRSeries.SelectedIndex = 0;
        }

        private void dgvVariable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvVariable.CurrentCell.ColumnIndex == 1)
            {
                ComboBox cbx = e.Control as ComboBox;
                // The grid reuses its editing combo, so the handler is removed before adding to
                // avoid duplicate subscriptions.
                cbx.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
                cbx.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            }
        }

        private void PopulateCellFields(CellFields fields, Cell cell)
        {
            fields.L.Text = (cell.ID + 1).ToString();
            fields.Col.Text = cell.Col.ToString();
            fields.Row.Text = cell.Row.ToString();
            // Depth and bottom are shown to three decimals.
            fields.Depth.Text = cell.Depth.ToString("F3");
            fields.Bottom.Text = cell.BELV.ToString("F3");
            // Only field sets with a K box get a bottom layer.
            if (fields.K != null) SetBottomLayer(cell);
            m_feedback.Clear(fields.L, fields.Col, fields.Row);
        }
        
        private void ValidateCellIndex(CellFields fields)
        {
            m_feedback.SetError(fields.L, "");

            // A blank L clears the error and leaves the other fields as they are.
            if (fields.L.Text.Trim() == "") return;

            int iVal;
            // L is one-based and the grid index is L - 1. Values of 0 or less, or with L - 1 above
            // LC, are rejected.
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
