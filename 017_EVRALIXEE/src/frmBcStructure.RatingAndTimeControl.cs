/*
 * Handles the rating-table, hydraulic-structure and time-control parts of the structure boundary
 * form. The selected flow-control type decides which editor is used: a rating table in
 * m_model.FLOWTABLE or a structure in m_model.HYDSTR. Modal editors open centred on the parent,
 * and selections are written back as 1-based ids, with 0 when nothing matches. Handlers share
 * m_group, the current cell m_cell, isLoading (which mutes some handlers while the form binds) and
 * isSerialTotalOrNameChanged, which is set whenever series lists or the group name change.
 * Apply-all buttons copy the current form values into every cell of m_group.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;
using FluentValidation;
using FluentValidation.Results;
using System.ComponentModel;
using EVRALIX.Common.Enums;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public partial class frmBcStructure : frmBase
	{

        /// <summary>
        /// True when the type is served by a rating table in FLOWTABLE rather than a structure in
        /// HYDSTR. The raw values -2 and -1 are cast and compared as ints, so they count as
        /// rating-table types even though they are not named members.
        /// </summary>
        private bool IsRatingTableType(FlowControlType type)
        {
            return (int)type == -2 ||
                   (int)type == -1 ||
                   type == FlowControlType.FlowderivedfromElevationDifference ||
                   type == FlowControlType.FlowderivedfromElevDifferencewithFlowAcceleration ||
                   type == FlowControlType.FlowderivedfromUSandDSElevations ||
                   type == FlowControlType.FlowderivedfromUpstreamDepthwithLowChord ||
                   type == FlowControlType.FlowderivedfromElevationDifferencewithLowChord;
        }
        /// <summary>
        /// Groups the four types whose flow comes from a structure equation; nothing here calls it.
        /// </summary>
        private bool IsPhysicalEquation(FlowControlType type)
        {
            return type == FlowControlType.Culvert ||
                   type == FlowControlType.SluiceGate ||
                   type == FlowControlType.Weir ||
                   type == FlowControlType.Orifice;
        }

        /// <summary>
        /// The tooltip goes on txtHCTLDA whatever control raised the event, so the Enter-key
        /// handler can reuse this method. The text depends on whether the current type uses a
        /// rating table.
        /// </summary>
        private void txtMultiplier_Enter(object sender, System.EventArgs e)
        {
            FlowControlType? type = this.cbxFlowControlType.SelectedValue as FlowControlType?;
            if (type == null) { return; }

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
        /// <summary>
        /// Skipped while isLoading so that filling the combo during binding does not push
        /// half-loaded values into the cell.
        /// </summary>
        private void cbxSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!isLoading)
            {
                UpdateCell();
            }
        }
        /// <summary>
        /// Opens the structure editor or the rating-table editor, depending on the flow-control
        /// type. Each editor is seeded with the entry currently named or selected in cbxTable.
        /// </summary>
        private void btnRatingTableEdit_Click(object sender, System.EventArgs e)
        {
            FlowControlType? type = this.cbxFlowControlType.SelectedValue as FlowControlType?;
            if (type == null) { return; }
            // These are the bottom elevations the structure editor receives; each variable takes
            // its text from the box shown and falls back to 0 when parsing fails.
            int structureIndex = -1; var usElev = ((TextBox)this.txtDsBottom).Text.ParseTo(0.0f); var dsElev = ((TextBox)this.txtUsBottom).Text.ParseTo(0.0f);
            if (!IsRatingTableType(type.Value))
            {   //This is a hydraulic structure editor...Not a condition (Rating Table)
                HydraulicStructure hydStructure = null;
                // Matches by trimmed structure name against the combo text; FindIndex gives -1
                // when no name matches, and the editor then opens with no structure.
                structureIndex = m_model.HYDSTR.FindIndex(item => item.ControlData?.Name != null && item.ControlData.Name.Trim().Equals(this.cbxTable.Text));
                if (m_model.HYDSTR.Count > 0 && structureIndex >= 0 && structureIndex < m_model.HYDSTR.Count)
                {
                    hydStructure = m_model.HYDSTR[structureIndex];
                }
                var pnl = new frmHydStr(m_model, type.Value, txtGroupName.Text, hydStructure, dsElev, usElev);
                if (m_model.HYDSTR != null) { pnl.BindToDataSeriesComboBox(m_model.HYDSTR, structureIndex >= 0 ? m_model.HYDSTR[structureIndex] : null); }
                // HYDSTR is deep-cloned before the dialog because the editor can change the list
                // in place. Cancel swaps the clone back, so those edits are undone.
                var backup = m_model.HYDSTR.DeepClone();
                Utilities.SetControlCenter(m_parent, pnl);
                if (pnl.ShowDialog(m_parent) == DialogResult.OK)
                {
                    BindSeriesCombobox();
                    if (m_model.HYDSTR.Count > 0 && pnl.Result != null)
                    {
                        // The combo is re-bound first so that the name of the structure just
                        // edited can be selected by its text.
                        this.cbxTable.Text = pnl.Result.ControlData.Name;
                    }
                    isSerialTotalOrNameChanged = true;
                }
                else
                {
                    // On cancel, recover the backed-up HYDSTR list
                    m_model.HYDSTR = backup;
                }
            }
            else if (m_model.FLOWTABLE != null)
            {
                // cbxTable item 0 has no series behind it, so item k maps to FLOWTABLE[k - 1]. For
                // example, index 3 gives FLOWTABLE[2], while index 0 leaves currentStructureSeries
                // null.
                structureIndex = this.cbxTable.SelectedIndex;
                LookupTableDataSeries currentStructureSeries = null; 
                if (m_model.FLOWTABLE.Count > 0 && structureIndex > 0 && structureIndex <= m_model.FLOWTABLE.Count)
                {
                    currentStructureSeries = m_model.FLOWTABLE[structureIndex - 1];
                }

                frmRatingTable frm = new frmRatingTable(this, m_model, structureIndex);
                frm.BindToDataSeriesComboBox(m_model.FLOWTABLE, currentStructureSeries);
                frm.ShowValues(currentStructureSeries);
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    // On OK the model takes the editor's list as a whole. No backup is kept on
                    // this path, so a cancel leaves FLOWTABLE as it was.
                    m_model.FLOWTABLE = frm.Data;
                    BindSeriesCombobox();
                    txtTableCount.Text = m_model.FLOWTABLE?.Count.ToString();
                    if (m_model.FLOWTABLE.Count > 0 && frm.Series != null)
                    {
                        if (frm.itable > -1)
                        {
                            if (frm.itable < this.cbxTable.Items.Count)
                            {
                                // frm.itable is 0-based into the table list; adding 1 skips the
                                // empty first combo item.
                                this.cbxTable.SelectedIndex = frm.itable + 1;
                            }
                        }
                    }
                    isSerialTotalOrNameChanged = true;
                }
            }
        }
        /// <summary>
        /// Work is done only when scrolling ends, so dragging the bar does not save and reload a
        /// cell at every step. The bar value is 1-based: value 1 shows Cells[0].
        /// </summary>
        private void hsbCell_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                errorProviderBcStructure.Clear();
                if (m_group.Cells.Count > 0)
                {
                    //Keep table index so it is not changed with the scroll event
                    var tableId = 0;
                    // UpdateCell is bracketed by a save and restore of TableControlId, so the cell
                    // being left keeps its table id whatever UpdateCell writes into it.
                    if (m_cell != null) { tableId = m_cell.Options.TableControlId; }
                    UpdateCell();
                    if (m_cell != null) { m_cell.Options.TableControlId = tableId; }
                    // previousHsbCell is set before UpdateTimeCTLAndControl runs, so that method
                    // still sees the position being left.
                    previousHsbCell = e.OldValue;
                    UpdateTimeCTLAndControl();
                    if (e.NewValue > 0 && e.NewValue <= m_group.Cells.Count)
                    {
                        m_cell = m_group.Cells[e.NewValue - 1];
                    }
                    // The flag tells ShowBoundaryCell whether the position actually changed.
                    ShowBoundaryCell(e.OldValue == e.NewValue);
                    ((TextBox)this.txtCellNum).Text = e.NewValue.ToString();
                }
            }
        }
        /// <summary>
        /// Every cell gets the same low-chord values. Text that does not parse becomes 0 for both
        /// values, and those zeros are written to every cell.
        /// </summary>
        private void btnLowChordEAll_Click(object sender, System.EventArgs e)
        {
            foreach (BcStructCell cell in m_group.Cells)
            {
                cell.Options.LowChord.Elevation = ((TextBox)this.txtLowChordElevation).Text.ParseTo(0.0f);
                cell.Options.LowChord.MinNumberTimestepAbove = ((TextBox)this.txtMinimumNumberTimeStep).Text.ParseTo(0);
            }
            DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }
        /// <summary>
        /// When the group was added in this session it is removed from the repository. Otherwise
        /// the group with the same Index is replaced by bakGroup, the copy taken when the form
        /// opened, and the loop stops at the first match.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (this.addBC)
            {   //Remove the group since it was added
                int toRemove = m_model.BoundaryConditionRepository.BcGroupStruct.FindIndex(item => item.Index.Equals(m_group.Index));
                if (toRemove >= 0) { m_model.BoundaryConditionRepository.BcGroupStruct.RemoveAt(toRemove); }
            }
            //Reset group back to original values
            for (int n = 0; n < m_model.BoundaryConditionRepository.BcGroupStruct.Count; n++)
            {
                if (m_model.BoundaryConditionRepository.BcGroupStruct[n].Index == m_group.Index)
                {
                    m_model.BoundaryConditionRepository.BcGroupStruct[n] = bakGroup;
                    return;
                }
            }
        }
        private void btnInitTimeCTL_Click(object sender, System.EventArgs e)
        {
            frmBcStrCtrlIC frm = new frmBcStrCtrlIC(this, m_model, m_group, m_cell, (ControlType)this.cbxTimeControlOption.SelectedIndex);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);
        }
        
		private void btnEditRule_Click(object sender, System.EventArgs e)
		{
            // Options 1 and 4 edit time series in QCTLSER; the other options open the
            // control-rules editor.
            if (this.cbxTimeControlOption.SelectedIndex == 1 || this.cbxTimeControlOption.SelectedIndex == 4) //Edit Time Series for Gate Open/Close
            {
                // QCTLSER is passed by ref, so the editor can replace the list itself. The changed
                // flag comes back through the out parameter.
                var activeSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL<ControlDataSeries>(m_parent, m_model, ref m_model.QCTLSER, DataSeriesType.Control, this.cbxTimeControlRules.SelectedIndex, out isSerialTotalOrNameChanged);
                if (activeSeries != null)
                {
                    BindQCRuleOrSeries();
                    // Combo item 0 comes before the first series, so a series found at list
                    // position 2 is selected as item 3.
                    this.cbxTimeControlRules.SelectedIndex = m_model.QCTLSER.FindIndex(x => x.ID == activeSeries.ID) + 1;
                }
            }
            else //Control Rules
            {
                int bakQCTLSER = m_model.QCTLSER.Count;
                // hsbCell is 1-based and the rules combo has a leading item, so both are shifted
                // down by one to give 0-based cell and rule indexes.
                frmBcStrCtrlRules frm = new frmBcStrCtrlRules(this, m_model, m_group, m_cell, hsbCell.Value - 1, this.cbxTimeControlRules.SelectedIndex - 1, (ControlType)this.cbxTimeControlOption.SelectedIndex);
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    BindQCRuleOrSeries();
                    if (frm.idxControlRule != -1 && this.cbxTimeControlRules.Items.Count > 0)
                    {
                        this.cbxTimeControlRules.SelectedIndex = frm.idxControlRule + 1;
                    }
                }
                // Comparing the count before and after the dialog flags added or removed series
                // even when the dialog was cancelled.
                if (bakQCTLSER != m_model.QCTLSER.Count) { isSerialTotalOrNameChanged = true; }
            }
        }

        private void cbxTimeControlOption_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Runs when the user changes the option, or whenever the form is not loading.
            if (((Control)this.cbxTimeControlOption).Focused || !isLoading)
            {
                BindQCRuleOrSeries();
                changeTimeControl();
            }
        }
        /// <summary>
        /// Updates visibility and captions to match the time-control option. Options 2 and 3 are
        /// control rules, which show the init and locations buttons. Options 1 and 4 are time
        /// series. Option 0 disables the edit buttons and hides the series/rule picker.
        /// </summary>
        private void changeTimeControl()
        {
            FlowControlType? type = this.cbxFlowControlType.SelectedValue as FlowControlType?;
            if (type != null)
            {
                // A Lock type replaces the rating-table group with the navigation-lock flows group
                // and disables the flow multiplier.
                var navLock = (type == FlowControlType.Lock);
                ((Control)this.cbxFlowMultiplier).Enabled = !navLock;
                ((GroupBox)this.grpRatingTable).Visible = !navLock;
                ((GroupBox)this.grpNavLockFlows).Visible = navLock;
            }
            ((Button)this.btnInitTimeCTL).Visible = (this.cbxTimeControlOption.SelectedIndex == 2 || this.cbxTimeControlOption.SelectedIndex == 3);
            ((Button)this.btnEditRule).Enabled = (this.cbxTimeControlOption.SelectedIndex != 0);
            ((Button)this.btnAllTimeCTLRules).Enabled = (this.cbxTimeControlOption.SelectedIndex != 0);
            ((Button)this.btnLocations).Visible = (this.cbxTimeControlOption.SelectedIndex == 2 || this.cbxTimeControlOption.SelectedIndex == 3);
            BindSeriesCombobox();
            ((Control)this.cbxTimeControlRules).Visible = true;
            ((Control)this.lblTableCaption).Visible = true;
            if (this.cbxTimeControlOption.SelectedIndex == 1 || this.cbxTimeControlOption.SelectedIndex == 4)
            {
                ((Control)this.lblTableCaption).Text = "Time Series:";
            }
            else if (this.cbxTimeControlOption.SelectedIndex == 3 || this.cbxTimeControlOption.SelectedIndex == 2)
            {
                ((Control)this.lblTableCaption).Text = "Control Rules:";
            }
            else
            {
                ((Control)this.lblTableCaption).Visible = false;
                ((Control)this.cbxTimeControlRules).Visible = false;
            }

            // With option 0, or with no selection, the picker is reset to its first item so that
            // no stale rule or series stays selected.
            if (this.cbxTimeControlOption.SelectedIndex <= 0 && cbxTimeControlRules.Items.Count > 0) { this.cbxTimeControlRules.SelectedIndex = 0; }
        }

        
        /// <summary>
        /// Nothing opens until a cell is current, because the locations editor works on m_cell.
        /// </summary>
        private void BtnEditLocation_Click(object sender, System.EventArgs e)
        {
            if (m_cell == null) { return; }
            frmBcStrCtrlLocation frm = new frmBcStrCtrlLocation(this, m_model, m_group, m_cell, (ControlType)this.cbxTimeControlOption.SelectedIndex);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);
        }
        private void txtGroupName_TextChanged(object sender, System.EventArgs e)
        {
            if (((Control)this.txtGroupName).Focused) { isSerialTotalOrNameChanged = true; }
        }
        
        /// <summary>
        /// Computes flow-split factors for all cells from the water depth above each upstream
        /// cell's bottom, weighted by DX, DY or DX*DY. Factors are rounded to five decimals and
        /// then corrected so that they sum to 1.
        /// </summary>
        private void btnSet_Click(object sender, System.EventArgs e)
        {
            float ustream = 0.0f; float depth = 0.0f; float net = 0.0f;
            float tmp = 0.0f; int opt = 0; BcStructCell p = null;
            // Prompts and defaults are written to the shared GenOpts before frmOptionView opens;
            // after OK the answers are read back from GenOpts.Def.
            GenOpts.Caption = "Flow Split Options";
            GenOpts.nOpts = 2;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];
            GenOpts.Prompt[0] = "Elevation to use for flow split factor determination (m):";
            GenOpts.Prompt[1] = "Split Approach;  1-DX, 2-DY, 3-DX*DY:";
            GenOpts.Def[0] = "0";
            if (m_cell != null)
            {
                Cell downstreamCell = m_model.Grid.Cell(m_cell.Options.Downstream.Column, m_cell.Options.Downstream.Row);
                if (downstreamCell != null)
                {
                    // The default split elevation is the downstream cell's water surface, depth
                    // plus bottom elevation.
                    tmp = downstreamCell.Depth + downstreamCell.BELV; GenOpts.Def[0] = tmp.ToString();
                }
            }
            GenOpts.Def[1] = "1";
            //Open the dialog box
            frmOptionView frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Text that does not parse becomes 0, which falls outside 1 to 3 and is rejected
                // like any other bad option.
                opt = GenOpts.Def[1].ParseTo(0);
                if (opt < 1 || opt > 3)
                {
                    DialogService.Show("Bad split option.  No splits made.", EE_Config.ApplicationName());
                    return;
                }
                ustream = GenOpts.Def[0].ParseTo(0.0f);
                net = 0.0f;
                // First pass: sums the weights of cells lying below the split elevation. For
                // example, with elevation 10 and option 1, cells with BELV 8 and DX 100 and BELV 9
                // and DX 200 give 2*100 + 1*200 = 400.
                for (int k = 0; k < m_group.Cells.Count; k++)
                {
                    p = m_group.Cells[k];
                    Cell upstreamCell = m_model.Grid.Cell(p.Options.column_idx, p.Options.row_idx);
                    if (upstreamCell != null)
                    {
                        tmp = ustream - upstreamCell.BELV;
                        if (tmp > 0.0f)
                        {
                            if (opt == 1)
                            {
                                net += tmp * upstreamCell.DX;
                            }
                            else if (opt == 2)
                            {
                                net += tmp * upstreamCell.DY;
                            }
                            else if (opt == 3)
                            {
                                net += tmp * upstreamCell.DX * upstreamCell.DY;
                            }
                        }
                    }
                }
                if (net > 0.0f)
                {
                    // Second pass: each cell's weight divided by the total. In the example both
                    // cells get 200/400 = 0.5. Dry or higher cells get 0.
                    for (int k = 0; k < m_group.Cells.Count; k++)
                    {
                        p = m_group.Cells[k];
                        Cell upstreamCell = m_model.Grid.Cell(p.Options.column_idx, p.Options.row_idx);
                        if (upstreamCell != null)
                        {
                            tmp = ustream - upstreamCell.BELV;
                            depth = 0.0f;
                            if (tmp > 0.0f)
                            {
                                if (opt == 1)
                                {
                                    depth = (tmp * upstreamCell.DX) / net;
                                }
                                else if (opt == 2)
                                {
                                    depth = (tmp * upstreamCell.DY) / net;
                                }
                                else if (opt == 3)
                                {
                                    depth = (tmp * upstreamCell.DX * upstreamCell.DY) / net;
                                }
                            }
                            else
                            {
                                depth = 0.0f;
                            }
                            p.Options.FlowSplit = (float)(Math.Round(depth, 5));
                        }
                    }
                    // Rounding can leave the sum just off 1. Three equal cells get 0.33333 each
                    // (sum 0.99999), so the first cell with a positive split absorbs the remainder
                    // and becomes 0.33334.
                    net = 0.0f;
                    for (int k = 0; k < m_group.Cells.Count; k++)
                    {
                        p = m_group.Cells[k];
                        net += p.Options.FlowSplit;
                    }
                    for (int k = 0; k < m_group.Cells.Count; k++)
                    {
                        p = m_group.Cells[k];
                        if (p.Options.FlowSplit > 0.0f)
                        {
                            p.Options.FlowSplit = p.Options.FlowSplit + (1.0f - net);
                            break;
                        }
                    }
                    if (m_cell != null)
                    {
                        ((TextBox)this.txtQCTLMU).Text = m_cell.Options.FlowSplit.ToString();
                    }
                }
                else
                {
                    // Reached when no cell lies below the split elevation, so the total weight is
                    // zero and dividing by it would fail.
                    DialogService.Show("All depths must have been negative or zero.  No splits made.", EE_Config.ApplicationName());
                }
            }

        }
        /// <summary>
        /// Stores the selected option and series/rule index on the group. The current cell's
        /// upstream and downstream positions also become the group's time-control reference cell.
        /// </summary>
        private void btnAllTimeCTL_Click(object sender, System.EventArgs e)
        {
            if (m_group != null)
            {
                m_group.Options.TimeControl.Type = this.cbxTimeControlOption.SelectedIndex;
                m_group.Options.TimeControl.DataIndex = this.cbxTimeControlRules.SelectedIndex;

                if (m_cell != null)
                {
                    m_group.Options.TimeControl.ReferenceCell.UpstreamColumn = m_cell.Options.column_idx;
                    m_group.Options.TimeControl.ReferenceCell.UpstreamRow = m_cell.Options.row_idx;
                    m_group.Options.TimeControl.ReferenceCell.DownstreamColumn = m_cell.Options.Downstream.Column;
                    m_group.Options.TimeControl.ReferenceCell.DownstreamRow = m_cell.Options.Downstream.Row;
                }
            }
        }
        /// <summary>
        /// Assigns one table or structure id to every cell of the group. For rating-table types the
        /// id is the combo index, where 0 is the empty first item. For other types it is the
        /// 1-based position in HYDSTR of a structure with the same name and type, or 0 when none
        /// matches.
        /// </summary>
        private void btnApplyAll_Click(object sender, System.EventArgs e)
        {
            FlowControlType? type = this.cbxFlowControlType.SelectedValue as FlowControlType?;
            if (type == null) { return; }

            int idx = this.cbxTable.SelectedIndex;
            var combValue = 0;

            // The same type test as IsRatingTableType.
            if ((int)type == -2 ||
                (int)type == -1 ||
                type == FlowControlType.FlowderivedfromElevationDifference ||
                type == FlowControlType.FlowderivedfromElevDifferencewithFlowAcceleration ||
                type == FlowControlType.FlowderivedfromUSandDSElevations ||
                type == FlowControlType.FlowderivedfromUpstreamDepthwithLowChord ||
                type == FlowControlType.FlowderivedfromElevationDifferencewithLowChord)
            {
                if (m_model.FLOWTABLE != null && m_model.FLOWTABLE.Count > 0)
                {
                    // The index runs up to Count rather than Count - 1 because item 0 of the combo
                    // is not a table.
                    if (idx >= 0 && idx <= m_model.FLOWTABLE.Count)
                    {
                        combValue = idx;
                    }
                }
            }
            else
            {
                int iStructure = m_model.HYDSTR.FindIndex(item => item.ControlData?.Name != null && item.ControlData.Name.Trim().Equals(cbxTable.Text) && item.ControlData.StructureType == (int)type);
                combValue = iStructure == -1 ? 0 : iStructure + 1;
            }
            foreach (BcStructCell cell in m_group.Cells)
            {
                cell.Options.TableControlId = combValue;
            }
            DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }

        /// <summary>
        /// Enter runs the optional action with empty event arguments, then suppresses the key press
        /// so that Enter does not go on to the form's own handling. Boxes given no action just
        /// swallow Enter.
        /// </summary>
        private void HandleEnterKey(object sender, KeyEventArgs e, Action<object, EventArgs> action = null)
        {
            if (e.KeyCode == Keys.Enter)
            {
                action?.Invoke(sender, EventArgs.Empty); 
                e.SuppressKeyPress = true;
            }
        }
        private void InitializeKeyHandlers()
        {
            // For the cell-position boxes, Enter runs their Leave handlers, so a typed position
            // takes effect without moving focus.
            this.txtUsIdx.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsIdx_Leave);
            this.txtUsCol.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsCol_Leave);
            this.txtUsRow.KeyDown += (s, e) => HandleEnterKey(s, e, txtUsRow_Leave);

            this.txtDsIdx.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsIdx_Leave);
            this.txtDsCol.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsCol_Leave);
            this.txtDsRow.KeyDown += (s, e) => HandleEnterKey(s, e, txtDsRow_Leave);

            this.txtHQCTLU.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtHQCTLD.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtHCTLUA.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtLowChordElevation.KeyDown += (s, e) => HandleEnterKey(s, e);
            this.txtAccel.KeyDown += (s, e) => HandleEnterKey(s, e);

            // Enter in the multiplier box re-shows its type-specific tooltip.
            this.txtHCTLDA.KeyDown += (s, e) => HandleEnterKey(s, e, txtMultiplier_Enter);
        }
        private void frmBcStructure_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        private void frmBcStructure_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the default help from also appearing.
            hlpevent.Handled = true;  //Prevent default help
        }
        private void cbxTimeCTL_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // DataIndex is written only when the user changes the picker; changes made by code
            // while binding leave the group untouched. The snapshots button is refreshed in every
            // case.
            if (m_group != null && this.cbxTimeControlRules.Focused)
            {
                m_group.Options.TimeControl.DataIndex = this.cbxTimeControlRules.SelectedIndex;
            }
            UpdateHFSnapshotsButton();
        }
        /// <summary>
        /// Like btnAllTimeCTL_Click, but it does not touch the group's reference cell.
        /// </summary>
        private void btnAllTimeControl_Click(object sender, System.EventArgs e)
        {
            if (m_group != null)
            {
                m_group.Options.TimeControl.Type = this.cbxTimeControlOption.SelectedIndex;
                m_group.Options.TimeControl.DataIndex = this.cbxTimeControlRules.SelectedIndex;
            }
        }
    }
}
