/*
 * Edits a working copy of the model's flow control rules, each a named list of trigger rows, in a
 * modal dialog and writes the copy back to the model only when OK passes validation. BindData
 * deep-clones the rules, and BindQCRule fills the combo box, counter and name box and then calls
 * BindTrigger to show the selected rule's triggers in the grid. Grid edits reach a rule only
 * through updateTrigger, which must run for the rule being left before another rule's triggers are
 * bound. prevQCRuleIndex records which rule the grid currently shows, and m_ready silences the
 * selection handlers while the code itself changes the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC;
using WRControlType = EVRALIX.EFDC.BoundaryConditions.WRControlType;
namespace EVRALIX.EE
{
    public partial class frmBcWRCtrlRules : EVRALIX.Common.frmBase
    {

        protected EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup grp;

        protected System.Windows.Forms.Form m_parent;
        protected EVRALIX.EFDC.Model m_model;
        protected EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup m_group;
        protected EVRALIX.EFDC.BoundaryConditions.BcWRPair m_cell;
        protected int m_idxCell;
        protected int m_idxControlRule;

        /// <summary>
        /// Index of the rule whose triggers are in the grid, so they can be saved before the grid
        /// is rebound; -1 means there is nothing to save.
        /// </summary>
        protected int prevQCRuleIndex;
        /// <summary>
        /// Starts false, so the combo box and spinner handlers ignore the selection changes made
        /// during the first bind; BindQCRule sets it to true only once a rule has been selected.
        /// </summary>
        protected bool m_ready = false;
        protected bool isValidData = true;
        private List<OperationData> trigger = new List<OperationData>();

        // always deep-copy the rules from m_model.QCTRULES
        private List<ControlRules> controlRules = new List<ControlRules>();
        public frmBcWRCtrlRules( System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup group, EVRALIX.EFDC.BoundaryConditions.BcWRPair cell, int idxCell, int idxControlRule, WRControlType controlType ) 
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            this.m_parent = parent;
            this.BindData(model, group, cell, idxCell, idxControlRule, controlType);
        }

        /// <summary>
        /// Replaces all dialog state, so any unsaved edits to the previous copy are dropped.
        /// </summary>
        public  void BindData( EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.WithdrawalReturnBcGroup group, EVRALIX.EFDC.BoundaryConditions.BcWRPair cell, int idxCell, int idxControlRule, WRControlType controlType ) 
        {
            this.m_model = model;
            this.m_group = group;
            this.m_cell = cell;
            this.m_idxCell = idxCell;
            // Edits go to this clone, so cancelling leaves the model's rules untouched.
            this.controlRules = DeepCopyByExpressionTrees.DeepClone(m_model.QCTRULES, null);
            this.BindQCRule(idxControlRule);
            this.prevQCRuleIndex = cbxDataRules.SelectedIndex;

        }
        private void BindTrigger()
        {
            if(cbxDataRules.SelectedIndex != -1)
            {
                // ToList gives the grid its own list, so resizing or editing rows does not change
                // the rule until updateTrigger copies the values back.
                this.trigger = controlRules[cbxDataRules.SelectedIndex].Trigger.ToList();
                BindingList<OperationData> d = new BindingList<OperationData>(this.trigger);
                this.dgvData.AutoGenerateColumns = false;

                this.dgvData.DataSource = d;
                this.txtTriggerCount.Text= trigger.Count.ToString();
            }
            else
            {
                this.dgvData.DataSource = null;
                this.txtTriggerCount.Text = "0";
            }
        }
        /// <summary>
        /// Rebuilds the combo box from controlRules and selects idx. A negative idx is treated as
        /// 0, and an idx past the end leaves nothing selected, which also leaves the grid as it
        /// was. With three rules and idx 2, the spinner range is 1 to 3 and it shows 3.
        /// </summary>
        private void BindQCRule(int idx = 0)
        {
            this.cbxDataRules.Items.Clear();
            foreach (ControlRules item in this.controlRules)
            {
                ComboboxItem b = new();
                b.Text = item.Name;
                b.Value = item.Name;
                this.cbxDataRules.Items.Add(b);
            }

            if (idx < 0)
                idx = 0;

            if (cbxDataRules.Items.Count > 0 && idx.IsBetween(0, controlRules.Count - 1))
            {
                cbxDataRules.SelectedIndex = idx;
               

            }
            this.nudRuleIndex.Minimum = 1;
            this.nudRuleIndex.Maximum = controlRules.Count;
            this.txtRulesCount.Text = this.controlRules.Count.ToString();
            if (cbxDataRules.SelectedIndex != -1)
            {
               
                this.txtRuleName.Text = this.controlRules[cbxDataRules.SelectedIndex].Name;
                // Clearing m_ready while setting the spinner stops nudRuleIndex_ValueChanged from
                // reselecting the rule.
                this.m_ready = false;
                this.nudRuleIndex.Value = cbxDataRules.SelectedIndex + 1;
                this.m_ready = true;
                BindTrigger();
            }
            else
            {
                this.txtRuleName.Text = "";
            }
        }
        /// <summary>
        /// Leaves the model unset and the rule list empty; BindData supplies them.
        /// </summary>
        public frmBcWRCtrlRules( )
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

        }

        private void cbxDataRules_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (!(this.m_ready))
                return;

            int idx = this.cbxDataRules.SelectedIndex;

            if (idx < 0 || idx >= this.controlRules.Count)
                return;

            // Saves the grid into the rule being left before its rows are replaced; the range
            // check skips the -1 that btnDelete_Click sets once the shown rule has been removed.
            if (this.prevQCRuleIndex.IsBetween(0, this.controlRules.Count - 1))
                this.updateTrigger(this.prevQCRuleIndex);

            this.txtRuleName.Text = this.controlRules[idx].Name;
            this.BindTrigger();
            this.prevQCRuleIndex = idx;
            this.nudRuleIndex.Minimum = 1;
            this.nudRuleIndex.Maximum = this.controlRules.Count;
            this.m_ready = false;
            this.nudRuleIndex.Value = idx + 1;
            this.m_ready = true;
        }

        private void nudRuleIndex_ValueChanged(object sender, EventArgs e)
        {
            if (!(m_ready))
                return;

            // Acts only when the user is working the spinner; when code sets the value, the
            // spinner is not focused or m_ready is false.
            if (nudRuleIndex.Focused)
            {
                // Setting the combo box index also raises cbxDataRules_SelectedIndexChanged, which
                // saves the previous rule's grid. The spinner is 1-based and the combo box
                // 0-based.
                cbxDataRules.SelectedIndex = (int)nudRuleIndex.Value - 1;
                this.txtRuleName.Text = controlRules[(int)nudRuleIndex.Value - 1].Name;
                BindTrigger();
            }
        }

        private void btnAddRule_Click(object sender, EventArgs e)
        {
            // Saves the current grid before BindQCRule moves the selection to the new rule.
            prevQCRuleIndex = this.cbxDataRules.SelectedIndex;
            updateTrigger(prevQCRuleIndex);
            ControlRules rule = new ControlRules();
            // Numbers the new rule from the count after adding, so with three rules the new one is
            // named Rule_4 and ends up selected at index 3.
            rule.Name = string.Format("Rule_{0}", (this.controlRules.Count + 1));
            if (this.controlRules != null)
            {
                this.controlRules.Add(rule);
                this.BindQCRule(this.controlRules.Count - 1);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {

            if (this.controlRules.Count == 0 || this.cbxDataRules.SelectedIndex < 0)
                return;
            int idx = this.cbxDataRules.SelectedIndex;
            this.controlRules.RemoveAt(idx);
            // TimeControl.Index is compared with idx + 1, so it refers to rules by 1-based number.
            // Deleting index 1 (rule 2) sets a reference to 2 to 0 and lowers a reference to 3 to
            // 2.
            if (this.m_group!=null)
            {
                for (int j = 0; j < m_group.Cells.Count; j++)
                {
                    BcWRPair cell = m_group.Cells[j];
                    if (cell.Group.Options.TimeControl.Index == idx + 1)
                    {
                        cell.Group.Options.TimeControl.Index = 0;
                       
                    }
                    else if (cell.Group.Options.TimeControl.Index > idx + 1)
                    {
                        cell.Group.Options.TimeControl.Index--;
                        // The index is the group's, shared by its cells, so it is lowered once.
                        break;
                    }
                }
            }
            // The grid still shows the removed rule, so -1 keeps the selection handler from
            // writing those rows into whichever rule now has that index.
            prevQCRuleIndex = -1;
            // Selects the last remaining rule. If none remain, nothing is selected.
            this.BindQCRule(this.controlRules.Count - 1);
            prevQCRuleIndex = cbxDataRules.SelectedIndex;
        }

        private void txtTriggerCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int n = 0; 
                // Only Enter with a whole number of zero or more is accepted. Anything else leaves
                // the rows as they are and flags the box.
                if (Int32.TryParse(this.txtTriggerCount.Text, out n) && n >= 0)
                {
                    this.errorProviderBCWR.SetError(this.txtTriggerCount, "");
                    this.trigger = ResizeList(trigger, n);
                    this.dgvData.DataSource = null;
                    // Binds the resized list directly, so the grid's row count now equals n.
                    // updateTrigger later resizes the rule's own list to match.
                    this.dgvData.DataSource = this.trigger;
                    this.dgvData.Focus();
                }
                else
                {
                    this.errorProviderBCWR.SetError(this.txtTriggerCount, "Number of Triggers is invalid");
                }
            } 
        }

        /// <summary>
        /// Changes the list in place and returns it. Shrinking 5 rows to 3 removes the last 2,
        /// growing 3 to 5 appends 2 default OperationData rows, and count == Count leaves it
        /// unchanged.
        /// </summary>
        private List<OperationData> ResizeList(List<OperationData> list, int count)
        {
            if (count < list.Count)
            {
                list.RemoveRange(count, list.Count-count);
            }
            else
            {
                int sourceCount = list.Count;

                for (int j = 0; j < count - sourceCount; j++)
                {
                    OperationData data = new OperationData();
                    list.Add(data);
                }
            }

            return list;
        }


        /// <summary>
        /// Copies the grid into rule qcRuleIndex by column position: cells 0 to 4 go to Threshold,
        /// State, Flow, NWRGRP and CurveID. A null cell keeps the field's current value, which is
        /// also passed to each parse call.
        /// </summary>
        private void updateTrigger(int qcRuleIndex)
        {
            if (qcRuleIndex == -1)
            return;

            // Makes the rule's trigger count match the grid before the loop indexes both by row.
            if(dgvData.RowCount != controlRules[qcRuleIndex].Trigger.Count)
                {
                controlRules[qcRuleIndex].Trigger = ResizeList(controlRules[qcRuleIndex].Trigger, dgvData.RowCount);
            }
            for (int j = 0; j < dgvData.RowCount; j++)
            {
                controlRules[qcRuleIndex].Trigger[j].Threshold = dgvData.Rows[j].Cells[0].Value != null ? (Common.Parse.ParseFltSafe(dgvData.Rows[j].Cells[0].Value.ToString(), controlRules[qcRuleIndex].Trigger[j].Threshold, "")) : controlRules[qcRuleIndex].Trigger[j].Threshold;
                controlRules[qcRuleIndex].Trigger[j].State = dgvData.Rows[j].Cells[1].Value != null ? (Common.Parse.ParseInt(dgvData.Rows[j].Cells[1].Value.ToString(), controlRules[qcRuleIndex].Trigger[j].State, "")) : controlRules[qcRuleIndex].Trigger[j].State;
                controlRules[qcRuleIndex].Trigger[j].Flow = dgvData.Rows[j].Cells[2].Value != null ? (Common.Parse.ParseFltSafe(dgvData.Rows[j].Cells[2].Value.ToString(), controlRules[qcRuleIndex].Trigger[j].Flow, "")) : controlRules[qcRuleIndex].Trigger[j].Flow;
                controlRules[qcRuleIndex].Trigger[j].NWRGRP = dgvData.Rows[j].Cells[3].Value != null ? (Common.Parse.ParseInt(dgvData.Rows[j].Cells[3].Value.ToString(), controlRules[qcRuleIndex].Trigger[j].NWRGRP, "")) : controlRules[qcRuleIndex].Trigger[j].NWRGRP;
                controlRules[qcRuleIndex].Trigger[j].CurveID = dgvData.Rows[j].Cells[4].Value != null ? (Common.Parse.ParseInt(dgvData.Rows[j].Cells[4].Value.ToString(), controlRules[qcRuleIndex].Trigger[j].CurveID, "")) : controlRules[qcRuleIndex].Trigger[j].CurveID;
             }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            float rateOfChange = 0.0f;
            // Checks every row before anything is saved. Empty cells count as "0", and a rate that
            // fails float.TryParse becomes 0. A row with State 1 and Rate 0 shows the message,
            // selects the offending cell and returns with the dialog still open.
            for (int j = 0; j < dgvData.Rows.Count; j++)
            {
                for (int k = 0; k < dgvData.Columns.Count; k++)
                {
                    int state = 0;
                    if (Int32.TryParse(dgvData.Rows[j].Cells[1].Value?.ToString() ?? "0", out state))
                    {
                        if (dgvData.Columns[k].Name.Contains("Rate"))

                        {
                            float.TryParse(dgvData.Rows[j].Cells[k].Value?.ToString() ?? "0", out rateOfChange);

                            if (rateOfChange <= 0 && state == 1)
                            {
                                DialogService.Show("The rate of change of flow must be greater than zero, otherwise no change in flows will occur.", "Pumping Rules");
                               
                                dgvData.ClearSelection();
                                dgvData.Rows[j].Cells[k].Selected= true;
                                return;
                            }
                        }
                    }

                }
            }
            // The selected rule's grid edits are copied first; the other rules were already saved
            // when their selection was left.
            updateTrigger(cbxDataRules.SelectedIndex);
            // Hands the whole edited clone to the model, including rule additions, deletions and
            // renames.
            m_model.QCTRULES = controlRules;
            this.idxControlRule = cbxDataRules.SelectedIndex;
            this.DialogResult = DialogResult.OK;
        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int state = 0;

            // Restricts the State column to 0 or 1. A parsed value such as 2 is replaced with "0",
            // which raises this handler again and is then kept.
            if (e.ColumnIndex == 1 && e.RowIndex != -1)
            {
                if (dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    Int32.TryParse(dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "0", out state);
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = (state != 0 && state != 1) ? "0" : dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }

            }
        }

        private void dgvData_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row. Column 4 gets no tool tip.
            if (e.RowIndex == -1)
                return;
            switch (e.ColumnIndex)
            {
                case 0:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ("Trigger Level (m)");
                    break;
                case 1:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ("State: 1 = Opening (On), 0 = Closing (Off)");
                    break;
                case 2:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ("Flow rate (m3/s), for pumps");
                    break;
                case 3:
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = ("Ramp Rate (m3/s/minute) of opening/closing, for pumps. Rate of change must be greater than zero");
                    break;
            }
        }

        /// <summary>
        /// The button's DialogResult is Cancel, which closes the dialog. Because controlRules is
        /// never written back, the model keeps its rules.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
          
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvData, (System.Data.DataTable)null);
        }

        /// <summary>
        /// On Enter, renames the selected rule or, when none is selected, adds one. The index is
        /// captured before that, so a -1 from the add case is clamped to 0 by BindQCRule, which
        /// then selects the first rule.
        /// </summary>
        private void txtRuleName_KeyDown(object sender, KeyEventArgs e)
        {
            int iSelectedIndex = cbxDataRules.SelectedIndex;
            if (e.KeyCode == Keys.Enter)
            {
                if (cbxDataRules.SelectedIndex != -1)
                    controlRules[cbxDataRules.SelectedIndex].Name = txtRuleName.Text;
                else
                    btnAddRule_Click(sender, e);

               this.BindQCRule(iSelectedIndex);

                // Stops the Enter key from being processed further by the text box.
                e.SuppressKeyPress = true;
            }
        }
    }
}
