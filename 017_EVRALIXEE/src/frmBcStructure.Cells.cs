/*
 * Backs the cell editing part of the structure boundary dialog: it fills combo boxes with control
 * series or rules and with hydraulic structures or rating tables, copies the on-screen values into
 * the current cell, and adds or removes cells in the group. The methods share m_model, the group
 * being edited (m_group), the cell on screen (m_cell) and the isLoading flag. UpdateCell is called
 * before the current cell changes (add, remove, remove all, OK) so that edits to the outgoing cell
 * are stored first. In each combo box filled here, position 0 holds the none item. Stored indices
 * follow that layout, so a table id of k picks FLOWTABLE[k-1] or HYDSTR[k-1].
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : frmBase
    {
        /// <summary>
        /// Bind QCTL Rule or Series based on Control Option, Rules or Series
        /// </summary>
        private void BindQCRuleOrSeries()
        {
            // Bind timectl and qctl series based on timectl control option
            if (cbxTimeControlOption.SelectedIndex == (int)ControlType.TimeSeriesLinear || cbxTimeControlOption.SelectedIndex == (int)ControlType.TimeSeriesBlock)
            {
                // Bind all control data series
                cbxTimeControlRules.Items.Clear();
                cbxTimeControlRules.Items.Add(NoneSeriesItem);
                foreach (ControlDataSeries cds in m_model.QCTLSER)
                {
                    var cbxItem = new EVRALIX.Common.ComboboxItem();
                    cbxItem.Text = cds.Name;
                    cbxItem.Value = cds.ID;
                    cbxTimeControlRules.Items.Add(cbxItem);
                }

                // Select time control series
                if (m_group != null && MathHelpers.IsBetween(m_group.Options.TimeControl.DataIndex, 0, m_model.QCTLSER.Count))
                {
                    // Detaching the handler while the saved index is restored keeps
                    // cbxTimeCTL_SelectedIndexChanged from reacting as if the user had changed the
                    // choice. It is reattached right after.
                    cbxTimeControlRules.SelectedIndexChanged -= new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                    cbxTimeControlRules.SelectedIndex = m_group.Options.TimeControl.DataIndex;
                    cbxTimeControlRules.SelectedIndexChanged += new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                }
            }
            else if (cbxTimeControlOption.SelectedIndex == (int)ControlType.Upstream || cbxTimeControlOption.SelectedIndex == (int)ControlType.Difference)
            {
                // Rules are listed by name, and each item's Value is the name rather than an ID.
                // Null entries in the list are skipped, so no item is added for them.
                List<ControlRules> rules = m_model.QCTRULES;
                cbxTimeControlRules.Items.Clear();
                cbxTimeControlRules.Items.Add(NoneSeriesItem);

                if (rules != null)
                {
                    foreach (ControlRules cr in rules)
                    {
                        if (cr != null)
                        {
                            var cbxItem = new EVRALIX.Common.ComboboxItem();
                            cbxItem.Text = cr.Name ?? string.Empty;
                            cbxItem.Value = cr.Name ?? string.Empty;
                            cbxTimeControlRules.Items.Add(cbxItem);
                        }
                    }
                }

                // Select time control series
                if (m_group != null && rules != null && MathHelpers.IsBetween(m_group.Options.TimeControl.DataIndex, 0, rules.Count))
                {
                    // DataIndex is used directly as the combo box position, with 0 meaning the
                    // none item. That matches how UpdateTimeCTLAndControl stores SelectedIndex.
                    cbxTimeControlRules.SelectedIndexChanged -= new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                    cbxTimeControlRules.SelectedIndex = m_group.Options.TimeControl.DataIndex;
                    cbxTimeControlRules.SelectedIndexChanged += new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                }
            }

            // For control options other than the four handled above, the rules list is left as it
            // was, and only the snapshots button state is refreshed.
            UpdateHFSnapshotsButton();
        }

        /// <summary>
        /// Bind Series combobox based on FlowControlType
        /// </summary>
        private void BindSeriesCombobox()
        {
            // The list is cleared and reseeded with the none item before the type check. If no
            // flow control type is selected, the box is left holding only none.
            cbxTable.Items.Clear();
            cbxTable.Items.Add(NoneSeriesItem);

            if (cbxFlowControlType.SelectedValue is not EVRALIX.EFDC.BoundaryConditions.FlowControlType type) return;

            // Bind hydraulic structures based on HCTLU option and sturcture type

            bool ratingTableType = IsRatingTableType(type);
            if (!ratingTableType)
            {
                // Bind all structures
                List<EVRALIX.Common.ComboboxItem> hydStructItems = [];
                foreach (HydraulicStructure hydStruct in m_model.HYDSTR)
                {
                    // Only structures whose control data has the same numeric structure type as
                    // the selected flow control type are offered. Structures without control data
                    // are skipped.
                    if (hydStruct.ControlData != null && hydStruct.ControlData.StructureType == (int)type)
                    {
                        var cbxItem = new EVRALIX.Common.ComboboxItem
                        {
                            Text = hydStruct.ControlData?.Name?.Trim() ?? string.Empty,
                            Value = hydStruct.ControlData?.ID
                        };
                        cbxTable.Items.Add(cbxItem);
                        // hydStructItems mirrors the items added after the none entry, so a
                        // position in this list plus one is the combo box position.
                        hydStructItems.Add(cbxItem);
                    }
                }

                // Select hydraulic structure assigned to the cell
                if (m_cell != null
                    && m_model.HYDSTR.Count > 0
                    && MathHelpers.IsBetween(m_cell.Options.TableControlId, 1, m_model.HYDSTR.Count))
                {
                    // TableControlId is 1-based into the full HYDSTR list, not into the filtered
                    // items. The structure is matched back by its trimmed name. For example, id 3
                    // reads HYDSTR[2]; if that name is the second matching item (index 1), the box
                    // selects position 2. With duplicate names, the first match wins.
                    string structName = m_model.HYDSTR[m_cell.Options.TableControlId - 1].ControlData?.Name?.Trim() ?? string.Empty;
                    int index = hydStructItems.FindIndex(i => i.Text.Equals(structName));
                    cbxTable.SelectedIndex =
                        (index >= 0 && (index + 1) < cbxTable.Items.Count) ?
                        index + 1 : 0;
                }
                else
                {
                    // If no current cell exists, or its id is out of range, the none entry is
                    // selected.
                    cbxTable.SelectedIndex = 0;
                }
            }
            else
            {
                // Bind all rating tables. The passing selection of none is not stored in the cell
                // (UpdateCell), or the restore below would read 0.
                cbxTable.SelectedIndexChanged -= new EventHandler(cbxSeries_SelectedIndexChanged);
                // Items were just reset to the single none entry, so position 0 is valid here.
                cbxTable.SelectedIndex = 0;
                cbxTable.SelectedIndexChanged += new EventHandler(cbxSeries_SelectedIndexChanged);
                if (m_model.FLOWTABLE != null)
                {
                    foreach (LookupTableDataSeries dataSeries in m_model.FLOWTABLE)
                    {
                        cbxTable.Items.Add(new EVRALIX.Common.ComboboxItem
                        {
                            Text = dataSeries.Name,
                            Value = dataSeries.ID,
                        });
                    }

                    // Select rating table assigned to the cell
                    if (m_cell != null
                        && m_model.FLOWTABLE.Count > 0
                        && m_cell.Options.TableControlId >= 0
                        && m_cell.Options.TableControlId < cbxTable.Items.Count)
                    {
                        // For rating tables, TableControlId is the combo box position itself: 0 is
                        // none and k is FLOWTABLE[k-1]. UpdateCell stores it the same way.
                        cbxTable.SelectedIndex = m_cell.Options.TableControlId;
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in a set order: empty group, group QA, time control copy, field validation
        /// and cell update, then unique name. Each failure sets DialogResult to None so the dialog
        /// stays open with the user's input intact.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_group.Cells.Count == 0)
            {
                SystemHelpers.DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                this.DialogResult = DialogResult.None;
                return;
            }

            // Check group settings
            if (!GroupQACheck())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // Update time control on current cell
            UpdateTimeCTLAndControl();

            // Update current cell
            if (!CheckValidData())
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            UpdateCell();

            // Update group name
            string name = txtGroupName.Text.Trim();

            // The group's own ID is passed so that keeping its current name does not count as a
            // clash.
            if (m_model.BoundaryConditionRepository.IsGroupNameExists(BoundaryType.STRUCTURE, name, m_group.Options.ID))
            {
                SystemHelpers.DialogService.Show($"A boundary group named '{name}' already exists. Please use a unique name.", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                DialogResult = DialogResult.None;
                return;
            }

            m_group.Options.Name = name;
            m_group.Options.AutoMaskControl = chkStd_Masks.Checked ? 1 : 0;

            // Update boundary group type
            m_group.Type = BoundaryType.STRUCTURE;

            // Update type and flow multiplier in group settings
            if (cbxFlowControlType.SelectedValue is EVRALIX.EFDC.BoundaryConditions.FlowControlType type)
                m_group.Options.Option = (int)type;
            if (cbxFlowMultiplier.SelectedValue is EVRALIX.EFDC.BoundaryConditions.BoundaryFlowMultiplier flowMultiplier)
                m_group.Options.FlowMultiplier = (int)flowMultiplier;

            // The number of physics equations is set to the count of every hydraulic structure in
            // the model, not just those used by this group.
            m_model.JsonInputData.boundary_conditions.structurebc.PhysicEquations.NumberOfEquations = m_model.HYDSTR.Count;

            if (cbxFlowControlType.SelectedValue is EVRALIX.EFDC.BoundaryConditions.FlowControlType ctlType)
            {
                if (ctlType == EVRALIX.EFDC.BoundaryConditions.FlowControlType.Lock)
                {
                    // SaveNavigationLock is also reached from UpdateCell for the lock type, so on
                    // OK it can run twice.
                    SaveNavigationLock();
                }
            }

            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// m_cell is cleared first. UpdateCell returns false when m_cell is null, so any handler
        /// that runs UpdateCell while these controls are reset cannot write the blank values into a
        /// cell.
        /// </summary>
        private void ResetCellData()
        {
            m_cell = null;
            cbxTimeControlOption.SelectedIndex = 0;
            txtCellCount.Text = "0";
            txtUsIdx.Text = "";
            txtUsRow.Text = "";
            txtUsCol.Text = "";
            txtUsDepth.Text = "NA";
            txtUsBottom.Text = "NA";
            txtDsIdx.Text = "";
            txtDsRow.Text = "";
            txtDsCol.Text = "";
            txtDsDepth.Text = "NA";
            txtDsBottom.Text = "NA";
            txtHQCTLU.Text = "0";
            txtHQCTLD.Text = "0";
            txtQCTLMU.Text = "0";
            txtHCTLUA.Text = "0";
            txtHCTLDA.Text = "0";
            txtAccel.Text = "";
            txtLowChordElevation.Text = "0";
            txtMinimumNumberTimeStep.Text = "0";
            cbxTable.SelectedIndex = 0;
        }

        /// <summary>
        /// A blank box passes; only text that is present but not an integer fails. For example,
        /// "12a" in the upstream column fails. The checks run upstream index, column, row, then
        /// downstream, and only the first failing box gets focus.
        /// </summary>
        private bool CheckValidData()
        {
            int result;
            if (txtUsIdx.Text.Trim() != "" && !int.TryParse(txtUsIdx.Text, out result))
            {
                txtUsIdx.Focus();
                return false;
            }
            else if (txtUsCol.Text.Trim() != "" && !int.TryParse(txtUsCol.Text, out result))
            {
                txtUsCol.Focus();
                return false;
            }
            else if (txtUsRow.Text.Trim() != "" && !int.TryParse(txtUsRow.Text, out result))
            {
                txtUsRow.Focus();
                return false;
            }
            else if (txtDsIdx.Text.Trim() != "" && !int.TryParse(txtDsIdx.Text, out result))
            {
                txtDsIdx.Focus();
                return false;
            }
            else if (txtDsCol.Text.Trim() != "" && !int.TryParse(txtDsCol.Text, out result))
            {
                txtDsCol.Focus();
                return false;
            }
            else if (txtDsRow.Text.Trim() != "" && !int.TryParse(txtDsRow.Text, out result))
            {
                txtDsRow.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false without writing anything when validation fails, when there is no current
        /// cell, or while the form is loading. It also returns false when neither side has all of
        /// index, row and column as integers. For example, upstream 5/3/blank with an empty
        /// downstream side changes nothing.
        /// </summary>
        private bool UpdateCell()
        {
            var CheckValidDataResult = CheckValidData();
            if (!CheckValidDataResult || m_cell == null || isLoading) { return false; }

            int result;
            bool upstreamCellIndicesSet;
            bool downstreamCellIndicesSet;

            upstreamCellIndicesSet = int.TryParse(txtUsIdx.Text, out result) && int.TryParse(txtUsRow.Text, out result) && int.TryParse(txtUsCol.Text, out result);

            downstreamCellIndicesSet = int.TryParse(txtDsIdx.Text, out result) && int.TryParse(txtDsRow.Text, out result) && int.TryParse(txtDsCol.Text, out result);

            if (upstreamCellIndicesSet == false && downstreamCellIndicesSet == false)
            {
                return false;
            }

            // Update upstream and downstream cells
            var upstreamRow = 0;
            var upstreamCol = 0;
            var downstreamRow = 0;
            var downstreamCol = 0;
            if (string.IsNullOrWhiteSpace(txtUsRow.Text) == false)
            {
                if (int.TryParse(txtUsRow.Text, out var row))
                {
                    upstreamCol = txtUsCol.Text.ParseInt();
                }
                else
                {
                    SystemHelpers.DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    txtUsIdx.Focus();
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(txtUsCol.Text) == false)
            {
                if (int.TryParse(txtUsCol.Text, out var col))
                {
                    upstreamRow = txtUsRow.Text.ParseInt();
                }
                else
                {
                    SystemHelpers.DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    txtUsIdx.Focus();
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(txtDsRow.Text) == false)
            {
                if (int.TryParse(txtDsRow.Text, out var row))
                {
                    downstreamCol = txtDsCol.Text.ParseInt();
                }
                else
                {
                    SystemHelpers.DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    txtDsIdx.Focus();
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(txtDsCol.Text) == false)
            {
                if (int.TryParse(txtDsCol.Text, out var col))
                {
                    downstreamRow = txtDsRow.Text.ParseInt();
                }
                else
                {
                    SystemHelpers.DialogService.Show(Constants.InvalidNumericValue, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    txtDsIdx.Focus();
                    return false;
                }
            }
            // These setters take the column first, then the row.
            m_cell.SetUpstreamCellIndices(upstreamCol, upstreamRow);
            m_cell.SetDownstreamCellIndices(downstreamCol, downstreamRow);

            // Update BoundaryCell
            m_cell.Options.Upstream.OffsetHead = txtHQCTLU.Text.ParseTo<float>();
            // FlowSplit is taken from the QCTLMU box here for every type. The rating table branch
            // writes it again from the same box.
            m_cell.Options.FlowSplit = txtQCTLMU.Text.ParseTo<float>();

            m_cell.Options.Downstream.OffsetHead = txtHQCTLD.Text.ParseTo<float>();

            m_cell.Options.LowChord.Elevation = txtLowChordElevation.Text.ParseTo<float>();
            m_cell.Options.LowChord.MinNumberTimestepAbove = txtMinimumNumberTimeStep.Text.ParseTo<int>();

            // Update Hydtable
            if (cbxFlowControlType.SelectedValue is not EVRALIX.EFDC.BoundaryConditions.FlowControlType type)
            {
                return false;
            }

            // The flow control type is written to the group here too, so it takes effect on the
            // group even before OK.
            m_group.Options.Option = (int)type;
            bool ratingTableType = IsRatingTableType(type);
            int index = cbxTable.SelectedIndex;
            if (ratingTableType)
            {
                // Position 0 is none, so position k edits FLOWTABLE[k-1]. These three values are
                // stored on the shared table series, not on the cell, so every cell that uses the
                // same table sees them.
                if (m_model.FLOWTABLE != null && m_model.FLOWTABLE.Count > 0 && index > 0 && index <= m_model.FLOWTABLE.Count)
                {
                    var rtableDataSeries = m_model.FLOWTABLE[index - 1];
                    rtableDataSeries.HCTLUA = txtHCTLUA.Text.ParseTo<double>();
                    rtableDataSeries.HCTLDA = txtHCTLDA.Text.ParseTo<double>();
                    rtableDataSeries.AQCTL = txtAccel.Text.ParseTo<double>();
                }

                // The combo box position is stored as is, including 0 for none, so
                // BindSeriesCombobox can restore it directly.
                m_cell.Options.TableControlId = index;
                if (type == EVRALIX.EFDC.BoundaryConditions.FlowControlType.Lock)
                {
                    SaveNavigationLock();
                }

                // Update Qctlmu
                m_cell.Options.FlowSplit = txtQCTLMU.Text.ParseTo<float>();
            }
            else
            {
                // The structure is found again by type and by an ordinal match of its trimmed name
                // against the box text. The result is stored 1-based, with 0 when nothing matches
                // or none is selected. For example, a match at HYDSTR[4] stores 5, which
                // BindSeriesCombobox reads back as HYDSTR[4].
                int resultIndex = m_model.HYDSTR.FindIndex(item => item.ControlData != null && item.ControlData.StructureType == (int)type && string.Equals(item.ControlData.Name?.Trim() ?? string.Empty, cbxTable.Text, StringComparison.Ordinal));
                m_cell.Options.TableControlId = resultIndex == -1 ? 0 : (resultIndex + 1);

                // Update ds
                m_cell.Options.DischargeDistributionFactor = txtQCTLMU.Text.ParseTo<float>();
            }

            return true;
        }

        private void btnCellAdd_Click(object sender, EventArgs e)
        {
            // The outgoing cell and the time control are saved before the form is cleared for the
            // new cell.
            UpdateCell();
            UpdateTimeCTLAndControl();

            ResetCellData();
            // The count is set one higher because the new cell is added to the group below.
            txtCellCount.Text = string.Format("{0}", m_group.Cells.Count + 1);

            // The new ID is one above the largest structure cell ID in the repository's structure
            // groups, which keeps it from clashing with existing cells.
            m_cell = new BcStructCell(m_model, m_group)
            {
                ID = m_model.BoundaryConditionRepository.GetMaxCellIDInGroupByType<BcStructCell>(m_model.BoundaryConditionRepository.BcGroupStruct) + 1,
                Type = BoundaryType.STRUCTURE,
            };
            // set cell[LLCHOPT] to 1
            m_cell.Options.LowChord.MinNumberTimestepAbove = 1;

            // Every series index reachable through the new cell's group is reset to 0. This
            // changes group-level settings, not only the new cell.
            foreach (var key in m_cell.Group.Options.SeriesIndices.Keys.ToList())
            {
                m_cell.Group.Options.SeriesIndices[key] = 0;
            }

            m_group.Cells.Add(m_cell);
            // Maximum is raised before Value is set, so the new value is within range. Minimum
            // becomes 1 once the group has its first cell, since it is 0 while the group is empty.
            hsbCell.Maximum = m_group.Cells.Count;

            if (m_group.Cells.Count == 1)
            {
                hsbCell.Minimum = 1;
            }

            hsbCell.Value = m_group.Cells.Count;

            // Tracks the scroll position the form last showed.
            previousHsbCell = hsbCell.Value;

            // bind qctl series and timectl schedule
            if (cbxTimeControlRules.Items.Count > 0)
            {
                cbxTimeControlRules.SelectedIndex = 0;
            }

            changeTimeControl();

            this.txtCellNum.Text = string.Format("{0}", m_group.Cells.Count);
            // The default for the HCTLDA box is an even share across the cells. For example, four
            // cells give 0.25.
            var share = 1.0F / m_group.Cells.Count;
            txtHCTLDA.Text = share.ToString();

            txtUsIdx.Focus();
        }

        /// <summary>
        /// The time control option and its series or rule position are stored on the group, not on
        /// the cell. Both are raw combo box indices, and BindQCRuleOrSeries restores them as
        /// positions.
        /// </summary>
        private void UpdateTimeCTLAndControl()
        {
            // update current cell time control data
            if (m_group != null)
            {
                m_group.Options.TimeControl.Type = cbxTimeControlOption.SelectedIndex;

                m_group.Options.TimeControl.DataIndex = cbxTimeControlRules.SelectedIndex;
            }
        }

        private void btnCellRemove_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.DialogResult.Yes == SystemHelpers.DialogService.Show(Constants.CurrentCellDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                // The cell is saved before it is removed. After removal the first remaining cell
                // is shown, or the form is cleared if none remain.
                UpdateCell();
                UpdateTimeCTLAndControl();

                m_group.Cells.Remove(m_cell);
                if (m_group.Cells.Count > 0)
                {
                    m_cell = m_group.Cells[0];
                    hsbCell.Minimum = 1;
                    hsbCell.Maximum = m_group.Cells.Count;
                    txtCellCount.Text = m_group.Cells.Count.ToString();

                    ShowBoundaryCell(true);
                }
                else
                {
                    this.txtCellNum.Text = "0";
                    this.ResetCellData();
                    ShowBoundaryCell(true);
                }

                if (m_group.Cells.Count == 0)
                {
                    // With no cells, both bounds of the scroll bar drop to 0, matching the empty
                    // state that btnCellAdd_Click checks for.
                    hsbCell.Maximum = 0;
                    hsbCell.Minimum = 0;
                }
            }
        }

        private void btnCellRemoveAll_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.DialogResult.Yes == SystemHelpers.DialogService.Show(Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                // Unlike single removal, this path does not copy the time control settings to the
                // group before the cells are cleared.
                UpdateCell();
                m_group.Cells.Clear();
                this.txtCellNum.Text = "0";
                this.ResetCellData();
                ShowBoundaryCell(true);

                // disable hScrollBar
                hsbCell.Maximum = 0;
                hsbCell.Minimum = 0;
            }
        }

        private EVRALIX.EFDC.BoundaryConditions.FlowControlType GetSelectedFlowControlType()
        {
            // When no typed value is selected, the enum value 0 is returned.
            if (cbxFlowControlType.SelectedValue is not EVRALIX.EFDC.BoundaryConditions.FlowControlType type) { return 0; }
            return type;
        }

        /// <summary>
        /// Sets the baseline visibility. The type-specific handlers below only turn controls on, so
        /// hiding them for other types relies on this reset.
        /// </summary>
        private void ResetDefaultUI()
        {
            lblHCTLUA.Visible = true;
            txtHCTLUA.Visible = true;
            lblHCTLDA.Visible = false;
            txtHCTLDA.Visible = false;
            lblAccel.Visible = false;
            txtAccel.Visible = false;
            lblLowChordElevation.Visible = false;
            txtLowChordElevation.Visible = false;
            btnLowChordEAll.Visible = false;
            lblMinimumNumberTimeStep.Visible = false;
            txtMinimumNumberTimeStep.Visible = false;
            groupBoxHLE.Visible = false;
        }

        private void HandleFlowSplit(EVRALIX.EFDC.BoundaryConditions.FlowControlType type)
        {
            // Only the type whose numeric value is -2 shows the split box and Set button. Every
            // other type hides them.
            bool isFlowSplitType = (int)type == -2;
            lblQCTLMU.Visible = isFlowSplitType;
            txtQCTLMU.Visible = isFlowSplitType;
            btnSet.Visible = isFlowSplitType;
        }

        private void HandleLowChord(EVRALIX.EFDC.BoundaryConditions.FlowControlType type)
        {
            if (type != EVRALIX.EFDC.BoundaryConditions.FlowControlType.FlowderivedfromUpstreamDepthwithLowChord &&
                type != EVRALIX.EFDC.BoundaryConditions.FlowControlType.FlowderivedfromElevationDifferencewithLowChord)
            {
                return;
            }

            // This method only shows controls and never hides them. The stored low chord values
            // load only when a current cell exists.
            lblLowChordElevation.Visible = true;
            txtLowChordElevation.Visible = true;
            lblMinimumNumberTimeStep.Visible = true;
            txtMinimumNumberTimeStep.Visible = true;
            btnLowChordEAll.Visible = true;

            if (m_cell != null)
            {
                txtLowChordElevation.Text = m_cell.Options.LowChord.Elevation.ToString();
                txtMinimumNumberTimeStep.Text = m_cell.Options.LowChord.MinNumberTimestepAbove.ToString();
            }
        }

        private void HandleNavigationLock(EVRALIX.EFDC.BoundaryConditions.FlowControlType type)
        {
            if (type != EVRALIX.EFDC.BoundaryConditions.FlowControlType.Lock) return;

            toolTipBCStructure.SetToolTip(txtHCTLDA, "nothing");

            BindLockWRGroups();
            if (m_cell != null)
            {
                // The transit time and dynamic flow setting come from the group's navigation lock
                // options, not from the cell.
                txtTransit.Text = m_group.Options.NavigationLock.TransitionTime.ToString();
            }

            chkDynamicFlows.Checked = m_group.Options.NavigationLock.UseDynamicFlows;

            // Refreshing the dependent controls after the checkbox is set keeps them in step with
            // the loaded setting.
            UpdateDynamicFlowControls();
        }
    }
}
