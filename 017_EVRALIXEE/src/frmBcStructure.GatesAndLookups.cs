/*
 * Handles the navigation lock and hydraulic structure settings of the boundary structure form. It
 * binds the withdrawal/return group list, saves the dynamic flow settings, and shows or hides head
 * lookup fields and equation text when the flow control type changes. For lock groups it finds the
 * linked control series and looks in one drive column for each change from closed to open. Each
 * opening time becomes a high frequency snapshot period, padded by lead and lag minutes, and
 * overlapping periods in the model list are merged. Leave handlers keep the upstream and
 * downstream index, column and row boxes in step with the model grid, and GroupQACheck checks the
 * nonzero stored coordinates of each cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Data;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.RunControl;
using EVRALIX.Data.InputDataModels.Linkages;
using EVRALIX.EFDC.BoundaryConditions;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : EVRALIX.Common.frmBase
    {

        /// <summary>
        /// Fills the lock's withdrawal/return group combo box, with a none entry of value 0 first,
        /// and selects the entry whose group Index matches the stored series id. If no group
        /// matches, for example when the stored id is 0 or the group was removed, the none entry
        /// stays selected. When the model or repository is null, only the none entry is listed.
        /// </summary>
        private void BindLockWRGroups()
        {
            var selectedId = m_group.Options.NavigationLock.WithdrawalReturnSeriesId;
            cbxDynFlowWRGrp.Items.Clear();
            cbxDynFlowWRGrp.Items.Add(new ComboboxItem(Constants.NONE_SERIES_NAME, 0));
            // Selecting index 0 before the loop makes none the fallback choice; a later match in
            // the loop overrides it.
            cbxDynFlowWRGrp.SelectedIndex = 0;

            foreach (var wrGroup in m_model?.BoundaryConditionRepository?.BcGroupWR ?? Enumerable.Empty<WithdrawalReturnBcGroup>())
            {
                // Items.Add returns the position of the new item, so idx can be used to select it
                // when its Index matches.
                var idx = cbxDynFlowWRGrp.Items.Add(new ComboboxItem(wrGroup.Options.Name, wrGroup.Index));
                if (wrGroup.Index == selectedId)
                    cbxDynFlowWRGrp.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// Gives back the Value of the selected ComboboxItem cast to int, or 0 when nothing is
        /// selected or the item is not a ComboboxItem. The value 0 matches the none entry added by
        /// BindLockWRGroups.
        /// </summary>
        private int SelectedLockWRGroupId()
        {
            return (cbxDynFlowWRGrp.SelectedItem is ComboboxItem ci) ? (int)ci.Value : 0;
        }

        /// <summary>
        /// Enables the transit time box, the group combo box and their labels only while dynamic
        /// flows are checked, so these inputs cannot be edited for a lock that does not use them.
        /// </summary>
        private void UpdateDynamicFlowControls()
        {
            bool enabled = chkDynamicFlows.Checked;
            label14.Enabled = enabled;
            txtTransit.Enabled = enabled;
            label22.Enabled = enabled;
            cbxDynFlowWRGrp.Enabled = enabled;
        }

        private void chkDynamicFlows_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDynamicFlowControls();
        }

        /// <summary>
        /// Copies the dynamic flow input (enable flag, transition time, and the
        /// selected withdrawal/return-flow group) into the navigation lock options.
        /// </summary>
        private void SaveNavigationLock()
        {
            var nav = m_group.Options.NavigationLock;
            bool enabled = chkDynamicFlows.Checked;
            nav.UseDynamicFlows = enabled;
            // When dynamic flows are off, the group id and transition time are written as 0 rather
            // than left at earlier values, so a disabled lock keeps no stale link.
            nav.WithdrawalReturnSeriesId = enabled ? SelectedLockWRGroupId() : 0;
            nav.TransitionTime = enabled ? Parse.ParseFltSafe(txtTransit.Text) : 0f;
        }

        /// <summary>
        /// The control data series whose zero values indicate a closed gate, or null when this group
        /// is not a navigation lock linked to a control series.
        /// </summary>
        private ControlDataSeries GetGateOpeningSeries()
        {
            // Returns null when there is no control series list or no group, so callers such as
            // UpdateHFSnapshotsButton can just test for null.
            if (m_model?.QCTLSER == null || m_group == null) return null;

            // Only the Lock control type can have a gate opening series.
            if (!(cbxFlowControlType.SelectedValue is FlowControlType type) || type != FlowControlType.Lock)
                return null;

            // Time control options 1 and 4 take the series from the rules combo box on screen;
            // every other option uses the DataIndex already stored in the group. Either way the
            // index is 1-based: an index of 3 returns QCTLSER[2], and 0 means no series.
            int timeSeriesIdx = (cbxTimeControlOption.SelectedIndex == 4 || cbxTimeControlOption.SelectedIndex == 1)
                ? cbxTimeControlRules.SelectedIndex : m_group.Options.TimeControl.DataIndex;
            // Rejects indexes below 1, such as the 0 used for none, and indexes past the end of
            // the list, so the subtraction below cannot go out of range.
            if (timeSeriesIdx < 1 || timeSeriesIdx > m_model.QCTLSER.Count) return null;

            return m_model.QCTLSER[timeSeriesIdx - 1];
        }

        /// <summary>
        /// Creation only requires a linked gate opening series; the snapshot options dialog opens
        /// after the button is clicked so the user can adjust the interval.
        /// </summary>
        private void UpdateHFSnapshotsButton()
        {
            btnCreateHFSnapshots.Enabled = GetGateOpeningSeries() != null;
        }

        /// <summary>
        /// Treats a value as open only when it is greater than EPSILON6. Zero, tiny round-off
        /// values and negative values all count as closed.
        /// </summary>
        private static bool IsGateOpen(double value)
        {
            return value > Constants.EPSILON6;
        }

        /// <summary>
        /// True when the control series toggles between gate open and closed states at this drive column.
        /// </summary>
        private static bool TogglesGateOpening(ControlDataSeries series, int col, int rows)
        {
            // Two flags record whether each state has been seen. The scan stops at the first row
            // where both have been seen. For example, values 0, 0, 1 return true at row 2, and
            // all-zero or all-open columns return false.
            bool isOpen = false;
            bool isClosed = false;

            for (int row = 0; row < rows; row++)
            {
                if (IsGateOpen(series.Values[row, col])) isOpen = true;
                else isClosed = true;

                if (isOpen && isClosed)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the drive column whose values alternate between gate closed and open states.
        /// Columns 0, 1 and 4 are checked, preferring those defined as drivers.
        /// </summary>
        private static int GateOpeningColumn(ControlDataSeries series)
        {
            // -1 means no usable column, and FindGateOpenings then returns an empty list.
            if (series.Values == null) return -1;

            // Limits the columns to both the declared ColCnt and the real array width, so a ColCnt
            // larger than the array cannot index past it.
            int cols = Math.Min(series.ColCnt, series.Values.GetLength(1));
            int rows = RowCount(series);

            // Drive columns with their input type flags
            var preferred = new[] { (Col: 0, InType: 1), (Col: 1, InType: 2), (Col: 4, InType: 16) };
            foreach (var driver in preferred)
            {
                if (driver.Col >= cols) continue;

                // A column counts as a defined driver when its MiscData entry is positive or its
                // bit is set in InType. For example, InType 2 marks column 1 even if MiscData is
                // null.
                bool driverDefined = (series.MiscData != null && driver.Col < series.MiscData.Length && series.MiscData[driver.Col] > 0f)
                    || (series.InType & driver.InType) != 0;

                // In the first pass a column must be both a defined driver and toggle between open
                // and closed, so a marked driver is picked before an unmarked column that also
                // toggles.
                if (driverDefined && TogglesGateOpening(series, driver.Col, rows))
                    return driver.Col;
            }

            // Fall back to any column toggling between closed and open
            foreach (var driver in preferred)
            {
                // The second pass drops the driver test and takes the first candidate, in the
                // order 0, 1, 4, that toggles at all.
                if (driver.Col < cols && TogglesGateOpening(series, driver.Col, rows))
                    return driver.Col;
            }

            return -1;
        }

        /// <summary>
        /// Takes the smallest of RowCnt, the length of Times and the row count of Values, so every
        /// row below the result has both a time and a value. Returns 0 when either array is null.
        /// </summary>
        private static int RowCount(ControlDataSeries series)
        {
            if (series.Times == null || series.Values == null) return 0;
            return Math.Min(series.RowCnt, Math.Min(series.Times.Length, series.Values.GetLength(0)));
        }

        /// <summary>
        /// Records the time of each row where the chosen column goes from closed to open. For
        /// values 0, 0, 1, 1, 0, 1 at times t0 to t5, the openings are t2 and t5.
        /// </summary>
        private static List<double> FindGateOpenings(ControlDataSeries series)
        {
            var openingTimes = new List<double>();
            int col = GateOpeningColumn(series);
            if (col < 0) return openingTimes;

            int rows = RowCount(series);
            // wasOpen starts false, so a series that is open at its first row counts that row's
            // time as an opening.
            bool wasOpen = false;
            for (int row = 0; row < rows; row++)
            {
                bool isOpen = IsGateOpen(series.Values[row, col]);
                if (isOpen && !wasOpen)
                    openingTimes.Add(series.Times[row]);

                // Tracking the previous state means a run of open rows adds only its first time,
                // not one entry per row.
                wasOpen = isOpen;
            }

            return openingTimes;
        }

        /// <summary>
        /// Prompts for snapshot interval (minutes), start lead time (minutes, defaults to the
        /// lock transit time), and start lag time (minutes). The values are kept for the
        /// session and reused as the defaults for later snapshot creation.
        /// </summary>
        private bool GetHFSnapshotOptions(int openingCount, float transitMinutes,
            out float interval, out float leadMinutes, out float lagMinutes)
        {
            // The out values are set to zero first, so they are defined even when the dialog is
            // cancelled or rejected.
            interval = leadMinutes = lagMinutes = 0f;

            // Uses the session interval if there is one. Otherwise it uses one tenth of the
            // transit minutes, rounded to 2 decimals and never below 0.1. For example, 15 minutes
            // gives 1.5, 0.5 minutes gives 0.05 and then 0.1, and no transit time gives 1.0.
            float sessionInterval = HighFreqSnapshots.SessionInterval ?? (transitMinutes > 0f
                ? (float)Math.Max(0.1, Math.Round(transitMinutes / 10.0, 2)) : 1.0f);
            float sessionLead = HighFreqSnapshots.SessionLeadMinutes ?? transitMinutes;

            var gen_opt = new Generic_Options();
            gen_opt.Caption = "High Frequency Snapshot Options";
            gen_opt.RowCount = 3;
            gen_opt.ShowValue(0, "Snapshot Interval (minutes):", sessionInterval, "",
                "Time between the high frequency snapshots written around each gate opening.");
            gen_opt.ShowValue(1, "Lead Time Before Gate Opening (minutes):", sessionLead, "",
                $"Time included before each of the {openingCount} gate opening(s).  Defaults to the lock fill/drain time.");
            gen_opt.ShowValue(2, "Lag Time After Gate Opening (minutes):", HighFreqSnapshots.SessionLagMinutes, "",
                "Time included after each gate opening.");

            var frmOptionView = new frmOptionView(gen_opt);
            Utilities.SetControlCenter(this, frmOptionView);
            // Cancelling returns false and leaves the session values unchanged.
            if (frmOptionView.ShowDialog(this) != DialogResult.OK)
                return false;

            gen_opt.GetValue(0, out interval);
            gen_opt.GetValue(1, out leadMinutes);
            gen_opt.GetValue(2, out lagMinutes);

            // A zero or negative interval is refused with a message, because periods need a
            // positive spacing between snapshots. The session values are not saved in this case.
            if (interval <= 0f)
            {
                SystemHelpers.DialogService.Show("The snapshot interval must be greater than zero.  No snapshots created.", EE_Config.ApplicationName());
                return false;
            }

            // Negative lead or lag values are raised to 0 instead of being rejected, so a period
            // never starts after or ends before its opening.
            leadMinutes = Math.Max(0f, leadMinutes);
            lagMinutes = Math.Max(0f, lagMinutes);

            // The accepted values are stored as session defaults, so the next click starts from
            // them instead of the transit-based defaults.
            HighFreqSnapshots.SessionInterval = interval;
            HighFreqSnapshots.SessionLeadMinutes = leadMinutes;
            HighFreqSnapshots.SessionLagMinutes = lagMinutes;
            return true;
        }

        /// <summary>
        /// Adds snapshot periods around each gate opening of the configured
        /// navigation lock, then merges any overlapping periods.
        /// </summary>
        private void btnCreateHFSnapshots_Click(object sender, EventArgs e)
        {
            ControlDataSeries series = GetGateOpeningSeries();
            if (series == null)
            {
                SystemHelpers.DialogService.Show("Assign a gate opening time series to this navigation lock group before creating snapshots.", "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The lookup is done before the options dialog, so the user is not prompted when there
            // are no openings, and the dialog text can show the opening count.
            List<double> gateOpeningTimes = FindGateOpenings(series);
            if (gateOpeningTimes.Count == 0)
            {
                SystemHelpers.DialogService.Show($"No gate openings were found in the time series '{series.Name}'.", "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The default snapshot interval uses one tenth of the lock transit time
            float transitMinutes = Parse.ParseFltSafe(txtTransit.Text, m_group.Options.NavigationLock.TransitionTime) / 60.0f;
            if (!GetHFSnapshotOptions(gateOpeningTimes.Count, transitMinutes, out float intervalMinutes,
                out float leadMinutes, out float lagMinutes))
            {
                return;
            }

            // Divides by 1440 minutes per day to get days, the unit of the series times. For
            // example, 30 minutes of lead becomes about 0.0208 days.
            double leadDays = leadMinutes / 1440.0;
            double lagDays = lagMinutes / 1440.0;

            // Only write snapshots for gate operations that occur within the run period
            EVRALIX.Data.InputDataModels.RunControl.Timing run_control = m_model.JsonInputData.RunControl.Timing;
            // When the end time is not after the start time, there is no usable run period, and no
            // opening is skipped for being outside it.
            bool hasRunPeriod = run_control.EndTime > run_control.StartTime;

            List<HighFreqPeriod> periods = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            // The overlap test uses a copy of the periods from before this click. New periods are
            // checked only against those older ones, not against each other, so close openings can
            // add overlapping periods that the merge step joins later.
            List<HighFreqPeriod> existing = new List<HighFreqPeriod>(periods);

            int created = 0;
            int outsideRunPeriod = 0;
            foreach (double gateOpeningTime in gateOpeningTimes)
            {
                double startTime = gateOpeningTime - leadDays;
                double endTime = gateOpeningTime + lagDays;

                // Series times are in model days, matching the run timing
                if (hasRunPeriod && (endTime < run_control.StartTime || startTime > run_control.EndTime))
                {
                    outsideRunPeriod++;
                    continue;
                }

                // A window that overlaps any earlier period is not added, so pressing the button
                // again on the same openings creates nothing new.
                if (!HighFreqSnapshots.AnyOverlap(existing, startTime, endTime))
                {
                    periods.Add(HighFreqSnapshots.CreatePeriod(startTime, endTime, intervalMinutes));
                    created++;
                }
            }

            string outsideMessage = outsideRunPeriod > 0
                ? $"\n{outsideRunPeriod} gate opening(s) outside of the run period were skipped."
                : string.Empty;

            if (created > 0)
            {
                // High frequency output is switched on only when at least one period was added, so
                // a click that adds nothing leaves the Enable flag as it was.
                m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable = true;

                // Merge overlapping periods
                List<HighFreqPeriod> merged = HighFreqSnapshots.MergeOverlappingPeriods(periods);
                // The count difference is taken before the list is replaced, so mergedAway is the
                // number of periods removed by merging. For example, 5 periods merged into 3 gives
                // 2.
                int mergedAway = periods.Count - merged.Count;
                // The list is cleared and refilled in place rather than replaced, so the model
                // keeps the same list instance.
                periods.Clear();
                periods.AddRange(merged);

                string message = $"Created {created} high frequency snapshot period(s) from {gateOpeningTimes.Count} gate opening(s).";
                if (mergedAway > 0)
                    message += $"\n{mergedAway} overlapping period(s) were merged.";

                SystemHelpers.DialogService.Show(message + outsideMessage, "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                SystemHelpers.DialogService.Show("No high frequency snapshot periods were created.  Existing periods already cover the gate openings of this group." + outsideMessage, "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sets the head lookup fields and equation text for the selected flow control type. Types
        /// without their own case get both upstream and downstream equations from
        /// HandleDefaultHeadLookup.
        /// </summary>
        private void HandleHeadLookup(FlowControlType type)
        {
            switch (type)
            {
                case FlowControlType.FlowderivedfromUSEleWholeChannelRC:
                case FlowControlType.FlowderivedfromUpstreamDepth:
                    // Control types based on upstream level hide the downstream table offset and
                    // show that no downstream head is needed. The low chord case below differs
                    // only by leaving BELV out of HUP.
                    SetHeadLookup(false, "HUP = HP + BELV + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]", "HDN = (Not Required)");
                    break;
                case FlowControlType.FlowderivedfromElevationDifference:
                    SetHeadLookup(true, "Delta = WSEL [Upstream] - WSEL [Downstream]");
                    break;
                case FlowControlType.FlowderivedfromUpstreamDepthwithLowChord:
                    SetHeadLookup(false, "HUP = HP + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]", "HDN = (Not Required)");
                    break;
                default:
                    HandleDefaultHeadLookup(type);
                    break;
            }
        }

        /// <summary>
        /// Always shows the upstream table offset, and shows the downstream offset only when showDA
        /// is true. With no eq2 argument, the second equation label is cleared.
        /// </summary>
        private void SetHeadLookup(bool showDA, string eq1, string eq2 = "")
        {
            lblHCTLUA.Visible = txtHCTLUA.Visible = true;
            lblHCTLDA.Visible = txtHCTLDA.Visible = showDA;
            lblHeadLookupEquation1.Text = eq1;
            lblHeadLookupEquation2.Text = eq2;
        }

        /// <summary>
        /// Unlike SetHeadLookup, this leaves the visibility of the offset boxes unchanged. It only
        /// shows the acceleration input for the flow acceleration type and sets both equation
        /// labels.
        /// </summary>
        private void HandleDefaultHeadLookup(FlowControlType type)
        {
            if (type == FlowControlType.FlowderivedfromElevDifferencewithFlowAcceleration)
            {
                lblAccel.Visible = txtAccel.Visible = true;
            }

            lblHeadLookupEquation1.Text = "HUP = HP + BELV + HQCTLU [US Cell Offset] + HCTLUA [US Table Offset]";
            lblHeadLookupEquation2.Text = "HDN = HP + BELV + HQCTLD [DS Cell Offset] + HCTLDA [DS Table Offset]";
        }

        /// <summary>
        /// For physical-equation types it hides both table offsets, the head lookup group box, the
        /// acceleration, low chord and minimum time step inputs, and clears the equation text.
        /// Because it runs after HandleHeadLookup, this overrides whatever that method showed.
        /// </summary>
        private void HandleEquationMode(FlowControlType type)
        {
            bool isPhysical = IsPhysicalEquation(type);

            lblHCTLUA.Visible = txtHCTLUA.Visible = !isPhysical;
            lblHCTLDA.Visible = txtHCTLDA.Visible = !isPhysical;

            if (isPhysical)
            {
                groupBoxHLE.Visible = false;
                lblEquation.Text = "Physical Equation:";
                lblHeadLookupEquation1.Text = string.Empty;
                lblHeadLookupEquation2.Text = string.Empty;
                lblAccel.Visible = txtAccel.Visible = false;
                lblLowChordElevation.Visible = txtLowChordElevation.Visible = btnLowChordEAll.Visible = false;
                lblMinimumNumberTimeStep.Visible = txtMinimumNumberTimeStep.Visible = false;
            }
            else
            {
                lblEquation.Text = "Lookup Table:";
            }
        }

        private void cbxFlowControlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while the form is loading its values, so setting the combo box then does not
            // reset the UI or rebind series.
            if (isLoading)
                return;

            FlowControlType type = GetSelectedFlowControlType();

            // The order matters. The defaults are reset first, then each handler adjusts
            // visibility, and HandleEquationMode runs last among them so physical types end with
            // the lookup fields hidden. The series binding and time control updates come after,
            // based on the new type.
            ResetDefaultUI();
            HandleFlowSplit(type);
            HandleLowChord(type);
            HandleNavigationLock(type);
            HandleHeadLookup(type);
            HandleEquationMode(type);

            BindSeriesCombobox();
            SetBoundaryFlowMultiplier();
            changeTimeControl();
        }
        #region leave and KeyDown
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtUsIdx.Text.Trim() != "")
            {
                int inumber = -1;
                // Only 1 to LC is accepted. The index shown on screen is 1-based, so 1 is
                // subtracted before asking the grid for the cell, which is 0-based.
                inumber = txtUsIdx.Text.ParseTo<int>();
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.LC)
                {
                    errorProviderBcStructure.SetError(txtUsIdx, "");
                    inumber -= 1;
                    Cell cell = m_model.Grid.Cell(inumber);
                    if (cell != null)
                    {
                        // A valid index fills in the cell's column, row, depth and bottom
                        // elevation, with depth and elevation shown to 3 decimals, and all errors
                        // are cleared.
                        this.txtUsCol.Text = cell.Col.ToString();
                        this.txtUsRow.Text = cell.Row.ToString();
                        this.txtUsDepth.Text = cell.Depth.ToString("F3");
                        this.txtUsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtUsIdx, "");
                        errorProviderBcStructure.SetError(txtUsCol, "");
                        errorProviderBcStructure.SetError(txtUsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                    else
                    {
                        errorProviderBcStructure.SetError(txtUsIdx, Constants.CellNotValid);
                    }
                }
            }
        }

        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtUsCol.Text.Trim() != "" && this.txtUsRow.Text != "")
            {
                int inumber = -1;
                inumber = txtUsCol.Text.ParseTo<int>();
                // Only columns 1 to IC are accepted. The column and row are passed to the grid as
                // entered, and the 1-based index is shown as cell.ID + 1.
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtUsCol, "");
                    Cell cell = m_model.Grid.Cell(Parse.ParseInt(txtUsCol.Text), Parse.ParseInt(txtUsRow.Text));
                    if (cell != null)
                    {
                        this.txtUsCol.Text = cell.Col.ToString();
                        this.txtUsRow.Text = cell.Row.ToString();
                        this.txtUsIdx.Text = (cell.ID + 1).ToString();
                        this.txtUsDepth.Text = cell.Depth.ToString("F3");
                        this.txtUsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtUsIdx, "");
                        errorProviderBcStructure.SetError(txtUsCol, "");
                        errorProviderBcStructure.SetError(txtUsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                    else
                    {
                        errorProviderBcStructure.SetError(txtUsIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    // An out-of-range column sets isValidData to false, but no error mark is shown
                    // on the box.
                    isValidData = false;
                }
            }
        }

        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtUsCol.Text.Trim() != "" && this.txtUsRow.Text != "")
            {
                int inumber = -1;
                // As in txtUsCol_Leave, the column box is parsed and checked against IC. The cell
                // is then found from both the column and the row text.
                inumber = txtUsCol.Text.ParseTo<int>();
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtUsCol, "");
                    Cell cell = m_model.Grid.Cell(Parse.ParseInt(txtUsCol.Text), Parse.ParseInt(txtUsRow.Text));
                    if (cell != null)
                    {
                        this.txtUsCol.Text = cell.Col.ToString();
                        this.txtUsRow.Text = cell.Row.ToString();
                        this.txtUsIdx.Text = (cell.ID + 1).ToString();
                        this.txtUsDepth.Text = cell.Depth.ToString("F3");
                        this.txtUsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtUsIdx, "");
                        errorProviderBcStructure.SetError(txtUsCol, "");
                        errorProviderBcStructure.SetError(txtUsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                    else
                    {
                        errorProviderBcStructure.SetError(txtUsIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtDsIdx.Text.Trim() != "")
            {
                int inumber = -1;
                inumber = txtDsIdx.Text.ParseTo<int>();
                // The downstream index follows the same 1-based rule as the upstream one. Unlike
                // the upstream handler, an out-of-range value here also sets isValidData to false.
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.LC)
                {
                    errorProviderBcStructure.SetError(txtDsIdx, "");
                    inumber -= 1;
                    Cell cell = m_model.Grid.Cell(inumber);
                    if (cell != null)
                    {
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtDsIdx, "");
                        errorProviderBcStructure.SetError(txtDsCol, "");
                        errorProviderBcStructure.SetError(txtDsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                    else
                    {
                        errorProviderBcStructure.SetError(txtDsIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtDsCol.Text.Trim() != "" && this.txtDsRow.Text != "")
            {
                int inumber = -1;
                inumber = txtDsCol.Text.ParseTo<int>();
                // For the downstream column, an invalid value sets isValidData to false and puts
                // the error mark on the index box. No error is shown when the column is in range
                // but no cell is found.
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtDsCol, "");
                    Cell cell = m_model.Grid.Cell(Parse.ParseInt(txtDsCol.Text), Parse.ParseInt(txtDsRow.Text));
                    if (cell != null)
                    {
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsIdx.Text = (cell.ID + 1).ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtDsIdx, "");
                        errorProviderBcStructure.SetError(txtDsCol, "");
                        errorProviderBcStructure.SetError(txtDsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBcStructure.SetError(txtDsIdx, Constants.CellNotValid);
                }
            }
        }

        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            //大于0的数字
            if (this.txtDsCol.Text.Trim() != "" && this.txtDsRow.Text != "")
            {
                int inumber = -1;
                // The downstream row handler parses and checks the column box against IC, then
                // finds the cell from both the column and row text.
                inumber = txtDsCol.Text.ParseTo<int>();
                if (inumber != -1 && inumber > 0 && inumber <= m_model.Grid.IC)
                {
                    errorProviderBcStructure.SetError(txtDsCol, "");
                    Cell cell = m_model.Grid.Cell(Parse.ParseInt(txtDsCol.Text), Parse.ParseInt(txtDsRow.Text));
                    if (cell != null)
                    {
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsIdx.Text = (cell.ID + 1).ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");
                        errorProviderBcStructure.SetError(txtDsIdx, "");
                        errorProviderBcStructure.SetError(txtDsCol, "");
                        errorProviderBcStructure.SetError(txtDsRow, "");
                        errorProviderBcStructure.Clear();
                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBcStructure.SetError(txtDsIdx, Constants.CellNotValid);
                }
            }
        }

        /// <summary>
        /// Goes through the cells in order and stops at the first one whose upstream or downstream
        /// column and row do not match a grid cell. It moves the scroll bar to that cell, 1-based,
        /// marks the matching index box and returns false. A column or row of 0 means unassigned,
        /// so that side is not checked.
        /// </summary>
        private bool GroupQACheck()
        {
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcStructCell cell = m_group.Cells[i];

                //check US
                if (cell.Options.column_idx != 0 && cell.Options.row_idx != 0)
                {
                    if (m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx) == null)
                    {
                        this.hsbCell.Value = i + 1;
                        this.errorProviderBcStructure.SetError(this.txtUsIdx, Constants.CellNotValid);
                        return false;
                    }
                }


                //check DS
                if (cell.Options.Downstream.Column != 0 && cell.Options.Downstream.Row != 0)
                {
                    if (m_model.Grid.Cell(cell.Options.Downstream.Column, cell.Options.Downstream.Row) == null)
                    {
                        this.hsbCell.Value = i + 1;
                        this.errorProviderBcStructure.SetError(this.txtDsIdx, Constants.CellNotValid);
                        return false;
                    }
                }
            }

            return true;
        }

        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {

            // Enter jumps to the typed cell number, from 1 to the number of cells. It updates the
            // scroll bar and previousHsbCell together, and loads cell number - 1 from the 0-based
            // list. An out-of-range number changes nothing.
            if (e.KeyCode == Keys.Enter)
            {
                int index = 0;
                index = txtCellNum.Text.ParseTo<int>();
                if (index > 0 && index <= m_group.Cells.Count)
                {
                    this.hsbCell.Value = index;
                    this.previousHsbCell = this.hsbCell.Value;
                    m_cell = m_group.Cells[index - 1];
                    ShowBoundaryCell(true);
                }

                // The key press is suppressed even when the number is rejected, so Enter does not
                // go on to the KeyPress event.
                e.SuppressKeyPress = true;
            }
        }
        #endregion
    }
}
