/*
 * Dialog for a loaded model's run timing and the time step settings of the solver that model uses.
 * The timing covers the base date and time, the start, the reference period length and the number
 * of periods. SetControls copies the model's values into four private fields and the text boxes,
 * and shows only the dynamic stepping panel that matches SolutionMethod.Option. A date or count
 * edit goes through CommitEdit when its box is left, Return is pressed or OK is clicked; that
 * updates the fields and redraws every timing box from them. On OK the boxes are committed,
 * checked and written back to the model, and the main form and the wind, atmospheric and ice maps
 * are then updated. FormClosing repeats the same checks, so an invalid OK leaves the dialog open.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Timing dialog built on frmBase; the two-argument constructor is the one that sets both the
    /// model and the main form it reports to.
    /// </summary>
    public class frmModelTimes : frmBase
    {
        #region Components
        /// <summary>
        /// Model being edited; it stays null until SetControls receives one, and the checks and
        /// CommitEdit return early while it is null.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Owner form; btnOK_Click casts it to frmMain when the base date changes, so it must be
        /// that type by then.
        /// </summary>
        protected Form m_frmMain;

        private System.ComponentModel.IContainer components;
        private Label label8;
        private TextBox txtBASEDATE;
        private Label label9;
        private TextBox txtStartTime;
        private Label label10;
        private TextBox txtEndTime;
        private Button btnCancel;
        private Button btnOK;

        private ToolTip toolTipTiming;
        private GroupBox grbTiming;
        private Button btnInitialize;
        private Label label14;
        private TextBox txtTimeStep;
        private Label label15;
        private TextBox txtTREF;
        private Label label16;
        private TextBox txtNTC;
        private Label label17;
        private TextBox txtTBEGIN;
        private GroupBox grbDynamic3TL;
        private CheckBox chk3TLDYN;
        private GroupBox grpDynamic3TLOptions;
        private Label lbl3TLMinStep;
        private TextBox txt3TLMinStep;
        private Label lbl3TLMaxStep;
        private TextBox txt3TLMaxStep;
        private Label lbl3TLSafety;
        private TextBox txt3TLSafety;
        private Label lbl3TLDHDT;
        private TextBox txt3TLDHDT;
        private Label lbl3TLGrowthStep;
        private TextBox txt3TLGrowthStep;
        private GroupBox grbDynamic2TL;
        private Label label19;
        private TextBox txtMaxStep;
        private Label label18;
        private TextBox txtGrowthStep;
        private Label label11;
        private TextBox txtDTSSDHDT;
        private Label label12;
        private TextBox txtRampupLoop;
        private Label label13;
        private TextBox txtDTSSFAC;
        private Label lblMinStep;
        private TextBox txtMinStep;
        private CheckBox chkISDYNSTP;
        private GroupBox grpDynamicTimeStep;
        private TextBox txt3TLRampupLoop;
        private Label lbl3TLRampup;
        #endregion
        /// <summary>
        /// The date format string used to show and parse date and time fields.
        /// </summary>
        private string m_format = StringConstants.FormatDateTime;

        /// <summary>
        /// The reference time, the start time, and the number of reference time
        /// periods the form works with. They start as the ones the run was
        /// loaded with, and the fields are derived from them.
        /// </summary>
        private System.DateTime m_base;
        /// <summary>
        /// Start of the run in days after m_base; it can hold a fraction of a day.
        /// </summary>
        private double m_tBegin;
        /// <summary>
        /// Length of one reference period in seconds; the Duration of Reference Period box shows it
        /// in hours.
        /// </summary>
        private double m_tRef;
        /// <summary>
        /// Whole number of reference periods; the run ends m_ntc * m_tRef seconds after the start.
        /// </summary>
        private int m_ntc;

        /// <summary>
        /// What each date field shows, so a field's text can be compared with
        /// what the model has instead of reacting to every key press.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<TextBox, string> m_shown =
            new System.Collections.Generic.Dictionary<TextBox, string>();

        /// <summary>
        /// Builds the controls only; until SetControls gets a model, the boxes keep their designer
        /// values.
        /// </summary>
        public frmModelTimes()
        {
            InitializeComponent();

            // Apply the EFDC+ window icon to this dialog.
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmModelTimes(Form frmMain, EVRALIX.EFDC.Model model) : this()
        {
            // Runs before m_frmMain is stored; a null model leaves every control as the designer
            // set it.
            SetControls(model);
            m_frmMain = frmMain;
        }

        /// <summary>
        /// Set the controls values depending upon the model currently loaded
        /// </summary>
        /// <param name="model"></param>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            if (model == null)
            {
                return;
            }
            m_model = model;

            // The dates go first, because they do not depend on the solver and fill the Time Step
            // box that ShowTimeStepRole below enables or disables.
            ShowDateTimes();

            // Both panels share one spot so the visible one sits directly under the timing group.
            grbDynamic3TL.Location = grbDynamic2TL.Location;
            // Option above 0 selects the two time level solver, and 0 or below the three time
            // level one; IsDynamicSteppingOn, IsDynamicSteppingValid and btnOK_Click make the same
            // split.
            bool isTwoTimeLevel = m_model.HydroModule.ControlData.SolutionMethod.Option > 0;
            if (isTwoTimeLevel)
            {
                // Two time level solver
                grbDynamic2TL.Visible = true;
                grbDynamic3TL.Visible = false;
                txtRampupLoop.Text = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations.ToString();
                chkISDYNSTP.Checked = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.Enabled;
                // Called directly because setting Checked to the value it already holds raises no
                // CheckedChanged, so the panel and the Time Step role would otherwise keep the
                // designer state.
                chkISDYNSTP_CheckedChanged(null, null);
                txtDTSSFAC.Text = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor.ToString();
                txtDTSSDHDT.Text = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.DepthChangeFactor.ToString();
                txtGrowthStep.Text = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations.ToString();
                txtMaxStep.Text = m_model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds.ToString();
                // The minimum step comes from the solution method, not the two time level stepping
                // block, and goes back through SetTimeSteps on OK.
                txtMinStep.Text = m_model.HydroModule.ControlData.SolutionMethod.MinimumTimeStep.ToString();
            }
            else
            {
                // Three time level solver
                grbDynamic2TL.Visible = false;
                grbDynamic3TL.Visible = true;
                Show3TLDynamicStepping();
            }
            // Called after the visibility is settled, because the size depends on which panel is
            // shown.
            ResizeForActiveSolution(isTwoTimeLevel);
        }

        /// <summary>
        /// Fills the three time level dynamic time stepping panel with the values
        /// stored for the model and enables or disables its parameters to match the
        /// dynamic time stepping toggle.
        /// </summary>
        private void Show3TLDynamicStepping()
        {
            var dynamicStepping = m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.DynamicStepping;

            // Any Method above 0 counts as on; Save3TLDynamicStepping writes 2 for on and 0 for
            // off.
            chk3TLDYN.Checked = dynamicStepping.Method > 0;
            txt3TLMinStep.Text = dynamicStepping.MinTimeStepSeconds.ToString();
            txt3TLMaxStep.Text = dynamicStepping.MaxTimeStepSeconds.ToString();
            txt3TLSafety.Text = dynamicStepping.SafetyFactor.ToString();
            txt3TLDHDT.Text = dynamicStepping.DepthChangeFactor.ToString();
            txt3TLGrowthStep.Text = dynamicStepping.GrowthMinIterations.ToString();
            txt3TLRampupLoop.Text = dynamicStepping.RampupIterations.ToString();
            // Called directly for the same reason as in SetControls: an unchanged Checked value
            // raises no event.
            chk3TLDYN_CheckedChanged(null, null);
        }

        /// <summary>
        /// Sizes the dialog to hold the dynamic time step panel of the active
        /// solution, and places the OK and Cancel buttons under that panel.
        /// </summary>
        private void ResizeForActiveSolution(bool isTwoTimeLevel)
        {
            var dynamicPanel = isTwoTimeLevel ? (Control)grbDynamic2TL : grbDynamic3TL;
            // Example: the two time level panel sits at 296 and is 265 high, so its Bottom is 561,
            // the buttons go to 569 and the client height becomes 569 + 27 + 9 = 605, the
            // designer's size; the three time level panel, 176 high at the same spot, gives 516.
            int buttonTop = dynamicPanel.Bottom + 8;
            btnOK.Top = buttonTop;
            btnCancel.Top = buttonTop;
            // Only the height changes; the width stays as designed.
            ClientSize = new Size(ClientSize.Width, buttonTop + btnOK.Height + 9);
        }

        /// <summary>
        /// The two reference dates and reference time periods the run is built
        /// from. The base date carries the model's base date and base time
        /// together, so a base time edit is shown and applied like any other.
        /// </summary>
        private void ShowDateTimes()
        {
            var timing = m_model.JsonInputData.RunControl.Timing;

            // Only the date part is kept here; the time of day comes from the separate BASETIME
            // string.
            m_base = timing.BaseDate.Date;
            // BASETIME is added only when it parses as a span from zero up to, but not including,
            // one day; otherwise the base stays at midnight. Example: "06:30:00" puts m_base at
            // 06:30 on the base date.
            if (System.TimeSpan.TryParse(m_model.Timing.BASETIME, System.Globalization.CultureInfo.InvariantCulture, out var in_day) &&
                in_day >= System.TimeSpan.Zero && in_day < System.TimeSpan.FromDays(1))
            {
                m_base += in_day;
            }

            // The stored start time is in units of the time conversion factor. Example: with
            // TimeConversion 3600, DaysPerStartUnit is 1/24, so a stored 48 becomes 2 days.
            m_tBegin = timing.StartTime * DaysPerStartUnit;
            // Kept in seconds, as ShowRunTimes adds it with AddSeconds.
            m_tRef = timing.RefTimePeriod;
            m_ntc = timing.NumberRefPeriods;

            ShowRunTimes();

            // The fixed step is shown even while dynamic stepping is on, so it is still there to
            // save.
            txtTimeStep.Text = m_model.HydroModule.ControlData.SolutionMethod.FixedTimeStep.ToString();
        }

        /// <summary>
        /// The minimum step is in use when the two time level solution runs
        /// with dynamic time stepping on.
        /// </summary>
        private bool IsMinimumStepInUse =>
            m_model.HydroModule.ControlData.SolutionMethod.Option > 0 && chkISDYNSTP.Checked;

        /// <summary>
        /// Whether dynamic time stepping is on for the active solution. Each
        /// solution has its own toggle.
        /// </summary>
        private bool IsDynamicSteppingOn =>
            m_model.HydroModule.ControlData.SolutionMethod.Option <= 0
                ? chk3TLDYN.Checked
                : chkISDYNSTP.Checked;

        /// <summary>
        /// Enables the Time Step field only while it is used, and explains its
        /// role in its tool tip.
        /// </summary>
        private void ShowTimeStepRole()
        {
            if (m_model == null)
            {
                return;
            }

            // Each solver has its own toggle, so the answer depends on which panel is active.
            var isDynamic = IsDynamicSteppingOn;
            // The box and label are disabled while dynamic stepping is on, but the value stays and
            // is still passed to SetTimeSteps on OK.
            label14.Enabled = !isDynamic;
            txtTimeStep.Enabled = !isDynamic;

            // Three texts: the two time level solver with stepping on, which runs at the Minimum
            // Time Step; the three time level solver with stepping on, which only starts there;
            // and fixed stepping.
            toolTipTiming.SetToolTip(txtTimeStep,
                IsMinimumStepInUse
                    ? "Fixed time step. Not used while dynamic time stepping is on: EFDC+ runs with the Minimum Time Step below, and this value is kept for when it is turned off."
                    : isDynamic
                        ? "Fixed time step. Not used while dynamic time stepping is on: the run starts at the Minimum Time Step below, and this value is kept for when it is turned off."
                        : "Fixed time step EFDC+ runs with.");
        }

        /// <summary>
        /// The run is built from the reference time periods the timing columns
        /// show, each as long as the Duration of Reference Period. The result
        /// must be at least one, otherwise the end date comes before the
        /// start date.
        /// </summary>
        private bool IsRunSpanValid()
        {
            if (m_model == null)
            {
                // Without a model there is nothing to save, so the check passes.
                return true;
            }

            if (m_tRef <= 0)
            {
                // Tested first because the period count means nothing when a period has no length.
                return Reject("The Duration of Reference Period must be greater than 0.", txtTREF);
            }

            // With a positive period, the end lies after the start only when at least one whole
            // period is run.
            return m_ntc >= 1 ||
                   Reject("The End Date/Time must be after the Start Date/Time.", txtEndTime);
        }

        /// <summary>
        /// Tests the dynamic time stepping settings of the active solution.
        /// </summary>
        private bool IsDynamicSteppingValid()
        {
            if (m_model == null)
            {
                return true;
            }

            // Each solver checks only its own panel's values.
            return m_model.HydroModule.ControlData.SolutionMethod.Option <= 0
                ? Is3TLDynamicSteppingValid()
                : Is2TLDynamicSteppingValid();
        }

        /// <summary>
        /// With dynamic time stepping off, every step is the Time Step, which
        /// must be greater than 0.
        /// </summary>
        private bool IsTimeStepValid()
        {
            // The fixed step is checked only while dynamic stepping is off; with it on, the
            // dynamic checks cover the step sizes.
            if (m_model == null || IsDynamicSteppingOn)
            {
                return true;
            }

            // The value must be strictly positive.
            return txtTimeStep.Text.ParseTo<double>(0) > 0.0 ||
                   Reject("The Time Step must be greater than 0.", txtTimeStep);
        }

        /// <summary>
        /// Tests the two time level dynamic time stepping settings while they
        /// are on: a positive minimum step, a maximum of 0 or more than twice
        /// the minimum, a safety factor in (0, 1] and at least 10 ramp-up loops.
        /// </summary>
        private bool Is2TLDynamicSteppingValid()
        {
            // With the toggle off, the values are still saved but not checked.
            if (!chkISDYNSTP.Checked)
            {
                return true;
            }

            double min = txtMinStep.Text.ParseTo<double>(0);
            if (min <= 0)
            {
                return Reject("The Minimum Time Step must be greater than 0.", txtMinStep);
            }

            double max = txtMaxStep.Text.ParseTo<double>(0);
            // 0 is accepted; a positive maximum must be over twice the minimum. Example: with a
            // minimum of 0.5, a maximum of 1 is refused and 1.01 is accepted.
            if (max < 0 || (max > 0 && max <= 2.0 * min))
            {
                return Reject("The Maximum Time Step must be more than twice the Minimum Time Step, or 0 to let EFDC+ use 3600 seconds.", txtMaxStep);
            }

            double dtssfac = txtDTSSFAC.Text.ParseTo<double>(0);
            // Accepted range is (0, 1]: 0 is refused and 1 is accepted.
            if (dtssfac <= 0 || dtssfac > 1.0)
            {
                return Reject("When dynamic time stepping is on, the Safety Factor must be greater than 0 and no more than 1.", txtDTSSFAC);
            }

            // This solver needs at least 10 ramp-up loops, unlike the 1 the three time level
            // checks ask for.
            return txtRampupLoop.Text.ParseTo<int>(0) >= 10 || Reject("The number of Ramp-up Loops must be at least 10.", txtRampupLoop);
        }

        /// <summary>
        /// Tests the three time level dynamic time stepping settings while they
        /// are on: positive minimum and maximum steps, the minimum no greater
        /// than the maximum, and at least one growth step and ramp-up loop.
        /// </summary>
        private bool Is3TLDynamicSteppingValid()
        {
            if (!chk3TLDYN.Checked)
            {
                return true;
            }

            // The Time Step is read only to quote, in the messages below, what 0 was treated as.
            // Example: a Time Step of 30 quotes 3 seconds for the minimum and Max(30, 3600) = 3600
            // seconds for the maximum.
            double dt = txtTimeStep.Text.ParseTo<double>(0);
            double min = txt3TLMinStep.Text.ParseTo<double>(0);
            double max = txt3TLMaxStep.Text.ParseTo<double>(0);

            if (min <= 0)
            {
                return Reject($"When dynamic time stepping is on, the Minimum Time Step must be greater than 0. EFDC+ treated 0 as one tenth of the Time Step: {dt / 10.0:g6} seconds.", txt3TLMinStep);
            }

            if (max <= 0)
            {
                return Reject($"When dynamic time stepping is on, the Maximum Time Step must be greater than 0. EFDC+ treated 0 as the greater of the Time Step and 3600 seconds: {Math.Max(dt, 3600.0):g6} seconds.", txt3TLMaxStep);
            }

            // Equal minimum and maximum steps pass.
            if (min > max)
            {
                return Reject("The Minimum Time Step cannot be greater than the Maximum Time Step.", txt3TLMinStep);
            }

            if (txt3TLGrowthStep.Text.ParseTo<int>(0) < 1)
            {
                return Reject("The Growth Step must be at least 1 iteration.", txt3TLGrowthStep);
            }

            return txt3TLRampupLoop.Text.ParseTo<int>(0) >= 1 ||
                   Reject("The Ramp-up Loops must be at least 1 iteration.", txt3TLRampupLoop);
        }

        /// <summary>
        /// Tells the user why the choice was refused and leaves the field ready
        /// to be corrected.
        /// </summary>
        private static bool Reject(string message, TextBox field)
        {
            // Modal warning through the shared dialog service, so the user must close it before
            // correcting.
            EVRALIX.Common.SystemHelpers.DialogService.Show(message, "Validation Error",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Focus and select all so that typing replaces the refused value at once.
            field.Focus();
            field.SelectAll();
            // Always false, so callers can write "valid || Reject(...)" and stop at the first
            // failure.
            return false;
        }

        /// <summary>
        /// Commits anything left in the date fields, validates the settings and
        /// stores the run timing and time step settings with the model. The
        /// main form is told when the base date changed, and the wind,
        /// atmospheric and ice maps are updated to the new times.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Each timing box is committed first, so text typed without leaving the box or
            // pressing Return is in the fields before they are checked and saved.
            foreach (var box in RunTimingBoxes)
            {
                CommitEdit(box);
            }

            // The checks stop at the first failure, so only one message shows at a time.
            if (!IsRunSpanValid() || !IsTimeStepValid() || !IsDynamicSteppingValid())
            {
                // None overrides the OK result the button carries and keeps the dialog open.
                DialogResult = DialogResult.None;
                return;
            }

            if (m_model != null)
            {
                var timing = m_model.JsonInputData.RunControl.Timing;
                // Compared before the model is overwritten, and only the date part counts, so
                // changing the base time alone does not call ChangeBaseDate.
                bool baseChanged = m_base.Date != timing.BaseDate;

                timing.BaseDate = m_base.Date;
                // The time of day goes back to the separate BASETIME string, the reverse of
                // ShowDateTimes.
                m_model.Timing.BASETIME = m_base.ToString(StringConstants.FormatTime);

                // Inverse of the load conversion: days divided by DaysPerStartUnit give the stored
                // unit, so 2 days with TimeConversion 3600 saves 48.
                timing.StartTime = m_tBegin / DaysPerStartUnit;
                timing.RefTimePeriod = m_tRef;
                timing.NumberRefPeriods = m_ntc;

                var solution = m_model.HydroModule.ControlData.SolutionMethod;
                // The three time level branch leaves this unchanged, because that panel keeps its
                // own minimum step.
                double minimum = solution.MinimumTimeStep;

                if (solution.Option > 0)
                {
                    var dynamic = solution.TwoTimeLevel.DynamicStepping;
                    dynamic.Enabled = chkISDYNSTP.Checked;
                    minimum = txtMinStep.Text.ParseTo<double>(0);
                    // With the toggle off the saved safety factor is 0, whatever the box shows.
                    var safetyFactor = chkISDYNSTP.Checked ? txtDTSSFAC.Text.ParseTo<double>(0) : 0.0;
                    dynamic.SafetyFactor = safetyFactor;
                    dynamic.DepthChangeFactor = txtDTSSDHDT.Text.ParseTo<double>(0);
                    dynamic.RampupIterations = txtRampupLoop.Text.ParseTo<int>(0);
                    dynamic.GrowthMinIterations = txtGrowthStep.Text.ParseTo<int>(0);
                    dynamic.MaxTimeStepSeconds = txtMaxStep.Text.ParseTo<double>(0);
                }
                else
                {
                    Save3TLDynamicStepping();
                }

                // The fixed step and the minimum are stored together in one call.
                solution.SetTimeSteps(txtTimeStep.Text.ParseTo<double>(0), minimum);

                // Runs only after both the timing and the time steps have been stored.
                m_model.UpdateNTSPTC();

                // Refresh the model with the changes to time
                if (baseChanged)
                {
                    ((frmMain)m_frmMain).ChangeBaseDate();
                }

                // Each map is updated only when the model has one.
                if (m_model.WindModule.WindMap != null)
                {
                    m_model.WindModule.WindMap.UpdateTimes(m_model);
                }

                if (m_model.AtmModule.AtmMap != null)
                {
                    m_model.AtmModule.AtmMap.UpdateTimes(m_model);
                }

                if (m_model.IceModule.IceMap != null)
                {
                    m_model.IceModule.IceMap.UpdateTimes(m_model);
                }
            }
        }

        /// <summary>
        /// Saves the three time level dynamic time stepping settings from this
        /// dialog, turning dynamic time stepping off with the values being saved
        /// when the toggle is off.
        /// </summary>
        private void Save3TLDynamicStepping()
        {
            var dynamicStepping = m_model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.DynamicStepping;
            bool isOn = chk3TLDYN.Checked;

            dynamicStepping.Enabled = isOn;
            // 2 for on and 0 for off; Show3TLDynamicStepping reads any value above 0 as on.
            dynamicStepping.Method = isOn ? 2 : 0;
            // The parameters are saved whether the toggle is on or not, so they come back the next
            // time the dialog opens.
            dynamicStepping.MinTimeStepSeconds = txt3TLMinStep.Text.ParseTo<double>(0);
            dynamicStepping.MaxTimeStepSeconds = txt3TLMaxStep.Text.ParseTo<double>(0);
            dynamicStepping.SafetyFactor = txt3TLSafety.Text.ParseTo<double>(0);
            dynamicStepping.DepthChangeFactor = txt3TLDHDT.Text.ParseTo<double>(0);
            dynamicStepping.GrowthMinIterations = txt3TLGrowthStep.Text.ParseTo<int>(0);
            dynamicStepping.RampupIterations = txt3TLRampupLoop.Text.ParseTo<int>(0);
        }

        private void chk3TLDYN_CheckedChanged(object sender, System.EventArgs e)
        {
            // The parameter group can be edited only while its toggle is on; SetControls also
            // calls this directly through Show3TLDynamicStepping.
            grpDynamic3TLOptions.Enabled = chk3TLDYN.Checked;
            ShowTimeStepRole();
        }

        #region Date and time handling

        /// <summary>
        /// The boxes that show the run timing the form works with. Their text is
        /// compared against what each one last showed, so a field is only
        /// committed once it has actually changed.
        /// </summary>
        private TextBox[] RunTimingBoxes => new[]
        {
            txtBASEDATE, txtStartTime, txtEndTime, txtTBEGIN, txtNTC, txtTREF
        };

        /// <summary>
        /// Days per unit of the stored start time. The time conversion factor
        /// is in seconds; without one the start time is taken in days.
        /// </summary>
        private double DaysPerStartUnit
        {
            get
            {
                // Example: a factor of 86400 gives 1 day per unit, 60 gives 1/1440, and 0 or less
                // is taken as days.
                double unit = m_model.JsonInputData.RunControl.Timing.TimeConversion;
                return unit > 0 ? unit / 86400.0 : 1.0;
            }
        }

        /// <summary>
        /// Shows the run's two reference dates and the reference time periods
        /// it is built from. End Date/Time is the start plus its span.
        /// </summary>
        private void ShowRunTimes()
        {
            // The start is worked out from the base each time, so a new base moves both the start
            // and end dates.
            var start = m_base.AddDays(m_tBegin);

            Show(txtBASEDATE, ToText(m_base));
            Show(txtStartTime, ToText(start));
            // End is the start plus m_ntc * m_tRef seconds. Example: 10 periods of 86400 seconds
            // end ten days after the start, at the same time of day.
            Show(txtEndTime, ToText(start.AddSeconds(m_ntc * m_tRef)));
            // g10 keeps up to ten significant digits of a fractional start day.
            Show(txtTBEGIN, m_tBegin.ToString("g10"));
            // Stored in seconds and shown in hours, so 86400 shows as 24.
            Show(txtTREF, (m_tRef / 3600.0).ToString());
            Show(txtNTC, m_ntc.ToString());
        }

        /// <summary>
        /// Writes text to a date field and remembers what was shown, so a field
        /// can tell its own text apart from the user's edits.
        /// </summary>
        private void Show(TextBox box, string text)
        {
            box.Text = text;
            // Stored so CommitEdit can ignore a box whose text has not changed.
            m_shown[box] = text;
        }

        /// <summary>
        /// Reads a date field the user has changed. The start is where the run
        /// begins; the end keeps the run's own span and works out how many
        /// reference periods to run. Anything left by the time the dialog
        /// closes is read then, so the dates are saved even without pressing
        /// Return in them.
        /// </summary>
        private void CommitEdit(TextBox box)
        {
            // Unchanged text is skipped, so leaving a box without editing it recomputes nothing.
            if (m_model == null || box.Text == m_shown[box])
            {
                return;
            }

            // Seconds from m_base to the current end, taken before anything changes, so a new
            // start keeps the same end.
            double span = m_tBegin * 86400.0 + m_ntc * m_tRef;

            // Text that does not parse matches no branch, and ShowRunTimes below puts back the
            // last good text.
            if (ReferenceEquals(box, txtBASEDATE) && TryParseDate(box.Text, out var date))
            {
                // m_tBegin and m_ntc are kept, so the start and end move with the new base.
                m_base = date;
            }
            else if (ReferenceEquals(box, txtStartTime) && TryParseDate(box.Text, out date))
            {
                m_tBegin = (date - m_base).TotalDays;
                // Example: 10 daily periods from day 0, and a new start 2 days on: the span left
                // is 864000 - 172800 = 691200 seconds, which gives 8 periods, so the end stays
                // put.
                m_ntc = PeriodsToReach(span - m_tBegin * 86400.0);
            }
            else if (ReferenceEquals(box, txtEndTime) && TryParseDate(box.Text, out date))
            {
                // The count rounds up, so an end between period boundaries moves to the next one.
                // Example: an end 1.5 days after the start with daily periods gives 2 periods, and
                // the end shown becomes 2 days after the start.
                m_ntc = PeriodsToReach((date - m_base).TotalSeconds - m_tBegin * 86400.0);
            }
            else if (ReferenceEquals(box, txtTBEGIN) && double.TryParse(box.Text, out double start))
            {
                // As with a new start date, the end is kept and the period count is worked out
                // again.
                m_tBegin = start;
                m_ntc = PeriodsToReach(span - m_tBegin * 86400.0);
            }
            else if (ReferenceEquals(box, txtNTC) && double.TryParse(box.Text, out double periods))
            {
                // Fractional counts round up, ignoring up to 1e-6 over a whole number. Example:
                // 2.0000005 gives 2 and 2.1 gives 3.
                m_ntc = (int)Math.Ceiling(periods - 1e-6);
            }
            else if (ReferenceEquals(box, txtTREF) && double.TryParse(box.Text, out double hours) && hours > 0)
            {
                // Only a positive number of hours is taken; m_ntc is kept, so the end moves by the
                // change times the count.
                m_tRef = hours * 3600.0;
            }

            // Every box is redrawn, so dates appear in the standard format and derived fields
            // follow the change.
            ShowRunTimes();
        }

        /// <summary>
        /// The number of reference time periods needed for the run to reach
        /// the given span.
        /// </summary>
        private int PeriodsToReach(double spanSeconds)
        {
            if (m_tRef <= 0)
            {
                // Without a positive period length no count can be worked out, so the current one
                // is kept.
                return m_ntc;
            }

            // Allows for the dates being rounded to whole seconds.
            double tolerance = Math.Min(0.5, m_tRef / 2.0);
            // Example: periods of 3600 seconds and a span of 7200.4 seconds give Ceiling(7199.9 /
            // 3600) = 2, where 7200.4 / 3600 alone would round up to 3.
            return (int)Math.Ceiling((spanSeconds - tolerance) / m_tRef);
        }

        /// <summary>
        /// Formats a date and time in the text format used for display, to the second.
        /// </summary>
        private string ToText(System.DateTime time)
        {
            // Rounded first, so a fraction of a second from AddSeconds never affects the text.
            return RoundToSecond(time).ToString(m_format);
        }

        private static bool TryParseDate(string text, out System.DateTime time)
        {
            // Parsed with the current culture's date rules; the result is then kept to whole
            // seconds like every shown date.
            if (!System.DateTime.TryParse(text, out time))
            {
                return false;
            }

            time = RoundToSecond(time);
            return true;
        }

        /// <summary>
        /// Dates are kept to whole seconds. End dates are worked out from a
        /// reference time period that can hold a fraction of a second, and the
        /// model's base date and base time come as separate fields.
        /// </summary>
        private static System.DateTime RoundToSecond(System.DateTime time)
        {
            // Half a second's ticks are added before the integer division, so halves round up.
            // Example: 12.5 seconds of ticks becomes 13 seconds, and 12.4 becomes 12; Kind is
            // kept.
            return new System.DateTime(((time.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond) * TimeSpan.TicksPerSecond, time.Kind);
        }

        // Commits a field when leaving it.
        private void txtBASEDATE_Leave(object sender, System.EventArgs e) => CommitEdit(txtBASEDATE);
        private void txtStartTime_Leave(object sender, System.EventArgs e) => CommitEdit(txtStartTime);
        private void txtEndTime_Leave(object sender, System.EventArgs e) => CommitEdit(txtEndTime);
        private void txtTBEGIN_Leave(object sender, System.EventArgs e) => CommitEdit(txtTBEGIN);
        private void txtNTC_Leave(object sender, System.EventArgs e) => CommitEdit(txtNTC);
        private void txtTREF_Leave(object sender, System.EventArgs e) => CommitEdit(txtTREF);

        // The Return key commits a field too.
        private void txtBASEDATE_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtBASEDATE, e);
        private void txtStartTime_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtStartTime, e);
        private void txtEndTime_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtEndTime, e);
        private void txtTBEGIN_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtTBEGIN, e);
        private void txtNTC_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtNTC, e);
        private void txtTREF_KeyDown(object sender, KeyEventArgs e) => CommitOnEnter(txtTREF, e);

        private void CommitOnEnter(TextBox box, KeyEventArgs e)
        {
            // Other keys pass through untouched, so typing in the box works as usual.
            if (e.KeyCode == Keys.Enter)
            {
                CommitEdit(box);
            }
        }
        #endregion
        /// <summary>
        /// Shows the help document for this form.
        /// </summary>
        private void frmModelTimes_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _ = (Control)sender;
            // Shows the same help as the title bar help button.
            CommonLib.ShowHelp(this);
            // Marked handled so the request does not go on to a parent control.
            hlpevent.Handled = true;
        }

        private void frmModelTimes_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void btnInitialize_Click(object sender, System.EventArgs e)
        {
            // The wait cursor shows while CFL_Min is read.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            double timestepFactor = m_model.Grid.CFL_Min;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            // Zero, negative values and double.MaxValue leave every box unchanged.
            if (timestepFactor > 0 && timestepFactor != double.MaxValue)
            {
                // The value goes to the box the active mode uses: a tenth to the two time level
                // minimum step, a tenth to the three time level minimum step when that solver's
                // toggle is on, and otherwise the whole value to Time Step.
                if (IsMinimumStepInUse)
                {
                    txtMinStep.Text = RoundDownToStep(timestepFactor / 10.0);
                }
                else if (IsDynamicSteppingOn)
                {
                    txt3TLMinStep.Text = RoundDownToStep(timestepFactor / 10.0);
                }
                else
                {
                    txtTimeStep.Text = RoundDownToStep(timestepFactor);
                }
            }
        }

        /// <summary>
        /// Rounds a safe time step down to three significant digits.
        /// </summary>
        private static string RoundDownToStep(double step)
        {
            // Example: 0.04567 has exponent -2, a step of 0.0001 and gives "0.0456" with four
            // decimals; 1234.5 has exponent 3, a step of 10 and gives "1230" with no decimals.
            int exponent = (int)System.Math.Floor(System.Math.Log10(step));
            double increment = System.Math.Pow(10.0, exponent - 2);
            double rounded = System.Math.Floor(step / increment) * increment;
            return rounded.ToString("F" + System.Math.Max(0, 2 - exponent));
        }

        private void chkISDYNSTP_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same handling as the three time level toggle, for the two time level group.
            grpDynamicTimeStep.Enabled = chkISDYNSTP.Checked;
            ShowTimeStepRole();
        }

        private void frmModelTimes_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close with an OK result runs the three checks again, and a failure cancels the
            // close; a Cancel close is not checked.
            if (DialogResult == DialogResult.OK && !IsRunSpanValid() ||
                DialogResult == DialogResult.OK && !IsTimeStepValid() ||
                DialogResult == DialogResult.OK && !IsDynamicSteppingValid())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the tool tip, so disposing it disposes the tool tip too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBASEDATE = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtStartTime = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtEndTime = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTipTiming = new ToolTip(this.components);
            this.txtTimeStep = new System.Windows.Forms.TextBox();
            this.txtTREF = new System.Windows.Forms.TextBox();
            this.txtNTC = new System.Windows.Forms.TextBox();
            this.txtTBEGIN = new System.Windows.Forms.TextBox();
            this.txtMaxStep = new System.Windows.Forms.TextBox();
            this.txtGrowthStep = new System.Windows.Forms.TextBox();
            this.txtDTSSDHDT = new System.Windows.Forms.TextBox();
            this.txtRampupLoop = new System.Windows.Forms.TextBox();
            this.txtMinStep = new System.Windows.Forms.TextBox();
            this.txtDTSSFAC = new System.Windows.Forms.TextBox();
            this.chkISDYNSTP = new System.Windows.Forms.CheckBox();
            this.chk3TLDYN = new System.Windows.Forms.CheckBox();
            this.txt3TLSafety = new System.Windows.Forms.TextBox();
            this.txt3TLMinStep = new System.Windows.Forms.TextBox();
            this.txt3TLDHDT = new System.Windows.Forms.TextBox();
            this.txt3TLMaxStep = new System.Windows.Forms.TextBox();
            this.txt3TLGrowthStep = new System.Windows.Forms.TextBox();
            this.grbTiming = new System.Windows.Forms.GroupBox();
            this.btnInitialize = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.grbDynamic3TL = new System.Windows.Forms.GroupBox();
            this.grpDynamic3TLOptions = new System.Windows.Forms.GroupBox();
            this.lbl3TLSafety = new System.Windows.Forms.Label();
            this.lbl3TLMinStep = new System.Windows.Forms.Label();
            this.lbl3TLDHDT = new System.Windows.Forms.Label();
            this.lbl3TLMaxStep = new System.Windows.Forms.Label();
            this.lbl3TLGrowthStep = new System.Windows.Forms.Label();
            this.grbDynamic2TL = new System.Windows.Forms.GroupBox();
            this.grpDynamicTimeStep = new System.Windows.Forms.GroupBox();
            this.lblMinStep = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txt3TLRampupLoop = new System.Windows.Forms.TextBox();
            this.lbl3TLRampup = new System.Windows.Forms.Label();
            this.grbTiming.SuspendLayout();
            this.grbDynamic3TL.SuspendLayout();
            this.grpDynamic3TLOptions.SuspendLayout();
            this.grbDynamic2TL.SuspendLayout();
            this.grpDynamicTimeStep.SuspendLayout();
            this.SuspendLayout();
            //
            // label8
            //
            this.label8.Location = new System.Drawing.Point(41, 12);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(172, 20);
            this.label8.TabIndex = 0;
            this.label8.Text = "Reference Date/Time:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtBASEDATE
            //
            this.txtBASEDATE.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtBASEDATE.Location = new System.Drawing.Point(217, 12);
            this.txtBASEDATE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBASEDATE.Name = "txtBASEDATE";
            this.txtBASEDATE.Size = new System.Drawing.Size(167, 23);
            this.txtBASEDATE.TabIndex = 1;
            this.txtBASEDATE.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtBASEDATE, "Base Date/Time corresponding to Day 0 in Julian days");
            this.txtBASEDATE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBASEDATE_KeyDown);
            this.txtBASEDATE.Leave += new System.EventHandler(this.txtBASEDATE_Leave);
            //
            // label9
            //
            this.label9.Location = new System.Drawing.Point(83, 41);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 20);
            this.label9.TabIndex = 3;
            this.label9.Text = "Start Date/Time:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtStartTime
            //
            this.txtStartTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtStartTime.Location = new System.Drawing.Point(217, 41);
            this.txtStartTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.Size = new System.Drawing.Size(167, 23);
            this.txtStartTime.TabIndex = 4;
            this.txtStartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtStartTime, "Date/Time to start a model run (updates Model Run Timing)");
            this.txtStartTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtStartTime_KeyDown);
            this.txtStartTime.Leave += new System.EventHandler(this.txtStartTime_Leave);
            //
            // label10
            //
            this.label10.Location = new System.Drawing.Point(88, 71);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 20);
            this.label10.TabIndex = 5;
            this.label10.Text = "End Date/Time:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtEndTime
            //
            this.txtEndTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtEndTime.Location = new System.Drawing.Point(217, 71);
            this.txtEndTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.Size = new System.Drawing.Size(167, 23);
            this.txtEndTime.TabIndex = 6;
            this.txtEndTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtEndTime, "Date/Time to end a model run (updates Model Run Timing)");
            this.txtEndTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndTime_KeyDown);
            this.txtEndTime.Leave += new System.EventHandler(this.txtEndTime_Leave);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(392, 569);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(204, 569);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // txtTimeStep
            //
            this.txtTimeStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtTimeStep.Location = new System.Drawing.Point(274, 123);
            this.txtTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeStep.Name = "txtTimeStep";
            this.txtTimeStep.Size = new System.Drawing.Size(98, 23);
            this.txtTimeStep.TabIndex = 51;
            this.txtTimeStep.Text = "1.0";
            this.txtTimeStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtTimeStep, "Model simulation time step or initial time step for dynamic time stepping option");
            //
            // txtTREF
            //
            this.txtTREF.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtTREF.Location = new System.Drawing.Point(274, 91);
            this.txtTREF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTREF.Name = "txtTREF";
            this.txtTREF.Size = new System.Drawing.Size(98, 23);
            this.txtTREF.TabIndex = 49;
            this.txtTREF.Text = "24";
            this.txtTREF.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtTREF, "Duration of each reference time period");
            this.txtTREF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTREF_KeyDown);
            this.txtTREF.Leave += new System.EventHandler(this.txtTREF_Leave);
            //
            // txtNTC
            //
            this.txtNTC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtNTC.Location = new System.Drawing.Point(274, 60);
            this.txtNTC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNTC.Name = "txtNTC";
            this.txtNTC.Size = new System.Drawing.Size(98, 23);
            this.txtNTC.TabIndex = 47;
            this.txtNTC.Text = "1";
            this.txtNTC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtNTC, "Number of reference time periods to be used for the model run");
            this.txtNTC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNTC_KeyDown);
            this.txtNTC.Leave += new System.EventHandler(this.txtNTC_Leave);
            //
            // txtTBEGIN
            //
            this.txtTBEGIN.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtTBEGIN.Location = new System.Drawing.Point(274, 29);
            this.txtTBEGIN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTBEGIN.Name = "txtTBEGIN";
            this.txtTBEGIN.Size = new System.Drawing.Size(98, 23);
            this.txtTBEGIN.TabIndex = 45;
            this.txtTBEGIN.Text = "0";
            this.txtTBEGIN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtTBEGIN, "Number of Julian days after the base date to start the model run");
            this.txtTBEGIN.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTBEGIN_KeyDown);
            this.txtTBEGIN.Leave += new System.EventHandler(this.txtTBEGIN_Leave);
            //
            // txtMaxStep
            //
            this.txtMaxStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtMaxStep.Location = new System.Drawing.Point(294, 53);
            this.txtMaxStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxStep.Name = "txtMaxStep";
            this.txtMaxStep.Size = new System.Drawing.Size(62, 23);
            this.txtMaxStep.TabIndex = 43;
            this.txtMaxStep.Text = "0";
            this.txtMaxStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtMaxStep, "Largest time step EFDC+ may grow to, more than twice the minimum. Enter 0 to let EFDC+ use 3600 seconds.");
            //
            // txtGrowthStep
            //
            this.txtGrowthStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtGrowthStep.Location = new System.Drawing.Point(294, 177);
            this.txtGrowthStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGrowthStep.Name = "txtGrowthStep";
            this.txtGrowthStep.Size = new System.Drawing.Size(62, 23);
            this.txtGrowthStep.TabIndex = 51;
            this.txtGrowthStep.Text = "0";
            this.txtGrowthStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtGrowthStep, "Minimum number of iterations to hold the time step constant as time steps increase");
            //
            // txtDTSSDHDT
            //
            this.txtDTSSDHDT.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtDTSSDHDT.Location = new System.Drawing.Point(294, 115);
            this.txtDTSSDHDT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSDHDT.Name = "txtDTSSDHDT";
            this.txtDTSSDHDT.Size = new System.Drawing.Size(62, 23);
            this.txtDTSSDHDT.TabIndex = 47;
            this.txtDTSSDHDT.Text = "0";
            this.txtDTSSDHDT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtDTSSDHDT, "Maximum rate of change for water depths (Set to 0 to ignore)");
            //
            // txtRampupLoop
            //
            this.txtRampupLoop.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtRampupLoop.Location = new System.Drawing.Point(294, 146);
            this.txtRampupLoop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRampupLoop.Name = "txtRampupLoop";
            this.txtRampupLoop.Size = new System.Drawing.Size(62, 23);
            this.txtRampupLoop.TabIndex = 49;
            this.txtRampupLoop.Text = "1000";
            this.txtRampupLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtRampupLoop, "Number of iterations to hold the Minimum Time Step during ramp-up");
            //
            // txtMinStep
            //
            this.txtMinStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtMinStep.Location = new System.Drawing.Point(294, 22);
            this.txtMinStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinStep.Name = "txtMinStep";
            this.txtMinStep.Size = new System.Drawing.Size(62, 23);
            this.txtMinStep.TabIndex = 41;
            this.txtMinStep.Text = "0";
            this.txtMinStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtMinStep, "Smallest time step EFDC+ may use. It is also the step held during ramp-up, and every dynamic time step is a whole multiple of it.");
            //
            // txtDTSSFAC
            //
            this.txtDTSSFAC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtDTSSFAC.Location = new System.Drawing.Point(294, 84);
            this.txtDTSSFAC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSFAC.Name = "txtDTSSFAC";
            this.txtDTSSFAC.Size = new System.Drawing.Size(62, 23);
            this.txtDTSSFAC.TabIndex = 45;
            this.txtDTSSFAC.Text = "0";
            this.txtDTSSFAC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtDTSSFAC, "A safety factor applied to a minimum required time step (Dimensionless between 0 and 1. Typically 0.3)");
            //
            // chkISDYNSTP
            //
            this.chkISDYNSTP.AutoSize = true;
            this.chkISDYNSTP.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkISDYNSTP.Location = new System.Drawing.Point(202, 21);
            this.chkISDYNSTP.Name = "chkISDYNSTP";
            this.chkISDYNSTP.Size = new System.Drawing.Size(174, 19);
            this.chkISDYNSTP.TabIndex = 55;
            this.chkISDYNSTP.Text = "Use Dynamic Time Stepping";
            this.toolTipTiming.SetToolTip(this.chkISDYNSTP, "Enable dynamic time step adjustment. Disable to use a fixed time step.");
            this.chkISDYNSTP.UseVisualStyleBackColor = true;
            this.chkISDYNSTP.CheckedChanged += new System.EventHandler(this.chkISDYNSTP_CheckedChanged);
            //
            // chk3TLDYN
            //
            this.chk3TLDYN.AutoSize = true;
            this.chk3TLDYN.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chk3TLDYN.Location = new System.Drawing.Point(202, 21);
            this.chk3TLDYN.Name = "chk3TLDYN";
            this.chk3TLDYN.Size = new System.Drawing.Size(174, 19);
            this.chk3TLDYN.TabIndex = 1;
            this.chk3TLDYN.Text = "Use Dynamic Time Stepping";
            this.toolTipTiming.SetToolTip(this.chk3TLDYN, "Enable dynamic time step adjustment for the three time level solution, sized from the computed stability limits. Disable to use a fixed time step.");
            this.chk3TLDYN.UseVisualStyleBackColor = true;
            this.chk3TLDYN.CheckedChanged += new System.EventHandler(this.chk3TLDYN_CheckedChanged);
            //
            // txt3TLSafety
            //
            this.txt3TLSafety.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLSafety.Location = new System.Drawing.Point(371, 22);
            this.txt3TLSafety.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLSafety.Name = "txt3TLSafety";
            this.txt3TLSafety.Size = new System.Drawing.Size(62, 23);
            this.txt3TLSafety.TabIndex = 5;
            this.txt3TLSafety.Text = "0.5";
            this.txt3TLSafety.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLSafety, "Safety factor applied to the momentum CFL limit (dimensionless, between 0 and 1)");
            //
            // txt3TLMinStep
            //
            this.txt3TLMinStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLMinStep.Location = new System.Drawing.Point(170, 22);
            this.txt3TLMinStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLMinStep.Name = "txt3TLMinStep";
            this.txt3TLMinStep.Size = new System.Drawing.Size(62, 23);
            this.txt3TLMinStep.TabIndex = 3;
            this.txt3TLMinStep.Text = "0";
            this.txt3TLMinStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLMinStep, "Smallest time step the solver may drop to, and the step the run starts at. Every time step is a whole multiple of it, and the time step grows by it each time it grows. Must be greater than 0.");
            //
            // txt3TLDHDT
            //
            this.txt3TLDHDT.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLDHDT.Location = new System.Drawing.Point(371, 53);
            this.txt3TLDHDT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLDHDT.Name = "txt3TLDHDT";
            this.txt3TLDHDT.Size = new System.Drawing.Size(62, 23);
            this.txt3TLDHDT.TabIndex = 9;
            this.txt3TLDHDT.Text = "0";
            this.txt3TLDHDT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLDHDT, "Maximum allowable fractional depth change per time step (Set to 0 to ignore)");
            //
            // txt3TLMaxStep
            //
            this.txt3TLMaxStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLMaxStep.Location = new System.Drawing.Point(170, 53);
            this.txt3TLMaxStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLMaxStep.Name = "txt3TLMaxStep";
            this.txt3TLMaxStep.Size = new System.Drawing.Size(62, 23);
            this.txt3TLMaxStep.TabIndex = 7;
            this.txt3TLMaxStep.Text = "0";
            this.txt3TLMaxStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLMaxStep, "Largest time step the solver may grow to, rounded down to a whole multiple of the Minimum Time Step. Must be greater than 0.");
            //
            // txt3TLGrowthStep
            //
            this.txt3TLGrowthStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLGrowthStep.Location = new System.Drawing.Point(170, 84);
            this.txt3TLGrowthStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLGrowthStep.Name = "txt3TLGrowthStep";
            this.txt3TLGrowthStep.Size = new System.Drawing.Size(62, 23);
            this.txt3TLGrowthStep.TabIndex = 13;
            this.txt3TLGrowthStep.Text = "5";
            this.txt3TLGrowthStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLGrowthStep, "Minimum number of iterations to hold the time step constant before it may grow again");
            //
            // grbTiming
            //
            this.grbTiming.Controls.Add(this.btnInitialize);
            this.grbTiming.Controls.Add(this.label14);
            this.grbTiming.Controls.Add(this.txtTimeStep);
            this.grbTiming.Controls.Add(this.label15);
            this.grbTiming.Controls.Add(this.txtTREF);
            this.grbTiming.Controls.Add(this.label16);
            this.grbTiming.Controls.Add(this.txtNTC);
            this.grbTiming.Controls.Add(this.label17);
            this.grbTiming.Controls.Add(this.txtTBEGIN);
            this.grbTiming.Location = new System.Drawing.Point(11, 114);
            this.grbTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Name = "grbTiming";
            this.grbTiming.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Size = new System.Drawing.Size(481, 160);
            this.grbTiming.TabIndex = 7;
            this.grbTiming.TabStop = false;
            this.grbTiming.Text = "Model Run Timing";
            //
            // btnInitialize
            //
            this.btnInitialize.Location = new System.Drawing.Point(380, 120);
            this.btnInitialize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitialize.Name = "btnInitialize";
            this.btnInitialize.Size = new System.Drawing.Size(88, 27);
            this.btnInitialize.TabIndex = 52;
            this.btnInitialize.Text = "Initialize";
            this.btnInitialize.UseVisualStyleBackColor = true;
            this.btnInitialize.Click += new System.EventHandler(this.btnInitialize_Click);
            //
            // label14
            //
            this.label14.Location = new System.Drawing.Point(36, 123);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(238, 21);
            this.label14.TabIndex = 50;
            this.label14.Text = "Time Step (seconds):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label15
            //
            this.label15.Location = new System.Drawing.Point(24, 91);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(250, 21);
            this.label15.TabIndex = 48;
            this.label15.Text = "Duration of Reference Period (hours):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label16
            //
            this.label16.Location = new System.Drawing.Point(23, 60);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(251, 21);
            this.label16.TabIndex = 46;
            this.label16.Text = "Number of Reference Periods:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label17
            //
            this.label17.Location = new System.Drawing.Point(23, 28);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(251, 22);
            this.label17.TabIndex = 44;
            this.label17.Text = "Time of Start (days):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // grbDynamic3TL
            //
            this.grbDynamic3TL.Controls.Add(this.grpDynamic3TLOptions);
            this.grbDynamic3TL.Controls.Add(this.chk3TLDYN);
            this.grbDynamic3TL.Location = new System.Drawing.Point(542, 288);
            this.grbDynamic3TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Name = "grbDynamic3TL";
            this.grbDynamic3TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Size = new System.Drawing.Size(481, 176);
            this.grbDynamic3TL.TabIndex = 9;
            this.grbDynamic3TL.TabStop = false;
            this.grbDynamic3TL.Text = "Dynamic Time Step Options";
            //
            // grpDynamic3TLOptions
            //
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLRampupLoop);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLRampup);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLSafety);
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLSafety);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLMinStep);
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLMinStep);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLDHDT);
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLDHDT);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLMaxStep);
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLMaxStep);
            this.grpDynamic3TLOptions.Controls.Add(this.lbl3TLGrowthStep);
            this.grpDynamic3TLOptions.Controls.Add(this.txt3TLGrowthStep);
            this.grpDynamic3TLOptions.Location = new System.Drawing.Point(17, 42);
            this.grpDynamic3TLOptions.Name = "grpDynamic3TLOptions";
            this.grpDynamic3TLOptions.Size = new System.Drawing.Size(449, 121);
            this.grpDynamic3TLOptions.TabIndex = 2;
            this.grpDynamic3TLOptions.TabStop = false;
            //
            // lbl3TLSafety
            //
            this.lbl3TLSafety.Location = new System.Drawing.Point(244, 22);
            this.lbl3TLSafety.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLSafety.Name = "lbl3TLSafety";
            this.lbl3TLSafety.Size = new System.Drawing.Size(125, 23);
            this.lbl3TLSafety.TabIndex = 4;
            this.lbl3TLSafety.Text = "Safety Factor:";
            this.lbl3TLSafety.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lbl3TLMinStep
            //
            this.lbl3TLMinStep.Location = new System.Drawing.Point(4, 22);
            this.lbl3TLMinStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLMinStep.Name = "lbl3TLMinStep";
            this.lbl3TLMinStep.Size = new System.Drawing.Size(160, 23);
            this.lbl3TLMinStep.TabIndex = 2;
            this.lbl3TLMinStep.Text = "Minimum Time Step (s):";
            this.lbl3TLMinStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lbl3TLDHDT
            //
            this.lbl3TLDHDT.Location = new System.Drawing.Point(244, 53);
            this.lbl3TLDHDT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLDHDT.Name = "lbl3TLDHDT";
            this.lbl3TLDHDT.Size = new System.Drawing.Size(125, 23);
            this.lbl3TLDHDT.TabIndex = 8;
            this.lbl3TLDHDT.Text = "Maximum dH/dT:";
            this.lbl3TLDHDT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lbl3TLMaxStep
            //
            this.lbl3TLMaxStep.Location = new System.Drawing.Point(4, 53);
            this.lbl3TLMaxStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLMaxStep.Name = "lbl3TLMaxStep";
            this.lbl3TLMaxStep.Size = new System.Drawing.Size(160, 23);
            this.lbl3TLMaxStep.TabIndex = 6;
            this.lbl3TLMaxStep.Text = "Maximum Time Step (s):";
            this.lbl3TLMaxStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lbl3TLGrowthStep
            //
            this.lbl3TLGrowthStep.Location = new System.Drawing.Point(4, 84);
            this.lbl3TLGrowthStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLGrowthStep.Name = "lbl3TLGrowthStep";
            this.lbl3TLGrowthStep.Size = new System.Drawing.Size(160, 23);
            this.lbl3TLGrowthStep.TabIndex = 12;
            this.lbl3TLGrowthStep.Text = "Growth Step:";
            this.lbl3TLGrowthStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // grbDynamic2TL
            //
            this.grbDynamic2TL.Controls.Add(this.grpDynamicTimeStep);
            this.grbDynamic2TL.Controls.Add(this.chkISDYNSTP);
            this.grbDynamic2TL.Location = new System.Drawing.Point(11, 296);
            this.grbDynamic2TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Name = "grbDynamic2TL";
            this.grbDynamic2TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Size = new System.Drawing.Size(481, 265);
            this.grbDynamic2TL.TabIndex = 8;
            this.grbDynamic2TL.TabStop = false;
            this.grbDynamic2TL.Text = "Dynamic Time Step Options";
            //
            // grpDynamicTimeStep
            //
            this.grpDynamicTimeStep.Controls.Add(this.lblMinStep);
            this.grpDynamicTimeStep.Controls.Add(this.txtMinStep);
            this.grpDynamicTimeStep.Controls.Add(this.txtDTSSFAC);
            this.grpDynamicTimeStep.Controls.Add(this.label13);
            this.grpDynamicTimeStep.Controls.Add(this.label19);
            this.grpDynamicTimeStep.Controls.Add(this.txtRampupLoop);
            this.grpDynamicTimeStep.Controls.Add(this.txtMaxStep);
            this.grpDynamicTimeStep.Controls.Add(this.label12);
            this.grpDynamicTimeStep.Controls.Add(this.label18);
            this.grpDynamicTimeStep.Controls.Add(this.txtDTSSDHDT);
            this.grpDynamicTimeStep.Controls.Add(this.txtGrowthStep);
            this.grpDynamicTimeStep.Controls.Add(this.label11);
            this.grpDynamicTimeStep.Location = new System.Drawing.Point(17, 42);
            this.grpDynamicTimeStep.Name = "grpDynamicTimeStep";
            this.grpDynamicTimeStep.Size = new System.Drawing.Size(449, 211);
            this.grpDynamicTimeStep.TabIndex = 56;
            this.grpDynamicTimeStep.TabStop = false;
            //
            // lblMinStep
            //
            this.lblMinStep.Location = new System.Drawing.Point(14, 21);
            this.lblMinStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinStep.Name = "lblMinStep";
            this.lblMinStep.Size = new System.Drawing.Size(278, 23);
            this.lblMinStep.TabIndex = 40;
            this.lblMinStep.Text = "Minimum Time Step (seconds):";
            this.lblMinStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label13
            //
            this.label13.Location = new System.Drawing.Point(68, 83);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(224, 23);
            this.label13.TabIndex = 44;
            this.label13.Text = "Safety Factor:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label19
            //
            this.label19.Location = new System.Drawing.Point(14, 52);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(278, 23);
            this.label19.TabIndex = 42;
            this.label19.Text = "Maximum Time Step (seconds):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label12
            //
            this.label12.Location = new System.Drawing.Point(68, 145);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(224, 23);
            this.label12.TabIndex = 48;
            this.label12.Text = "# Ramp-up Loops:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label18
            //
            this.label18.Location = new System.Drawing.Point(68, 176);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(224, 23);
            this.label18.TabIndex = 50;
            this.label18.Text = "Growth Step:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label11
            //
            this.label11.Location = new System.Drawing.Point(68, 114);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(224, 23);
            this.label11.TabIndex = 46;
            this.label11.Text = "Maximum dH/dT:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLRampupLoop
            //
            this.txt3TLRampupLoop.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txt3TLRampupLoop.Location = new System.Drawing.Point(371, 84);
            this.txt3TLRampupLoop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLRampupLoop.Name = "txt3TLRampupLoop";
            this.txt3TLRampupLoop.Size = new System.Drawing.Size(62, 23);
            this.txt3TLRampupLoop.TabIndex = 15;
            this.txt3TLRampupLoop.Text = "1000";
            this.txt3TLRampupLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txt3TLRampupLoop, "Number of iterations held at the Minimum Time Step at startup before the stability criteria may change it");
            //
            // lbl3TLRampup
            //
            this.lbl3TLRampup.Location = new System.Drawing.Point(244, 84);
            this.lbl3TLRampup.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLRampup.Name = "lbl3TLRampup";
            this.lbl3TLRampup.Size = new System.Drawing.Size(125, 23);
            this.lbl3TLRampup.TabIndex = 14;
            this.lbl3TLRampup.Text = "Ramp-up Loops:";
            this.lbl3TLRampup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // frmModelTimes
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(503, 605);
            this.Controls.Add(this.grbTiming);
            this.Controls.Add(this.grbDynamic3TL);
            this.Controls.Add(this.grbDynamic2TL);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtEndTime);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtStartTime);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtBASEDATE);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModelTimes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "240418965";
            this.Text = "Simulation Timing Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmModelTimes_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmModelTimes_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmModelTimes_HelpRequested);
            this.grbTiming.ResumeLayout(false);
            this.grbTiming.PerformLayout();
            this.grbDynamic3TL.ResumeLayout(false);
            this.grbDynamic3TL.PerformLayout();
            this.grpDynamic3TLOptions.ResumeLayout(false);
            this.grpDynamic3TLOptions.PerformLayout();
            this.grbDynamic2TL.ResumeLayout(false);
            this.grbDynamic2TL.PerformLayout();
            this.grpDynamicTimeStep.ResumeLayout(false);
            this.grpDynamicTimeStep.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
