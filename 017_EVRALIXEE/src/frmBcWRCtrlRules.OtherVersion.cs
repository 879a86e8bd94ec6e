/*
 * Edits a model's list of control rules in a dialog, working on a deep copy of m_model.QCTRULES
 * that is written back only when OK passes validation. A combo box and a 1-based numeric spinner
 * both select the current rule, and the grid shows that rule's triggers. Before the selection
 * moves, updateTrigger copies the grid cells back into the rule at prevQCRuleIndex, so that field
 * must always name the rule the grid is showing. The m_ready flag keeps the selection handlers
 * from reacting while the code itself changes the spinner or combo. Deleting a rule renumbers the
 * group cells' rule references at once, on the live cells rather than on the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmBcWRCtrlRules : frmBase
    {
        protected BoundaryGroup grp;
        protected Form m_parent;
        protected Model m_model;
        protected BoundaryGroup m_group;
        protected BcWRCell m_cell;
        protected int m_idxCell;
        protected int m_idxControlRule;
        /// <summary>
        /// Index of the rule whose triggers the grid currently shows; -1 means none, so no grid
        /// data is saved back.
        /// </summary>
        protected int prevQCRuleIndex;
        /// <summary>
        /// Stays false until a rule is first bound, and is cleared briefly while the code sets
        /// nudRuleIndex, so the handlers ignore those programmatic changes.
        /// </summary>
        protected bool m_ready = false;
        protected bool isValidData = true;

        public Model Model { get => m_model; set => m_model = value; }
        public BoundaryGroup Group { get => m_group; set => m_group = value; }
        public BcWRCell BcCell { get => m_cell; set => m_cell = value; }
        /// <summary>
        /// Holds the selected rule's 0-based index, set when OK closes the dialog so the caller can
        /// read it.
        /// </summary>
        public int idxControlRule { get => m_idxControlRule; set => m_idxControlRule = value; }

        /// <summary>
        /// Working copy of the shown rule's trigger list; changing the row count resizes this copy,
        /// and updateTrigger later resizes the rule's own list to match.
        /// </summary>
        List <OperationData> trigger = new List<OperationData>();
        /// <summary>
        /// Deep copy of the model's rules; edits here leave m_model untouched until OK.
        /// </summary>
        List<ControlRules> controlRules = new List<ControlRules>();

        public frmBcWRCtrlRules(Form parent, Model model, BoundaryGroup group, BcWRCell cell, int idxCell, int idxControlRule, WRControlType controlType)
        {
            InitializeComponent();            
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;            
            BindData(model, group, cell, idxCell, idxControlRule, controlType);
        }

        public void BindData(Model model, BoundaryGroup group, BcWRCell cell, 
            int idxCell, int idxControlRule, WRControlType controlType)
        {
            m_model = model;
            m_group = group;
            m_cell = cell;
            m_idxCell = idxCell;            
            // Because this is a clone, closing the dialog without OK leaves the model's rules
            // unchanged.
            controlRules = m_model.QCTRULES.DeepClone();
            // On the first binding m_ready is still false, so setting the combo selection inside
            // BindQCRule does not run the save-and-switch handler.
            BindQCRule(idxControlRule);
        }

        private void BindTrigger()
        {
            if (cbxDataRules.SelectedIndex != -1)
            {
                // ToList makes a new list holding the same OperationData objects, so resizing it
                // does not change the rule's list.
                trigger = controlRules[cbxDataRules.SelectedIndex].Trigger.ToList();
                BindingList<OperationData> newdata = new BindingList<OperationData>(trigger);
                dgvData.AutoGenerateColumns = false;
                dgvData.DataSource = newdata;
                txtTriggerCount.Text = trigger.Count.ToString();
            }
            else
            {
                dgvData.DataSource = null;
                txtTriggerCount.Text = "0";
            }
        }

        /// <summary>
        /// Rebuilds the combo from controlRules and selects idx; a negative idx becomes 0 and an
        /// idx past the end leaves nothing selected. For example, with 3 rules, idx 5 selects none
        /// and clears the name box.
        /// </summary>
        private void BindQCRule(int idx = 0)
        {
            cbxDataRules.Items.Clear();
            foreach (ControlRules item in controlRules)
            {
                ComboboxItem newCombo = new ComboboxItem();
                newCombo.Text = item.Name;
                newCombo.Value = item.Name;
                cbxDataRules.Items.Add(newCombo);
            }

            if (idx < 0)
            {
                idx = 0;
            }

            if (cbxDataRules.Items.Count > 0 && Utilities.IsBetween(idx, 0, controlRules.Count - 1))
            {
                cbxDataRules.SelectedIndex = idx;
            }

            nudRuleIndex.Minimum = 1;
            nudRuleIndex.Maximum = controlRules.Count;

            txtRulesCount.Text = controlRules.Count.ToString();

            if (cbxDataRules.SelectedIndex != -1)
            {
                txtRuleName.Text = controlRules[cbxDataRules.SelectedIndex].Name;
                // Guard so the spinner's ValueChanged handler ignores this programmatic update.
                m_ready = false;
                nudRuleIndex.Value = cbxDataRules.SelectedIndex + 1;
                m_ready = true;
                BindTrigger();
                prevQCRuleIndex = cbxDataRules.SelectedIndex;
            }
            else
            {
                txtRuleName.Text = "";
            }
        }

        /// <summary>
        /// Builds the form with no model bound; controlRules stays empty until BindData is called.
        /// </summary>
        public frmBcWRCtrlRules()
        {
            InitializeComponent();            
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void cbxDataRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_ready == false)
            {
                return;
            }
            // Saves the grid into the rule it was showing before the switch; skipped when
            // prevQCRuleIndex is -1 or out of range, as after a delete.
            if (Utilities.IsBetween(prevQCRuleIndex, 0, controlRules.Count - 1))
            {
                 updateTrigger(prevQCRuleIndex);
            }      
            txtRuleName.Text = controlRules[cbxDataRules.SelectedIndex].Name;
            BindTrigger();
            prevQCRuleIndex = cbxDataRules.SelectedIndex;

            nudRuleIndex.Minimum = 1;
            nudRuleIndex.Maximum = controlRules.Count;

            txtRulesCount.Text = controlRules.Count.ToString();

            m_ready = false;
            nudRuleIndex.Value = cbxDataRules.SelectedIndex + 1;
            m_ready = true;
        }

        private void nudRuleIndex_ValueChanged(object sender, EventArgs e)
        {
            if (m_ready == false)
            {
                return;
            }
            // Only a focused spinner, meaning user input, drives the combo. The value is 1-based,
            // so 3 selects index 2, and setting SelectedIndex runs the combo handler, which saves
            // the old rule's triggers and rebinds.
            if (nudRuleIndex.Focused)
            {
                cbxDataRules.SelectedIndex = (int)nudRuleIndex.Value - 1;
                txtRuleName.Text = controlRules[(int)nudRuleIndex.Value - 1].Name;
                BindTrigger();
            }
        }

        private void btnAddRule_Click(object sender, EventArgs e)
        {
            // Saves the current grid into its rule before the list and combo are rebuilt.
            prevQCRuleIndex = cbxDataRules.SelectedIndex;
            updateTrigger(prevQCRuleIndex);
            ControlRules newRule = new ControlRules();
            // The name uses the count before adding, so with 4 rules the new one is Rule_5.
            newRule.Name = string.Format("Rule_{0}", controlRules.Count + 1);
            if (controlRules != null)
            {
                controlRules.Add(newRule);                
                BindQCRule(controlRules.Count-1);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (controlRules.Count == 0)
            {
                return;
            }
            // The combo still holds the old items here, so SelectedIndex names the removed rule
            // both in RemoveAt and in the loop below.
            controlRules.RemoveAt(cbxDataRules.SelectedIndex);

            if (m_group != null)
            {
                // Cells refer to rules by 1-based number: cells on the deleted rule drop to 0 and
                // later ones shift down. For example, deleting index 1 (rule 2) turns Idx 2 into 0
                // and Idx 3 into 2, while Idx 1 stays.
                for (int i = 0; i < m_group.Cells.Count; i++)
                {
                    BcWRCell cell = (BcWRCell)m_group.Cells[i];
                    if (cell.Control.Idx == cbxDataRules.SelectedIndex + 1)
                    {
                        cell.Control.Idx = 0;
                    }
                    else if (cell.Control.Idx > cbxDataRules.SelectedIndex + 1)
                    {
                        cell.Control.Idx--;
                    }
                }
            }
            
            // Cleared so the combo handler fired inside BindQCRule does not write the deleted
            // rule's grid into the rule that now sits at that index.
            prevQCRuleIndex = -1;
            // Selects the last remaining rule.
            BindQCRule(controlRules.Count - 1);
            prevQCRuleIndex = cbxDataRules.SelectedIndex;            
        }

        private void txtTriggerCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int intResult = 0;
                // Accepts zero or more; negative or non-numeric text only sets the error.
                if (int.TryParse(txtTriggerCount.Text, out intResult) && intResult >= 0)
                {
                    errorProviderBCWR.SetError(txtTriggerCount, "");
                    trigger = ResizeList(trigger, intResult);
                    dgvData.DataSource = null;
                    // Clearing the source first makes the grid rebuild its rows from the resized
                    // list.
                    dgvData.DataSource = trigger;
                    dgvData.Focus();
                }
                else
                {
                    errorProviderBCWR.SetError(txtTriggerCount, "Number of Triggers is invalid");
                }
            }
        }

        /// <summary>
        /// Trims or pads the list in place and returns the same list, padding with new
        /// OperationData items. For example, 3 items resized to 5 gains two, and resized to 1 loses
        /// the last two.
        /// </summary>
        private List<OperationData> ResizeList(List<OperationData> list, int count)
        {
            if (count < list.Count)
            {
                list.RemoveRange(count, list.Count - count);
            }
            else
            {
                int prevCount = list.Count;
                for (int i = 0; i < (count - prevCount); i++)
                {
                    OperationData item = new OperationData();
                    list.Add(item);
                }
            }
            return list;
        }
        
        /// <summary>
        /// Copies the grid rows into the rule at qcRuleIndex: first matches the rule's trigger
        /// count to the row count, then parses each cell, passing the stored value as the fallback
        /// and keeping it when the cell is null.
        /// </summary>
        private void updateTrigger(int qcRuleIndex)
        {
            if (qcRuleIndex == -1)
            {
                return;
            }
            if (dgvData.RowCount != controlRules[qcRuleIndex].Trigger.Count)
            {
                controlRules[qcRuleIndex].Trigger = ResizeList(controlRules[qcRuleIndex].Trigger, dgvData.RowCount);
            }
            // Columns map in order: 0 Threshold, 1 State, 2 Flow, 3 NWRGRP, 4 CurveID.
            for (int i = 0; i < dgvData.RowCount; i++)
            {
                controlRules[qcRuleIndex].Trigger[i].Threshold = dgvData.Rows[i].Cells[0].Value != null ? Utilities.ParseFltSafe(dgvData.Rows[i].Cells[0].Value.ToString(),controlRules[qcRuleIndex].Trigger[i].Threshold) : controlRules[qcRuleIndex].Trigger[i].Threshold;
                controlRules[qcRuleIndex].Trigger[i].State = dgvData.Rows[i].Cells[1].Value != null ? Utilities.ParseInt(dgvData.Rows[i].Cells[1].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].State) : controlRules[qcRuleIndex].Trigger[i].State;
                controlRules[qcRuleIndex].Trigger[i].Flow = dgvData.Rows[i].Cells[2].Value != null ? Utilities.ParseFltSafe(dgvData.Rows[i].Cells[2].Value.ToString(),controlRules[qcRuleIndex].Trigger[i].Flow) : controlRules[qcRuleIndex].Trigger[i].Flow;
                controlRules[qcRuleIndex].Trigger[i].NWRGRP = dgvData.Rows[i].Cells[3].Value != null ? Utilities.ParseInt(dgvData.Rows[i].Cells[3].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].NWRGRP) : controlRules[qcRuleIndex].Trigger[i].NWRGRP;
                controlRules[qcRuleIndex].Trigger[i].CurveID = dgvData.Rows[i].Cells[4].Value != null ? Utilities.ParseInt(dgvData.Rows[i].Cells[4].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].CurveID) : controlRules[qcRuleIndex].Trigger[i].CurveID;
            }
        }

        /// <summary>
        /// Before saving, checks every column whose name contains Rate: a row with State 1 needs a
        /// value above zero, or else that cell is selected and the dialog stays open. Blank cells
        /// count as 0, so an empty rate on a row with State 1 fails.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            float flow = 0f;
            for (int i = 0; i < dgvData.Rows.Count; i++)
            {
                for (int j = 0; j < dgvData.Columns.Count; j++)
                {
                    _ = int.TryParse(dgvData.Rows[i].Cells[1].Value?.ToString() ?? "0", out int state);
                    if (dgvData.Columns[j].Name.Contains("Rate"))
                    {
                        float.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out flow);
                        if (flow <= 0 && state == 1)
                        {
                            DialogService.Show("The rate of change of flow must be greater than zero, otherwise no change in flows will occur.", "Pumping Rules");
                            dgvData.ClearSelection();
                            dgvData.Rows[i].Cells[j].Selected = true;
                            return;
                        }
                    }
                }
            }


            // Saves the shown rule's grid, then hands the whole edited copy to the model.
            updateTrigger(cbxDataRules.SelectedIndex);
            m_model.QCTRULES = controlRules;
            idxControlRule = cbxDataRules.SelectedIndex;
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {            
            int state = 0;

            // Keeps the State column at 0 or 1: an integer such as 2 is replaced by "0", while 0
            // and 1 are kept; header-row events (-1) are ignored.
            if (e.ColumnIndex == 1 && e.RowIndex != -1 && dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
            {
                int.TryParse(dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "0", out state);
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = state != 0 && state != 1 ? "0" : dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;                
            }
        }

        private void dgvData_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The header row has no cells to tag.
            if (e.RowIndex == -1)
            {
                return;
            }
            switch (e.ColumnIndex)
            {
                case 0:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Trigger Level (m)";
                    break;
                case 1:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "State: 1 = Opening (On), 0 = Closing (Off)";
                    break;
                case 2:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Flow rate (m3/s), for pumps";
                    break;
                case 3:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Ramp Rate (m3/s/minute) of opening/closing, for pumps. Rate of change must be greater than zero";
                    break;
                default:
                    break;
            }            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Hands key handling to the shared DataGrid helper, passing this grid.
            DataGrid.dgvData_KeyDown(sender, e, dgvData, null);
        }

        /// <summary>
        /// On Enter, renames the selected rule from the text box, or adds a new Rule_N when none is
        /// selected, then rebuilds the combo so the new name shows.
        /// </summary>
        private void txtRuleName_KeyDown(object sender, KeyEventArgs e)
        {
            int idx = cbxDataRules.SelectedIndex;
            if (e.KeyCode == Keys.Enter)
            {                
                if (cbxDataRules.SelectedIndex != -1)
                {
                    controlRules[cbxDataRules.SelectedIndex].Name = txtRuleName.Text;
                }
                else
                {
                    btnAddRule_Click(sender, e);
                }

                // idx was read before any add, so with no selection it is -1 and BindQCRule turns
                // it into 0.
                BindQCRule(idx);
                // Stops the Enter key from reaching the text box.
                e.SuppressKeyPress = true;
            }
        }
    }
}
