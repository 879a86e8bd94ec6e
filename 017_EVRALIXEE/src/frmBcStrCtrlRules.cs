/*
 * Lets the user edit the model's list of structure control rules, working on copies until OK is
 * pressed. Each constructor calls BindData, which copies model.QCTRULES through CopyRules and then
 * calls BindQCRule; that fills the rule combo, index spinner and count box, and BindTrigger shows
 * the selected rule's trigger rows in the grid. The column visibility follows the three
 * checkboxes. Before the grid is rebound to another rule, updateTrigger writes the grid rows and
 * checkbox flags back into the rule being left, so that call must come first. The m_ready flag
 * silences the selection handlers while the code itself changes the combo or spinner. OK checks
 * rates, then hands the working list to the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE {
    public partial class frmBcStrCtrlRules : frmBase {
        protected StructureBcGroup grp;
        protected Form m_parent;

        protected Model m_model;
        protected StructureBcGroup m_group;
        protected BcStructCell m_cell;
        /// <summary>
        /// Stored from the full BindData overload; no other member here reads it.
        /// </summary>
        protected int m_idxCell;
        protected int m_idxControlRule;
        /// <summary>
        /// Gate for cbxQCTRULES_SelectedIndexChanged and nudQCRuleIndex_ValueChanged: while false
        /// they return at once, so programmatic selection changes do not save or rebind rules.
        /// </summary>
        private bool m_ready;

        /// <summary>
        /// Entry point used for a specific structure cell; controlType is accepted but BindData
        /// does not use it.
        /// </summary>
        public frmBcStrCtrlRules(Form parent, Model model, StructureBcGroup group, BcStructCell cell, int idxCell, int idxControlRule, ControlType controlType) {
            InitializeComponent();
            
            Icons.ApplyDialogIcon(this);
            m_parent = parent;
            BindData(model, group, cell, idxCell, idxControlRule, controlType);
        }

        /// <summary>
        /// Opens the editor on the model's rules alone, selecting the rule at position idx.
        /// </summary>
        public frmBcStrCtrlRules(Form parent, Model model, int idx) {
            InitializeComponent();
            
            Icons.ApplyDialogIcon(this);
            m_parent = parent;
            BindData(model, idx);

        }

        public Model Model { get => m_model; set => m_model = value; }
        public StructureBcGroup Group { get => m_group; set => m_group = value; }
        public BcStructCell BcCell { get => m_cell; set => m_cell = value; }
        public int idxControlRule { get => m_idxControlRule; set => m_idxControlRule = value; }
        protected bool isValidData = true;

        // Local working copies; model is updated only on OK
        private List<OperationData> trigger = new List<OperationData>();
        /// <summary>
        /// Index of the rule whose rows the grid currently shows, or -1; the combo handler saves
        /// into this rule before switching.
        /// </summary>
        private int prevQCRuleIndex = -1;
        /// <summary>
        /// Working list that every handler edits; it replaces model.QCTRULES only in btnOK_Click.
        /// </summary>
        private List<ControlRules> controlRules = new List<ControlRules>();

        public void BindData(Model model, int idx) {
            m_model = model;
            controlRules = CopyRules(m_model.QCTRULES);
            BindQCRule(idx);
        }

        public void BindData(Model model, StructureBcGroup group, BcStructCell cell, int idxCell, int idxControlRule, ControlType controlType) {
            m_model = model;
            m_group = group;
            m_cell = cell;
            m_idxCell = idxCell;

            controlRules = CopyRules(m_model.QCTRULES);
            BindQCRule(idxControlRule);
        }

        // Deep copy of control rules to prevent modifying model until OK is pressed
        private static List<ControlRules> CopyRules(List<ControlRules> source) {
            // A null source yields an empty list, so the dialog opens with no rules and its inputs
            // disabled.
            if (source == null) return new List<ControlRules>();

            var copy = new List<ControlRules>(source.Count);
            foreach (var rule in source) {
                // Null rules are dropped, which keeps combo positions equal to list positions;
                // BindTrigger and updateTrigger index controlRules by cbxQCTRules.SelectedIndex.
                if (rule == null) continue;

                var ruleCopy = new ControlRules {
                    Name = rule.Name
                };

                if (rule.isType != null) {
                    // Math.Min keeps the copy inside both arrays, e.g. a 4-element source into a
                    // 3-element target copies 3 flags.
                    Array.Copy(rule.isType, ruleCopy.isType, Math.Min(rule.isType.Length, ruleCopy.isType.Length));
                }

                foreach (var op in rule.Trigger) {
                    if (op == null) continue;
                    ruleCopy.Trigger.Add(new OperationData {
                        Threshold = op.Threshold,
                        State = op.State,
                        Height = op.Height,
                        Width = op.Width,
                        Sill = op.Sill,
                        Units = op.Units,
                        Flow = op.Flow,
                        Rate = op.Rate,
                        CurveID = op.CurveID
                    });
                }

                copy.Add(ruleCopy);
            }
            return copy;
        }

        /// <summary>
        /// The trigger field is a new list (ToList) holding the same OperationData objects as the
        /// rule, so grid edits through the BindingList change the rule's entries in place. Columns
        /// 2, 3 and 4 are height, width and sill, shown or hidden by the matching checkbox; setting
        /// the checkboxes also fires their CheckedChanged handlers.
        /// </summary>
        private void BindTrigger() {
            if (cbxQCTRules.SelectedIndex != -1) {

                chkHeight.Checked = controlRules[cbxQCTRules.SelectedIndex].isType[0] == 1;
                chkWidth.Checked = controlRules[cbxQCTRules.SelectedIndex].isType[1] == 1;
                chkSill.Checked = controlRules[cbxQCTRules.SelectedIndex].isType[2] == 1;
                trigger = controlRules[cbxQCTRules.SelectedIndex].Trigger.ToList();
                var qctrule = new BindingList<OperationData>(trigger);
                dgvData.AutoGenerateColumns = false;
                this.dgvData.DataSource = qctrule;
                txtTriggerCount.Text = trigger.Count.ToString();
                if (chkHeight.Checked) {
                    dgvData.Columns[2].Width = 100;
                }
                if (chkWidth.Checked) {
                    dgvData.Columns[3].Width = 100;
                }
                if (chkSill.Checked) {
                    dgvData.Columns[4].Width = 100;
                }
                dgvData.Columns[2].Visible = chkHeight.Checked;
                dgvData.Columns[3].Visible = chkWidth.Checked;
                dgvData.Columns[4].Visible = chkSill.Checked;
                return;
            }

            // With no selection the grid is cleared and the trigger count reads 0.
            dgvData.DataSource = null;
            txtTriggerCount.Text = "0";
        }

        /// <summary>
        /// Rebuilds the combo from controlRules and selects idx. Items.Clear drops any selection,
        /// so if idx fails the MathHelpers.IsBetween test against 0..Count-1, nothing is selected
        /// and the else branch runs. Example: 3 rules and idx 2 select the third rule, show 3 in
        /// the spinner and bind its rows.
        /// </summary>
        private void BindQCRule(int idx = 0) {
            if (controlRules == null) return;
            // Kept false during the rebuild so the combo handler does not save the grid into a
            // rule while the items are replaced.
            m_ready = false;

            cbxQCTRules.Items.Clear();
            foreach (var item in controlRules) {
                if (item != null) {
                    var itemqc = new ComboboxItem();
                    itemqc.Text = item.Name ?? string.Empty;
                    itemqc.Value = item.Name ?? string.Empty;
                    cbxQCTRules.Items.Add(itemqc);
                }
            }

            if (idx < 0) idx = 0;
            if (cbxQCTRules.Items.Count > 0 && MathHelpers.IsBetween(idx, 0, controlRules.Count - 1)) {
                cbxQCTRules.SelectedIndex = idx;
            }

            nudQCRuleIndex.Minimum = 1;
            nudQCRuleIndex.Maximum = controlRules.Count;
            txtQCRuleCount.Text = controlRules.Count.ToString();

            if (cbxQCTRules.SelectedIndex != -1) {
                txtQCRuleName.Text = controlRules[cbxQCTRules.SelectedIndex].Name;
                // Setting the spinner raises ValueChanged; m_ready is false around it so that
                // handler ignores the change.
                m_ready = false;
                nudQCRuleIndex.Value = cbxQCTRules.SelectedIndex + 1;
                m_ready = true;
                BindTrigger();
                prevQCRuleIndex = cbxQCTRules.SelectedIndex;
            }
            else {
                txtQCRuleName.Text = "";
                prevQCRuleIndex = -1;
            }
            SetActiveControls();
        }

        /// <summary>
        /// This is specificaly for the designer.
        /// </summary>
        public frmBcStrCtrlRules() {
            InitializeComponent();
            
            Icons.ApplyDialogIcon(this);
        }
        /// <summary>
        /// The order matters: updateTrigger must run on the previous index while the grid still
        /// shows that rule's rows, before BindTrigger replaces them.
        /// </summary>
        private void cbxQCTRULES_SelectedIndexChanged(object sender, EventArgs e) {
            if (!m_ready) return;

            int newIndex = cbxQCTRules.SelectedIndex;
            if (newIndex < 0 || newIndex >= controlRules.Count) return;

            // Save current rule before switching
            if (MathHelpers.IsBetween(prevQCRuleIndex, 0, controlRules.Count - 1)) {
                updateTrigger(prevQCRuleIndex);
            }

            txtQCRuleName.Text = controlRules[newIndex].Name;
            BindTrigger();
            
            prevQCRuleIndex = newIndex;
            nudQCRuleIndex.Minimum = 1;
            nudQCRuleIndex.Maximum = controlRules.Count;
            txtQCRuleCount.Text = controlRules.Count.ToString();
            m_ready = false;
            nudQCRuleIndex.Value = cbxQCTRules.SelectedIndex + 1;
            m_ready = true;
        }

        /// <summary>
        /// Only changes the column's visibility; the flag reaches the rule's isType in
        /// updateTrigger.
        /// </summary>
        private void chkHeight_CheckedChanged(object sender, EventArgs e) {
            dgvData.Columns[2].Visible = chkHeight.Checked;
        }

        private void chkWidth_CheckedChanged(object sender, EventArgs e) {
            dgvData.Columns[3].Visible = chkWidth.Checked;
        }

        private void chkSill_CheckedChanged(object sender, EventArgs e) {
            dgvData.Columns[4].Visible = chkSill.Checked;
        }

        /// <summary>
        /// Acts only when the spinner has focus, i.e. the user changed it. Example: value 3 gives
        /// index 2; setting the combo's SelectedIndex also runs the combo handler, which saves the
        /// previous rule first.
        /// </summary>
        private void nudQCRuleIndex_ValueChanged(object sender, EventArgs e) {
            if (!m_ready) return;
            if (nudQCRuleIndex.Focused) {
                int i = (int)nudQCRuleIndex.Value - 1;
                if (i < 0 || i >= controlRules.Count) return;
                cbxQCTRules.SelectedIndex = i;
                txtQCRuleName.Text = controlRules[i].Name;
                BindTrigger();
            }
        }

        /// <summary>
        /// After removal the last remaining rule becomes selected, e.g. deleting any of 4 rules
        /// leaves 3 and selects index 2; with none left BindQCRule selects nothing.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e) {
            if (controlRules.Count == 0 || cbxQCTRules.SelectedIndex < 0) return;
            controlRules.RemoveAt(cbxQCTRules.SelectedIndex);
            BindQCRule(controlRules.Count - 1);
            SetActiveControls();
        }

        /// <summary>
        /// On Enter, a non-negative whole number resizes the working trigger list and rebinds the
        /// grid to it directly; negative or non-numeric text shows an error beside the box instead.
        /// Key suppression stops Enter from reaching other handling.
        /// </summary>
        private void txtTriggerCount_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                if (cbxQCTRules.SelectedIndex != -1) {
                    int myInt = 0;
                    if (int.TryParse(txtTriggerCount.Text, out myInt) && myInt >= 0) {
                        errorProviderBCHR.SetError(txtTriggerCount, "");
                        trigger = ResizeList(trigger, myInt);
                        dgvData.DataSource = null;
                        dgvData.DataSource = trigger;
                        dgvData.Focus();
                    }
                    else {
                        errorProviderBCHR.SetError(txtTriggerCount, "Number of Triggers is invalid");
                    }
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Changes the given list in place and returns that same list. Example: 5 entries to 2
        /// removes indexes 2 to 4; 2 to 5 appends three new OperationData objects.
        /// </summary>
        private List<OperationData> ResizeList(List<OperationData> list, int count) {
            if (count < list.Count) list.RemoveRange(count, list.Count - count);
            else {
                var currentCount = list.Count;
                for (int i = 0; i < count - currentCount; i++) {
                    var op = new OperationData();
                    list.Add(op);
                }
            }
            return list;
        }

        /// <summary>
        /// Copies the grid into the rule at qcRuleIndex. The rule's Trigger list is first resized
        /// to the grid's row count, then each row's cells 0 to 6 are read in the designer's column
        /// order: Threshold, State, Height, Width, Sill, Rate, CurveID. A null cell keeps the
        /// stored value, and Units and Flow are not touched.
        /// </summary>
        private void updateTrigger(int qcRuleIndex) {
            if (qcRuleIndex == -1)
                return;

            // Match the row count with the Trigger list size
            if (dgvData.RowCount != controlRules[qcRuleIndex].Trigger.Count) {
                controlRules[qcRuleIndex].Trigger =
                    ResizeList(controlRules[qcRuleIndex].Trigger, dgvData.RowCount);
            }

            // Update each trigger entry from the DataGridView
            for (int i = 0; i < dgvData.RowCount; i++) {
                controlRules[qcRuleIndex].Trigger[i].Threshold =
                    dgvData.Rows[i].Cells[0].Value != null ? Parse.ParseFltSafe(dgvData.Rows[i].Cells[0].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].Threshold ): controlRules[qcRuleIndex].Trigger[i].Threshold;

                controlRules[qcRuleIndex].Trigger[i].State =
                    dgvData.Rows[i].Cells[1].Value != null ? Parse.ParseInt(dgvData.Rows[i].Cells[1].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].State): controlRules[qcRuleIndex].Trigger[i].State;

                controlRules[qcRuleIndex].Trigger[i].Height =
                    dgvData.Rows[i].Cells[2].Value != null ? Parse.ParseFltSafe(dgvData.Rows[i].Cells[2].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].Height): controlRules[qcRuleIndex].Trigger[i].Height;

                controlRules[qcRuleIndex].Trigger[i].Width =
                    dgvData.Rows[i].Cells[3].Value != null ? Parse.ParseFltSafe(dgvData.Rows[i].Cells[3].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].Width): controlRules[qcRuleIndex].Trigger[i].Width;

                controlRules[qcRuleIndex].Trigger[i].Sill =
                    dgvData.Rows[i].Cells[4].Value != null ? Parse.ParseFltSafe(dgvData.Rows[i].Cells[4].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].Sill): controlRules[qcRuleIndex].Trigger[i].Sill;

                controlRules[qcRuleIndex].Trigger[i].Rate =
                    dgvData.Rows[i].Cells[5].Value != null ? Parse.ParseFltSafe(dgvData.Rows[i].Cells[5].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].Rate): controlRules[qcRuleIndex].Trigger[i].Rate;

                controlRules[qcRuleIndex].Trigger[i].CurveID =
                    dgvData.Rows[i].Cells[6].Value != null ? Parse.ParseInt(dgvData.Rows[i].Cells[6].Value.ToString(), controlRules[qcRuleIndex].Trigger[i].CurveID): controlRules[qcRuleIndex].Trigger[i].CurveID;
            }

            // Update the rule metadata
            // The checkboxes only toggle column visibility. Their state is stored in the rule
            // here.
            controlRules[qcRuleIndex].isType[0] = chkHeight.Checked ? 1 : 0;
            controlRules[qcRuleIndex].isType[1] = chkWidth.Checked ? 1 : 0;
            controlRules[qcRuleIndex].isType[2] = chkSill.Checked ? 1 : 0;
        }

        /// <summary>
        /// Checks each row before saving: for the column whose Name contains "Rate", a row with
        /// State 1 needs a rate above zero. Example: State 1 and Rate 0 shows a message, selects
        /// that cell and returns, so the dialog stays open and the model is unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            float height = 0f;
            for (int row = 0; row < dgvData.Columns.Count; row++) {
                for (int row1 = 0; row1 < dgvData.Rows.Count; row1++) {
                    int state = 0;
                    _ = int.TryParse(dgvData.Rows[row1].Cells[1].Value?.ToString() ?? "0", out state);

                    if (dgvData.Columns[row].Name.Contains("Rate")) {
                        _ = float.TryParse(dgvData.Rows[row1].Cells[row].Value?.ToString() ?? "0", out height);
                        if (height <= 0 && state == 1) {
                            DialogService.Show("The Rate of change must be greater than zero", "EEMS 10");
                            dgvData.ClearSelection();
                            dgvData.Rows[row1].Cells[row].Selected = true;
                            return;
                        }
                    }
                }
            }


            // The shown rule is saved before the working list is given to the model, so pending
            // grid edits are included.
            updateTrigger(cbxQCTRules.SelectedIndex);
            m_model.QCTRULES = controlRules;
            m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = controlRules.Count;
            
            idxControlRule = cbxQCTRules.SelectedIndex;
            // Setting DialogResult closes the form when it is shown as a modal dialog.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Saves the current rule first, then appends a rule named after the new count (3 rules
        /// give "Rule_4") and selects it. With no selection, updateTrigger gets -1 and returns.
        /// </summary>
        private void btnAddRule_Click(object sender, EventArgs e) {
            prevQCRuleIndex = cbxQCTRules.SelectedIndex;
            updateTrigger(prevQCRuleIndex);

            var rule = new ControlRules();
            rule.Name = $"Rule_{controlRules.Count + 1}";
            if (controlRules != null) {
                controlRules.Add(rule);
                BindQCRule(controlRules.Count - 1);
            }
        }

        /// <summary>
        /// In the State column, values that parse to neither 0 nor 1 are replaced with "0", e.g. 2
        /// becomes "0". Every cell change is then saved into the selected rule straight away.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            float result = 0f;
            if (e.ColumnIndex == 1 && e.RowIndex != -1  && dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null) {
                _ = float.TryParse(dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out result);
                if (result != 0 && result !=1)
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "0";
                else
                    dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            }
            updateTrigger(cbxQCTRules.SelectedIndex);
        }

        /// <summary>
        /// Hovering a cell gives the same tooltip and status text as entering it.
        /// </summary>
        private void dgvData_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            dgvData_CellEnter(sender, e);
        }

        /// <summary>
        /// The button's DialogResult of Cancel closes the form; the working copies are dropped and
        /// model.QCTRULES keeps its earlier rules.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {

        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e) {
            DataGrid.dgvData_KeyDown(sender, e, dgvData);
        }

        /// <summary>
        /// Enter renames the selected rule; with no selection a new rule is added instead. The
        /// index captured before any add is passed to BindQCRule, which raises -1 to 0.
        /// </summary>
        private void txtQCRuleName_KeyDown(object sender, KeyEventArgs e) {
            int selectedIndex = cbxQCTRules.SelectedIndex;
            if (e.KeyCode == Keys.Enter) {
                if (cbxQCTRules.SelectedIndex != -1) {
                    controlRules[cbxQCTRules.SelectedIndex].Name = txtQCRuleName.Text;
                }
                else {
                    btnAddRule_Click(sender, e);
                }
                BindQCRule(selectedIndex);
                e.SuppressKeyPress = true;

            }
        }

        /// <summary>
        /// The tooltip text depends on the column index, in the same order updateTrigger reads, and
        /// is copied into the status strip box txtTotal.
        /// </summary>
        private void dgvData_CellEnter(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            DataGridViewCell cell = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex];

            switch (e.ColumnIndex) {
                case 0: cell.ToolTipText = "Trigger Level (m)"; break;
                case 1: cell.ToolTipText = "State: 1 = Opening (On), 0 = Closing (Off)"; break;
                case 2: cell.ToolTipText = "Height (m) target for current trigger"; break;
                case 3: cell.ToolTipText = "Width (m) target for current trigger"; break;
                case 4: cell.ToolTipText = "Sill height (m) target for current trigger"; break;
                case 5: cell.ToolTipText = "Rate of opening/closing from current levels to target levels"; break;
                case 6: cell.ToolTipText = "Rating curve number (not used)"; break;
                default: cell.ToolTipText = ""; break;

            }

            txtTotal.Text = cell.ToolTipText;
            
            
        }

        private void txtQCRuleName_TextChanged(object sender, EventArgs e) {

        }

        private void txtQCRuleName_MouseDown(object sender, MouseEventArgs e) {

        }

        private void frmBcStrCtrlRules_Load(object sender, EventArgs e) {
            SetActiveControls();
        }

        /// <summary>
        /// Disables selection, rename, delete, rule-type and trigger-count inputs when there are no
        /// rules; Add New, OK and Cancel stay enabled so a first rule can be created.
        /// </summary>
        private void SetActiveControls() {
            bool hasRules = (controlRules?.Count > 0);
            cbxQCTRules.Enabled = hasRules;
            nudQCRuleIndex.Enabled = hasRules;
            txtQCRuleName.Enabled = hasRules;
            btnDelete.Enabled = hasRules;

            groupBox1.Enabled = hasRules;
            txtTriggerCount.Enabled = hasRules;

        }
    }
}
