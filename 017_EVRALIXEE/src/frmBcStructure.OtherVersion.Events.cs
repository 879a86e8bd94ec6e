/*
 * Event handlers for a form that edits one group of boundary structure cells. They keep the
 * upstream and downstream cell boxes in step with the model grid, move between the group's cells,
 * open child dialogs for rating tables, hydraulic structures, control rules, initial conditions
 * and control locations, and copy values to every cell in the group. Grid lookups use either a
 * column/row pair or a zero-based cell index, and a found cell fills its column, row, one-based
 * index, depth and bottom boxes. Before switching m_cell, scrolling writes the form back to the
 * current cell through UpdateCell and then calls ShowBoundaryCell. Dialogs that add or rename
 * series set isSerialTotalOrNameChanged, and Cancel puts bakGroup back into m_model.BcGroupStruct.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using OpenTK.Mathematics;

#endregion

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmBcStructure.
    /// </summary>
    public partial class frmBcStructure : frmBase
    {


        #region Methods

        /// <summary>
        /// Resolves the upstream cell from the column and row boxes after the column box loses
        /// focus. When the grid returns a cell, its own column, row, one-based index (ID + 1),
        /// depth and bottom elevation are written back to the boxes. Only the column is
        /// range-checked against Grid.IC here; a row outside the grid shows up as a null cell.
        /// </summary>
        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int c = -1;
                // int.TryParse sets c to 0 when parsing fails, so input such as "12a" gives 0 and
                // goes to the else branch just like an out-of-range column.
                int.TryParse(txtUsCol.Text, out c);

                if (c != -1 && c > 0 && c <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtUsCol, "");

                    // The text is parsed a second time with ParseInt(0) and not taken from c, so
                    // column and row are handled the same way.
                    Cell cell = m_model.Grid.Cell(txtUsCol.Text.ParseInt(0), txtUsRow.Text.ParseInt(0));

                    if (cell != null)
                    {

                        txtUsCol.Text = cell.Col.ToString();
                        txtUsRow.Text = cell.Row.ToString();
                        // The grid ID is zero-based and the index box is one-based: a cell with ID
                        // 41 shows as 42.
                        txtUsIdx.Text = (cell.ID + 1).ToString();
                        txtUsDepth.Text = cell.Depth.ToString("F3");
                        txtUsBottom.Text = cell.BELV.ToString("F3");

                        errorProviderBcStructure.SetError(this.txtUsIdx, "");
                        errorProviderBcStructure.SetError(this.txtUsCol, "");
                        errorProviderBcStructure.SetError(this.txtUsRow, "");
                        // Clear removes the error marks from every control, not only the three
                        // reset just above.
                        errorProviderBcStructure.Clear();

                    }
                    else
                    {
                        // A column that is in range but a pair the grid does not hold is reported
                        // on the index box, not on the column or row box.
                        errorProviderBcStructure.SetError(this.txtUsIdx, Constants.CellNotValid);
                    }

                }
                else
                {
                    // An out-of-range or non-numeric column only clears isValidData and puts no
                    // error mark on any control.
                    isValidData = false;
                }


            }
        }

        /// <summary>
        /// Same lookup as txtUsCol_Leave, run when the upstream row box loses focus, so the cell is
        /// found whichever of the two boxes is edited last.
        /// </summary>
        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int c = -1;
                int.TryParse(txtUsCol.Text, out c);

                if (c != -1 && c > 0 && c <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtUsCol, "");

                    Cell cell = m_model.Grid.Cell(txtUsCol.Text.ParseInt(0), txtUsRow.Text.ParseInt(0));

                    if (cell != null)
                    {

                        txtUsCol.Text = cell.Col.ToString();
                        txtUsRow.Text = cell.Row.ToString();
                        txtUsIdx.Text = (cell.ID + 1).ToString();
                        txtUsDepth.Text = cell.Depth.ToString("F3");
                        txtUsBottom.Text = cell.BELV.ToString("F3");

                        errorProviderBcStructure.SetError(this.txtUsIdx, "");
                        errorProviderBcStructure.SetError(this.txtUsCol, "");
                        errorProviderBcStructure.SetError(this.txtUsRow, "");
                        errorProviderBcStructure.Clear();

                    }
                    else
                    {
                        errorProviderBcStructure.SetError(this.txtUsIdx, Constants.CellNotValid);
                    }

                }
                else
                {
                    isValidData = false;
                }

            }
        }

        /// <summary>
        /// Resolves the downstream cell from its one-based index box; valid input runs from 1 to
        /// Grid.LC.
        /// </summary>
        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            if (txtDsIdx.Text.Trim() != "")
            {
                int c = -1;

                int.TryParse(txtDsIdx.Text, out c);

                if (c != -1 && c > 0 && c <= m_model.Grid.LC)
                {
                    errorProviderBcStructure.SetError(txtDsIdx, "");
                    // Converts to the zero-based index Grid.Cell expects: typing 5 looks up cell
                    // 4.
                    c -= 1;

                    Cell cell = this.m_model.Grid.Cell(c);

                    if (cell != null)
                    {
                        // The index box is not rewritten here, because it is the box the value
                        // came from.
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");


                        errorProviderBcStructure.SetError(this.txtDsIdx, "");
                        errorProviderBcStructure.SetError(this.txtDsCol, "");
                        errorProviderBcStructure.SetError(this.txtDsRow, "");
                        errorProviderBcStructure.Clear();

                    }
                    else
                    {
                        errorProviderBcStructure.SetError(this.txtDsIdx, Constants.CellNotValid);
                    }

                }
                else
                {
                    isValidData = false;
                }

            }
        }

        /// <summary>
        /// Resolves the downstream cell from its column and row boxes when the column box loses
        /// focus. Unlike the upstream handlers, a null lookup leaves the boxes as they are and sets
        /// no error. An out-of-range column puts the error on the index box and clears isValidData.
        /// </summary>
        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {

                int c = -1;
                int.TryParse(txtDsCol.Text, out c);

                if (c != -1 && c > 0 && c <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtDsCol, "");

                    Cell cell = this.m_model.Grid.Cell(txtDsCol.Text.ParseInt(0), txtDsRow.Text.ParseInt(0));

                    if (cell != null)
                    {
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsIdx.Text = (cell.ID + 1).ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");


                        errorProviderBcStructure.SetError(this.txtDsIdx, "");
                        errorProviderBcStructure.SetError(this.txtDsCol, "");
                        errorProviderBcStructure.SetError(this.txtDsRow, "");
                        errorProviderBcStructure.Clear();

                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBcStructure.SetError(this.txtDsIdx, Constants.CellNotValid);
                }

            }
        }

        /// <summary>
        /// Same downstream column/row lookup as txtDsCol_Leave, run when the row box loses focus.
        /// </summary>
        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {

                int c = -1;
                int.TryParse(txtDsCol.Text, out c);

                if (c != -1 && c > 0 && c <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtDsCol, "");

                    Cell cell = this.m_model.Grid.Cell(txtDsCol.Text.ParseInt(0), txtDsRow.Text.ParseInt(0));

                    if (cell != null)
                    {
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsIdx.Text = (cell.ID + 1).ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");


                        errorProviderBcStructure.SetError(this.txtDsIdx, "");
                        errorProviderBcStructure.SetError(this.txtDsCol, "");
                        errorProviderBcStructure.SetError(this.txtDsRow, "");
                        errorProviderBcStructure.Clear();

                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBcStructure.SetError(this.txtDsIdx, Constants.CellNotValid);

                }

            }
        }

        /// <summary>
        /// Checks every cell in the group and stops at the first upstream or downstream pair that
        /// the grid cannot resolve. A pair with a zero in either coordinate is skipped. On failure
        /// the scroll bar is moved to that cell's one-based position, the matching index box is
        /// flagged, and false is returned; otherwise the result is true. Empty groups pass.
        /// </summary>
        private bool GroupQACheck()
        {
            for (int i = 0; i < this.m_group.Cells.Count; i++)
            {
                //Set the current Cell
                BcStructCell currCell = (BcStructCell)this.m_group.Cells[i];

                //Do Upstream
                if (currCell.IQCTLU != 0 && currCell.JQCTLU != 0)
                {
                    Cell cell = this.m_model.Grid.Cell(currCell.IQCTLU, currCell.JQCTLU);

                    if (cell == null)
                    {
                        // The scroll bar is one-based, so the failing item i = 0 is shown as cell
                        // 1.
                        hsbCell.Value = i + 1;
                        errorProviderBcStructure.SetError(txtUsIdx, Constants.CellNotValid);
                        return false;
                    }
                }


                //Do Downstream
                if (currCell.IQCTLD != 0 && currCell.JQCTLD != 0)
                {
                    Cell cell = this.m_model.Grid.Cell(currCell.IQCTLD, currCell.JQCTLD);

                    if (cell == null)
                    {
                        hsbCell.Value = i + 1;
                        errorProviderBcStructure.SetError(txtDsIdx, Constants.CellNotValid);
                        return false;
                    }
                }


            }

            return true;
        }

        /// <summary>
        /// Handle cell number navigation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {

            // Only Enter acts; other keys reach the text box as usual.
            if (e.KeyCode == Keys.Enter)
            {
                int i = 0;
                int.TryParse(txtCellNum.Text, out i);
                // Numbers outside 1..Cells.Count, including non-numeric text (parsed as 0), leave
                // the current cell unchanged.
                if (i > 0 && i <= this.m_group.Cells.Count)
                {

                    //Clear Events to Connect Again...
                    //HsbCell Change Event
                    hsbCell.ValueChanged -= new EventHandler(this.hsbCell_ValueChanged);
                    // The ValueChanged handler is detached while Value is set from code so that
                    // this assignment does not raise it, and is attached again right after.
                    hsbCell.Value = i;
                    // previousHsbCell is kept equal to the new position so later scrolling
                    // compares against the cell now shown.
                    this.previousHsbCell = hsbCell.Value;
                    hsbCell.ValueChanged += new EventHandler(this.hsbCell_ValueChanged);

                    // Unlike scrolling, this switch does not call UpdateCell first, so edits to
                    // the previous cell that are still pending in the form are not written back
                    // here.
                    m_cell = (BcStructCell)this.m_group.Cells[i - 1];//-1 Zero offset

                    ShowBoundaryCell(true);


                }

                // Set even when the number is rejected, so Enter is never passed on to the text
                // box.
                e.SuppressKeyPress = true;
            }
        }

        private void txtMultiplier_Enter(object sender, System.EventArgs e)
        {

            // Flow control types 0 to 6 use rating tables; higher indices use hydraulic
            // structures, matching the split in btnRatingTableEdit_Click.
            if (cbxFlowControlType.SelectedIndex <= 6)
            {
                // The tooltip is attached to txtHCTLDA whichever control raised the event.
                this.toolTipBCStructure.SetToolTip(this.txtHCTLDA, "Multiplier associated with the current rating table. HCTLUA");
            }
            else
            {
                this.toolTipBCStructure.SetToolTip(this.txtHCTLDA, "Discharge distribution factor");
            }

        }

        private void txtMultiplier_Leave(object sender, System.EventArgs e)
        {
            this.toolTipBCStructure.Hide(this.txtHCTLDA);
        }

        private void cbxFlowControlType_Leave(object sender, System.EventArgs e)
        {
            this.toolTipBCStructure.Hide(this.cbxFlowControlType);
        }

        private void cbxSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skipped while the form is loading, so filling the combo box does not write partly
            // loaded values back into the cell.
            if (isLoading == false)
            {
                UpdateCell();
            }

        }

        /// <summary>
        /// put current cell into a simple KvP for HYDSTR and Discharge/StageQ rating Type...
        /// edit this instance..return it...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRatingTableEdit_Click(object sender, EventArgs e)
        {
            // Opens the editor for the table the cell uses: the hydraulic structure editor for
            // flow control types above 6, otherwise the rating table editor. idx stays -1 when
            // nothing matches.
            int idx = -1;
            float dsElev = 0, usElev = 0;

            if (cbxFlowControlType.SelectedIndex > 6)
            {
                HydraulicStructure hyd = null;
                // Structures are matched by trimmed name against the combo box text; no match
                // gives -1 and the editor opens with no structure.
                idx = this.m_model.HYDSTR.FindIndex(item => item.Name.Trim().Equals(this.cbxTable.Text));
                if (m_model.HYDSTR.Count > 0 && idx >= 0 && idx < this.m_model.HYDSTR.Count)
                {
                    hyd = this.m_model.HYDSTR[idx];
                }

                KeyValuePair<FlowControlType, string> kvp = (KeyValuePair<FlowControlType, string>)cbxFlowControlType.SelectedItem;
                // Bottom elevations that do not parse are passed to the editor as 0.
                float.TryParse(this.txtDsBottom.Text, out dsElev);
                float.TryParse(this.txtUsBottom.Text, out usElev);


                frmHydStr frm = new frmHydStr(this.m_model, kvp.Key,this.txtGroupName.Text, hyd, usElev, dsElev);

                if (this.m_model.HYDSTR != null)
                {
                    if (idx >= 0)
                        frm.BindToDataSeriesComboBox<HydraulicStructure>(this.m_model.HYDSTR, this.m_model.HYDSTR[idx]);
                    else
                        frm.BindToDataSeriesComboBox<HydraulicStructure>(this.m_model.HYDSTR, null);
                }

                // The dialog edits m_model.HYDSTR in place, so a deep copy is taken first and
                // restored on Cancel; without it, edits made before cancelling would remain in the
                // model.
                List<HydraulicStructure> deepCopyBeforeEdits = DeepCopyByExpressionTrees.DeepClone<List<HydraulicStructure>>(this.m_model.HYDSTR, null);


                Utilities.SetControlCenter(this.m_parent, frm);

                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {

                    this.BindSeriesCombobox();

                    if (m_model.HYDSTR.Count > 0 && frm.Result != null)
                    {
                        this.cbxTable.Text = frm.Result.Name;

                    }

                    // The flag is set on OK even when nothing in the list was changed.
                    isSerialTotalOrNameChanged = true;
                }
                else
                {
                    this.m_model.HYDSTR = deepCopyBeforeEdits;
                }
            }
            else
            {
                if (this.m_model.FLOWTABLE != null)
                {

                    // The combo box index is offset by one from FLOWTABLE: item 0 maps to no
                    // table, and SelectedIndex 3 maps to FLOWTABLE[2].
                    idx = this.cbxTable.SelectedIndex;
                    LookupTableDataSeries entry = null;

                    if (m_model.FLOWTABLE.Count > 0 && idx > 0 && idx <= this.m_model.FLOWTABLE.Count)
                    {
                        entry = this.m_model.FLOWTABLE[idx - 1];
                    }

                    frmRatingTable frm = new frmRatingTable(this, this.m_model, idx);

                    if (idx > 0)
                    {
                        frm.BindToDataSeriesComboBox<LookupTableDataSeries>(this.m_model.FLOWTABLE, this.m_model.FLOWTABLE[idx - 1]);
                    }
                    else
                    {
                        frm.BindToDataSeriesComboBox<LookupTableDataSeries>(this.m_model.FLOWTABLE, null);
                    }

                    //ok to pass in null
                    frm.ShowValues(entry);

                    Utilities.SetControlCenter(this.m_parent, frm);

                    if (frm.ShowDialog(m_parent) == DialogResult.OK)
                    {
                        // On OK the editor's whole list replaces the model's, so tables added or
                        // removed in the dialog are kept.
                        this.m_model.FLOWTABLE = frm.Data;
                        this.BindSeriesCombobox();

                        if (m_model.FLOWTABLE.Count > 0 && frm.Series != null)
                        {

                            // itable is zero-based in FLOWTABLE, so it is shifted by one to select
                            // the matching combo box item.
                            if (frm.itable > -1 && frm.itable < cbxTable.Items.Count/*Range*/)
                                this.cbxTable.SelectedIndex = frm.itable + 1;
                        }
                        this.isSerialTotalOrNameChanged = true;
                    }
                }
            }
        }
        //HsbCell_Scroll
        private void hsbCell_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Runs only once the thumb is released, so intermediate scroll positions do not save
            // or load cells.
            if (e.Type == ScrollEventType.EndScroll)
            {
                errorProviderBcStructure.Clear();

                if (m_group.Cells.Count > 0)
                {
                    //Put values into current cell...
                    int i = 0;
                    if (this.m_cell != null )
                    {
                        // NQCTLQ is saved before UpdateCell and written back after it, so
                        // UpdateCell cannot change that field on the cell being left.
                        i = m_cell.NQCTLQ;
                            UpdateCell();
                        m_cell.NQCTLQ = i;
                        // OldValue is the position of the cell just saved, and
                        // UpdateTimeCTLAndControl runs after it is recorded.
                        previousHsbCell = e.OldValue;
                        UpdateTimeCTLAndControl();
                    }

                    //Show new cell...
                    if (hsbCell.Value > 0)//Zero offset...but Value may be zero. as new is valid Only...
                        this.m_cell = (BcStructCell)this.m_group.Cells[e.NewValue - 1];

                    this.txtCellNum.Text = string.Format("{0}", e.NewValue);

                    // The argument is true only when the scroll ended on the same cell it started
                    // from.
                    ShowBoundaryCell(e.OldValue == e.NewValue);
                }
            }
        }
        /// <summary>
        /// Copies the low chord elevation and the minimum number of time steps from the form into
        /// every cell in the group. TryParse writes straight into each cell's field, so text that
        /// does not parse sets that field to 0 in all cells. The message reports the group size.
        /// </summary>
        private void btnLowChordEAll_Click(object sender, EventArgs e)
        {
            foreach (BcStructCell bcSC in m_group.Cells)
            {
                //LowChord
                float.TryParse(this.txtLowChordElevation.Text, out bcSC.BQCLCE);

                //Minimum number of time steps
                int.TryParse(this.txtMinimumNumberTimeStep.Text, out bcSC.NQCMINS);

            }

            DialogService.Show(String.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }
        private void hsbCell_ValueChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Undoes the session. A group that was added by this form is first removed from the model
        /// by ID; then the entry with the same ID is replaced by bakGroup. After a removal the ID
        /// is usually no longer in the list, so the restore loop finds nothing to replace.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (addBC)
            {
                //Delete what we just added..
                m_model.BcGroupStruct.RemoveAt(m_model.BcGroupStruct.FindIndex(item => item.ID.Equals(m_group.ID)));
            }

            //Restore the backup
            for (int i = 0; i < m_model.BcGroupStruct.Count; i++)
            {
                if (m_model.BcGroupStruct[i].ID == m_group.ID)
                {
                    m_model.BcGroupStruct[i] = bakGroup;
                    // IDs are taken as unique, so only the first match is replaced.
                    break;
                }
            }

        }

        private void btnInitTimeCTL_Click(object sender, System.EventArgs e)
        {
            // The control type is cast straight from the option combo box index, so the
            // ControlType values and the combo box items must stay in the same order.
            frmBcStrCtrlIC frm = new frmBcStrCtrlIC(this, m_model, m_group, m_cell, (ControlType)cbxTimeControlOption.SelectedIndex);

            Utilities.SetControlCenter(m_parent, frm);

            frm.ShowDialog(m_parent);
        }

        private void btnEditRule_Click(object sender, EventArgs e)
        {
            // Options 1 and 4 use time series, which are edited as QCTLSER data series; the other
            // options use control rules.
            if (cbxTimeControlOption.SelectedIndex == 1/*Time Series Eqn*/ || cbxTimeControlOption.SelectedIndex == 4//Time Series
                )
            {
                // QCTLSER is passed by ref so the editor can replace the list, and the changed
                // flag is written through the out parameter.
                EFDC_DataSeries frm = EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL<ControlDataSeries>(
                    this.m_parent
                    , m_model
                    , ref m_model.QCTLSER
                    , DataSeriesType.QCTLSER
                    , this.cbxTimeControlRules.SelectedIndex
                    , out isSerialTotalOrNameChanged);

                if (frm != null)
                {
                    this.BindQCRuleOrSeries();
                    // The combo box has one extra item before the series, so the list index is
                    // shifted by one; an ID not found gives -1 + 1 = 0.
                    cbxTimeControlRules.SelectedIndex = m_model.QCTLSER.FindIndex(x => x.ID == frm.ID) + 1/*we add 1 for -1 because combobox is 1 based*/;
                }
            }
            else
            {
                // The series count is kept so that rules added or removed in the dialog can be
                // detected afterwards.
                int j = this.m_model.QCTLSER.Count;

                // Both indices are made zero-based: scroll position 1 is cell 0, and rule item 1
                // is rule 0.
                frmBcStrCtrlRules frm = new frmBcStrCtrlRules(
                    this
                    , m_model
                    , m_group
                    , m_cell
                    , hsbCell.Value - 1
                    , cbxTimeControlRules.SelectedIndex - 1
                    , (ControlType)cbxTimeControlOption.SelectedIndex);

                Utilities.SetControlCenter(m_parent, frm);

                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    this.BindQCRuleOrSeries();
                      
                    if (frm.idxControlRule != -1 && cbxTimeControlRules.Items.Count > 0)
                        cbxTimeControlRules.SelectedIndex = frm.idxControlRule + 1;
                }

                // Only a change in count sets the flag; a rule edited in place with the count
                // unchanged does not.
                if(j != m_model.QCTLSER.Count)
                {
                    this.isSerialTotalOrNameChanged = true;
                }
            }
        }

        private void cbxTimeControl_SelectedIndexChanged(object sender, System.EventArgs e)//changeTimeControl
        {
            // Also runs during loading if the user has focused the combo box.
            if (cbxTimeControlOption.Focused == true || (isLoading == false))
            {
                this.BindQCRuleOrSeries();
                this.changeTimeControl();
            }
        }

        /// <summary>
        /// Updates the form for the selected time control option and flow control type. Options 2
        /// and 3 show the initial condition and location buttons and label the list "Control
        /// Rules:"; options 1 and 4 label it "Time Series:"; option 0 hides the list and its label
        /// and disables the edit buttons. A navigation lock hides the rating table group, shows the
        /// lock flow group and disables the flow multiplier.
        /// </summary>
        private void changeTimeControl()
        {
            KeyValuePair<FlowControlType, string> kvp = (KeyValuePair<FlowControlType, string>)cbxFlowControlType.SelectedItem;

            //Control Rules
            btnInitTimeCTL.Visible = (cbxTimeControlOption.SelectedIndex == 2 || cbxTimeControlOption.SelectedIndex == 3);
            btnEditRule.Enabled = (cbxTimeControlOption.SelectedIndex != 0);
            btnAllTimeCTLRules.Enabled = (cbxTimeControlOption.SelectedIndex != 0);
            btnLocations.Visible = (cbxTimeControlOption.SelectedIndex == 2 || cbxTimeControlOption.SelectedIndex == 3);

            cbxFlowMultiplier.Enabled = (kvp.Key != FlowControlType.Nav_Lock);

            // The series combo box is refilled before the option-dependent display is set.
            this.BindSeriesCombobox();

            cbxTimeControlRules.Visible = true;
            lblTableCaption.Visible = true;

            if (cbxTimeControlOption.SelectedIndex == 1/*Time Series Eqn*/ || cbxTimeControlOption.SelectedIndex == 4/*Time Series*/)
            {
                lblTableCaption.Text = "Time Series:";
            }
            else if (cbxTimeControlOption.SelectedIndex == 3 || cbxTimeControlOption.SelectedIndex == 2)
            {
                lblTableCaption.Text = "Control Rules:";
            }
            else if (cbxTimeControlOption.SelectedIndex == 0)
            {
                lblTableCaption.Visible = false;
                cbxTimeControlRules.Visible = false;

            }

            // Under option 0 the hidden rule list is reset to its first item.
            if (cbxTimeControlOption.SelectedIndex == 0 && cbxTimeControlRules.Items.Count > 0)
                cbxTimeControlRules.SelectedIndex = 0;


            //Currently we do not use rating tables for Nav Locks..
            grpRatingTable.Visible = kvp.Key != FlowControlType.Nav_Lock;
            grpNavLockFlows.Visible = kvp.Key == FlowControlType.Nav_Lock;
            cbxFlowMultiplier.Enabled = kvp.Key != FlowControlType.Nav_Lock;

        }

        /// <summary>
        /// Opens the control location dialog for the current cell; the control type is cast from
        /// the option index the same way as in btnInitTimeCTL_Click.
        /// </summary>
        private void BtnEditLocation_Click(object sender, EventArgs e)
        {
            frmBcStrCtrlLocation frm = new frmBcStrCtrlLocation(
                 this
                , m_model
                , m_group
                , m_cell
                , (ControlType)cbxTimeControlOption.SelectedIndex);

            Utilities.SetControlCenter(m_parent, frm);

            frm.ShowDialog(m_parent);
        }

        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            // Only typing by the user counts as a rename; text set from code while the box is not
            // focused does not set the flag.
            if (txtGroupName.Focused)
            {
                isSerialTotalOrNameChanged = true;
            }
        }

        /// <summary>
        /// Splits the group's flow among its cells in proportion to wetted depth at a chosen
        /// elevation, times DX, DY or DX*DY, and stores each share in QCTLMU. Example with
        /// elevation 10 and option 1: cells with BELV 8 and 9 and DX 100 and 50 have depths 2 and
        /// 1, weights 200 and 50, sum 250, and shares 0.8 and 0.2.
        /// </summary>
        private void btnSet_Click(object sender, System.EventArgs e)
        {
            float defDepth = 0f, qcTLMU = 0f, sum = 0f;
            int distOption;

            BcStructCell bcPipe = null;


            // GenOpts carries prompts and defaults to the options dialog, and the values entered
            // are read back from GenOpts.Def after it closes.
            GenOpts.Caption = "Flow Split Options";
            GenOpts.nOpts = 2;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Elevation to use for flow split factor determination (m):";
            GenOpts.Prompt[1] = @"Split Approach;  1-DX, 2-DY, 3-DX*DY:";

            // Open options dialog
            frmOptionView frm;
            if (m_cell != null)
            {
                Cell cell = m_model.Grid.Cell(m_cell.IQCTLU, m_cell.JQCTLU);
                if (cell is not null)
                {
                    // The default elevation is the water surface at the current cell's upstream
                    // cell, depth plus bottom elevation; without such a cell Def[0] is left as it
                    // is.
                    defDepth = cell.Depth + cell.BELV;
                    GenOpts.Def[0] = (defDepth).ToString();
                }
            }
            GenOpts.Def[1] = "1";
            frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);
            KeyValuePair<FlowControlType, string> kvp = (KeyValuePair<FlowControlType, string>)cbxFlowControlType.SelectedItem;

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                int.TryParse(GenOpts.Def[1], out distOption);
                // A non-numeric option parses as 0 and is rejected here as well.
                if (distOption < 1 || distOption > 3)
                {
                    DialogService.Show("Bad split option.  No splits made.",
                            EE_Config.ApplicationName());
                    return;
                }

                // Sum up denominator
                float.TryParse(GenOpts.Def[0], out defDepth);

                sum = 0;

                for (int n = 0; n < m_group.Cells.Count; n++)
                {
                    bcPipe = m_group.Cells[n] as BcStructCell;

                    Cell cell = m_model.Grid.Cell(bcPipe.IQCTLU, bcPipe.JQCTLU);
                    if (cell is not null)
                    {
                        // Cells whose bottom is at or above the chosen elevation, and cells the
                        // grid cannot resolve, add nothing to the sum.
                        var depth = defDepth - cell.BELV;
                        if (depth > 0)
                        {
                            if (distOption == 1)
                                sum = sum + depth * cell.DX;
                            else if (distOption == 2)
                                sum = sum + depth * cell.DY;
                            else if (distOption == 3)
                                sum = sum + depth * cell.DX * cell.DY;
                        }
                    }
                }

                // A sum of zero means no cell is wet at that elevation, so no shares are changed.
                if (sum > 0f)
                {
                    for (int n = 0; n < m_group.Cells.Count; n++)
                    {
                        bcPipe = m_group.Cells[n] as BcStructCell;

                        Cell cell = m_model.Grid.Cell(bcPipe.IQCTLU, bcPipe.JQCTLU);
                        var depth = cell is null ? 0f : defDepth - cell.BELV;
                        qcTLMU = 0f;
                        if (depth > 0)
                        {
                            if (distOption == 1)
                                qcTLMU = depth * cell.DX/ sum;
                            else if (distOption == 2)
                                qcTLMU = depth * cell.DY/ sum;
                            else if (distOption == 3)
                                qcTLMU = depth* cell.DX * cell.DY/ sum;
                        }
                        else
                        {
                            qcTLMU = 0;
                        }

                        // Shares are rounded to five decimals, so their total can differ slightly
                        // from 1.
                        bcPipe.QCTLMU = (float)System.Math.Round(qcTLMU, 5);
                    }

                    // Adjust 1st nonzero value.
                    sum = 0f;
                    for (int n = 0; n < m_group.Cells.Count; n++)
                    {
                        bcPipe = m_group.Cells[n] as BcStructCell;

                        sum = sum + bcPipe.QCTLMU;
                    }
                    
                    for (int n = 0; n < m_group.Cells.Count; n++)
                    {
                        bcPipe = m_group.Cells[n] as BcStructCell;

                        if (bcPipe.QCTLMU > 0f)
                        {
                            // The whole rounding difference goes to the first positive share, so
                            // the shares add up to 1 and dry cells stay at 0.
                            bcPipe.QCTLMU += 1f - sum;
                            break;
                        }
                    }

                    if (m_cell != null)
                    {
                        // Only the current cell's share is shown; the other cells receive theirs
                        // without being displayed.
                        this.txtQCTLMU.Text = m_cell.QCTLMU.ToString();
                    }
                }
                else
                {
                    DialogService.Show("All depths must have been negative or zero.  No splits made.",
                            EE_Config.ApplicationName());
                }
            }



        }

        /// <summary>
        /// Copies the selected control option and rule/series index, together with the current
        /// cell's initial control value and upstream/downstream reference cells, to every non-null
        /// cell in the group, m_cell included. The message reports how many cells were changed.
        /// </summary>
        private void btnAllTimeCTL_Click(object sender, System.EventArgs e)
        {
            int n = 0;

            foreach (BcStructCell bc in this.Group.Cells)
            {

                if (bc != null)
                {
                    bc.Control.Type = cbxTimeControlOption.SelectedIndex;
                    // The combo box index is stored as it is, with the same one-based offset the
                    // combo box uses.
                    bc.Control.Idx = cbxTimeControlRules.SelectedIndex;

                    bc.Control.Init = m_cell.Control.Init;
                    bc.Control.IREFUP = m_cell.Control.IREFUP;
                    bc.Control.JREFUP = m_cell.Control.JREFUP;
                    bc.Control.IREFDN = m_cell.Control.IREFDN;
                    bc.Control.JREFDN = m_cell.Control.JREFDN;

                    n++;
                }

            }
            DialogService.Show(String.Format(Constants.Change_N_Cells, n), EE_Config.ApplicationName());
        }


        #endregion




    }
}
