/*
 * Handles main-window commands that act on the active MDI child: tide harmonics, the recent-models
 * menu, pushing model and time input to child forms, refreshing output, editing time frames, chart
 * toolbar commands and loading a profile layout. Most handlers test the runtime type of
 * ActiveMdiChild and forward to a method on that form, or fall back to a message or to opening a
 * new form. LoadIconSingleChart turns a numeric Tag on the clicked control into a call on a chart
 * form, and most of its cases call ResetToolStripTS first. The methods share m_manager's active
 * model and time array, timeControl1, LProfiles and the interval and station toolbar controls,
 * whose Enabled state and text follow the chart's current index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using PelriRio;
using Sentry;
using FolderSettings = EVRALIX.Common.SystemHelpers.FolderSettings;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region Global Variables

        #region Download Data
        /// <summary>
        /// Tide series generation is forwarded only when a frmView2D is the active child, because
        /// that view holds the boundary cells the message asks the user to select; any other active
        /// child, or none, gets the warning instead.
        /// </summary>
        private void mnuDownloadTides_Click(object sender, EventArgs e)
        {
            var cellForm = ActiveMdiChild as frmView2D;
            if (cellForm != null)
            {
                cellForm.GetHarmonicsData(sender, e);
            }
            else
            {
                var msg = "You should bring up a 2DH View and select cells at a model boundary\n" +
                    "to be able to generate a water level data series for these cells.";
                Common.SystemHelpers.DialogService.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #endregion

        #region WPF Menu Functions 

        #region General Menus

        /// <summary>
        /// Hides any item added with empty text so unlabeled items do not appear as blank menu
        /// entries.
        /// </summary>
        private void menuStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            if (e.Item.Text == "")
                e.Item.Visible = false;
        }
        /// <summary>
        /// Records newest in the project history through EE_Settings, then rebuilds the dropdown
        /// from the whole history.
        /// </summary>
        public void UpdateRecentModels(string newest = "")
        {
            try
            {
                EE_Settings.AddFile(LayoutType.Proj, newest);
                var recentModels = EE_Settings.GetHistory(LayoutType.Proj);
                mnuRecentModels.DropDownItems.Clear();
                // Walks the history from its last entry to its first, so the last entry is listed
                // at the top; with history [A, B, C] the menu reads C, B, A.
                for (int i = recentModels.Count; i > 0; --i)
                {
                    var menu = new ToolStripMenuItem(recentModels[i - 1]);
                    menu.Click += menuRecentFile_Click;
                    menu.MouseDown += menuRecentFile_MouseDown;
                    mnuRecentModels.DropDownItems.Add(menu);
                }
                // The menu is enabled even when the history is empty.
                mnuRecentModels.Enabled = true;
            }
            catch (Exception e)
            {
                // Failures are written to the console and reported to Sentry instead of being
                // raised to the caller.
                Console.WriteLine(e.ToString());
                SentrySdk.CaptureException(e);
            }
        }

        #endregion

        #region Control Center

        /// <summary>
        /// Pushes the active model to every child implementing IFormInputUpdater, and the model
        /// start time and play state to every child implementing IFormTimeUpdater. A cell map is
        /// redrawn unless the sender is itself a cell map, so a map that raised the change does not
        /// redraw itself twice.
        /// </summary>
        public void UpdateModelInput(object sender, EventArgs e)
        {
            foreach (var child in MdiChildren)
            {
                var model = (EFDC.Model)m_manager.ActiveModel;
                var childType = child.GetType();
                if (childType.GetInterfaces().Contains(typeof(IFormInputUpdater)))
                {
                    var interfaceType = typeof(IFormInputUpdater);
                    if (interfaceType == null)
                        continue;
                    // The method is looked up on the interface and invoked on the child, which
                    // runs the child's implementation; the argument array must match that method's
                    // parameters.
                    var method = interfaceType.GetMethod("UpdateModelInput");
                    method.Invoke(child, [model]);
                }
                if (childType.GetInterfaces().Contains(typeof(IFormTimeUpdater)))
                {
                    // Skips a time update for any child whose class name equals the sender form's
                    // Name, so the form that raised the change is not sent its own time back; a
                    // non-form sender updates every time-aware child.
                    if (sender is not Form || (sender is Form && ((Form)sender).Name != childType.Name))
                    {
                        var interfaceType = typeof(IFormTimeUpdater);
                        if (interfaceType == null)
                            continue;
                        var method = interfaceType.GetMethod("UpdateTimeInput");
                        method.Invoke(child, [model.Timing.DateBegin, timeControl1.Play]);
                    }
                }

                if (child is frmCellMap && !(sender is frmCellMap))
                {
                    (child as frmCellMap).Redraw();
                }
            }
        }
        #region Control Center Toolbar : Page Index Code

        #endregion
        #region Control Center Toolbar
        /// <summary>
        /// Rescans output for the model of an active frmModelControl, then re-shows its output
        /// report; for any other child the active model is rescanned.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                var fm = this.ActiveMdiChild;
                if (fm is frmModelControl)
                {
                    RescanOutput((fm as frmModelControl).Model);
                    (fm as frmModelControl).ShowReport((fm as frmModelControl).Model, MainMenuItems.Output);
                }
                else
                {
                    RescanOutput(this.ActiveModel);
                }
                var minTimeStep = this.ActiveModel.Results.GetMinTimeStep();
                // Sets the time matching tolerance to half the smallest result step scaled by
                // 1440; a step of 0.01 gives 0.01 * 1440 / 2 = 7.2, and a NaN step falls back to
                // 1.
                m_manager.TimeArray.Tolerance = !double.IsNaN(minTimeStep) ? minTimeStep * 1440 / 2d : 1d;
                // Re-applies the model chosen in the combo box so the manager and time control
                // pick up the rescanned results.
                var m = (EFDC.Model)cbxActiveModel.ComboBox.SelectedItem;
                if (m != null)
                {
                    m_manager.SetActiveModel(m, timeControl1);
                    ShowActiveModel(true);
                }
                // Time options are rebuilt last, after the active model has been set again.
                ChangeTimeOptions(sender, e);
            }
            catch (Exception ee)
            {
                // Errors are only reported to Sentry; the user sees no message.
                SentrySdk.CaptureException(ee);
            }
        }

        /// <summary>
        /// Opens the time-frame editor for the active 2D or 3D view or plot. When a menu item
        /// carries a TimeFrame in its Tag, that frame is passed to the editor. Other active
        /// children, or no active model, make this a no-op.
        /// </summary>
        private void btnFrames_Click(object sender, EventArgs e)
        {
            var model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) return;

            TimeFrame currentTimeFrame = null;
            if (sender is ToolStripMenuItem)
            {
                var menu = sender as ToolStripMenuItem;
                if (menu.Tag != null)
                {
                    currentTimeFrame = menu.Tag as TimeFrame;
                }
            }
            // The current time is read before the dialog opens so each view can return to it after
            // its frames are rebuilt.
            var curTimeHour = timeControl1.GetTime(model.Timing.DateBase);
            var ownerForm = ActiveMdiChild;

            if (ownerForm is frmView2D)
            {
                var curForm = ownerForm as frmView2D;
                var f = new frm_TimeFrame(curForm, model, curForm.TimeFrames, currentTimeFrame);
                // Positions the dialog relative to the owning view before it is shown modally.
                Utilities.SetControlCenter(curForm, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // Frames are rebuilt only when the dialog returns OK.
                    curForm.UpdateTimeFrames(true, curTimeHour);
                }
            }
            else if (ownerForm is frmView3D)
            {
                var curForm = ownerForm as frmView3D;
                var f = new frm_TimeFrame(curForm, model, curForm.TimeFrames, currentTimeFrame);
                Utilities.SetControlCenter(curForm, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    curForm.UpdateTimeFrames(true, curTimeHour);
                }
            }
            else if (ownerForm is EVRALIX.frmPlotLP)
            {
                var curForm = ownerForm as EVRALIX.frmPlotLP;
                var f = new frm_TimeFrame(curForm, model, curForm.TimeFrames, currentTimeFrame);
                Utilities.SetControlCenter(curForm, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    curForm.UpdateTimeFrames(true, curTimeHour);
                }
            }
            else if (ownerForm is EVRALIX.frmPlotVP)
            {
                var curForm = ownerForm as EVRALIX.frmPlotVP;
                var f = new frm_TimeFrame(curForm, model, curForm.TimeFrames, currentTimeFrame);
                Utilities.SetControlCenter(curForm, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    curForm.UpdateTimeFrames(true, curTimeHour);
                }
            }
            else if (ownerForm is EVRALIX.frmPlot2DVView)
            {
                var curForm = ownerForm as EVRALIX.frmPlot2DVView;
                var f = new frm_TimeFrame(curForm, model, curForm.TimeFrames, currentTimeFrame);
                Utilities.SetControlCenter(curForm, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    curForm.UpdateTimeFrames(true, curTimeHour);
                }
            }
        }
        /// <summary>
        /// Runs the chart command whose number is in the sender's Tag.
        /// </summary>
        private void LoadIconSingleChart(frmPlotEEChart form, object sender, EventArgs e)
        {
            // The default of 5 applies when the sender is none of the listed control types, or a
            // menu item whose Tag is null or empty, so such calls open the series properties.
            var type = 5;
            var idx = 0;
            var cnt = 0;
            if (sender is ToolStripButton)
            {
                // Convert.ToInt16 returns 0 for a null Tag, which matches no case and does
                // nothing; non-numeric Tag text throws.
                type = Convert.ToInt16((sender as ToolStripButton).Tag);
            }
            else if (sender is ToolStripSplitButton)
            {
                type = Convert.ToInt16((sender as ToolStripSplitButton).Tag);
            }
            else if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag != null && !string.IsNullOrEmpty((sender as ToolStripMenuItem).Tag.ToString()))
            {
                type = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
            }
            else if (sender is ToolStripTextBox)
            {
                type = Convert.ToInt16((sender as ToolStripTextBox).Tag);
            }
            // Numbers without a case are ignored. Most cases call ResetToolStripTS on the form
            // before forwarding.
            switch (type)
            {
                case 1:
                    ResetToolStripTS(form);
                    form.loadLayoutToolStripMenuItem_Click(sender, e);
                    break;
                case 2:
                    ResetToolStripTS(form);
                    form.saveLayoutToolStripMenuItem_Click(sender, e);
                    break;
                // Tags 29 and 30 both call the same axis font handler.
                case 29:
                    ResetToolStripTS(form);
                    form.btnAxisFonts_Click(sender, e);
                    break;
                case 30:
                    ResetToolStripTS(form);
                    form.btnAxisFonts_Click(sender, e);
                    break;
                case 31:
                    ResetToolStripTS(form);
                    form.btnIncreaseAxisFonts_Click(sender, e); //Increase axis fonts
                    break;
                case 32:
                    ResetToolStripTS(form);
                    form.btndecreaseAxisFonts_Click(sender, e); //Decrease axis fonts
                    break;
                case 33:
                    ResetToolStripTS(form);
                    form.btnincreaseLegendFonts_Click(sender, e); //Increase legend fonts
                    break;
                case 34:
                    ResetToolStripTS(form);
                    form.btndecreaseLegendFonts_Click(sender, e); //Decrease legend fonts
                    break;
                case 35:
                    ResetToolStripTS(form);
                    form.btnAnimation_Click(sender, e);
                    break;
                case 36:
                    ResetToolStripTS(form);
                    form.btnShowGrid_Click(sender, e);//Show grid line

                    break;
                case 3:
                    ResetToolStripTS(form);
                    form.btnSaveAllLayout_Click(sender, e);
                    break;
                case 4:
                    ResetToolStripTS(form);
                    form.btnGraphics_Click(sender, e);
                    break;
                // A chart of type View2DV opens its properties through Properties2DV; every other
                // chart opens the data series dialog.
                case 5:
                    ResetToolStripTS(form);
                    if (form.Type == EVRALIX.ChartType.View2DV)
                        Properties2DV(form, e);
                    else
                        form.dataSeriesToolStripMenuItem_Click(sender, e);
                    break;
                case 6:
                    ResetToolStripTS(form);
                    form.importToolStripMenuItem_Click(sender, e);
                    break;
                case 7:
                    ResetToolStripTS(form);
                    form.btnExport_Click(sender, e);
                    break;
                case 8:
                    ResetToolStripTS(form);
                    form.btnComments_Click(sender, e);
                    break;
                case 9:
                    ResetToolStripTS(form);
                    form.btnMarker_Click(sender, e);
                    break;
                case 10:
                    ResetToolStripTS(form);
                    form.btnSetting_Click(sender, e);
                    break;
                case 11:
                    ResetToolStripTS(form);
                    form.btnApplyStyle_Click(sender, e);
                    break;
                case 12:
                    ResetToolStripTS(form);
                    form.btnMoveLeft_Click(sender, e);
                    break;
                case 13:
                    ResetToolStripTS(form);
                    form.btnMoveDown_Click(sender, e);
                    break;
                case 14:
                    ResetToolStripTS(form);
                    form.btnMoveUp_Click(sender, e);
                    break;
                case 15:
                    ResetToolStripTS(form);
                    form.btnMoveRight_Click(sender, e);
                    break;
                case 16:
                    ResetToolStripTS(form);
                    form.btnZoomIn_Click(sender, e);
                    break;
                case 17:
                    ResetToolStripTS(form);
                    form.btnZoomOut_Click(sender, e);
                    break;
                case 18:
                    ResetToolStripTS(form);
                    form.btnZoomExtents_Click(sender, e);
                    break;
                // Pan does not call ResetToolStripTS. A checked sender unchecks btnTSPan and
                // switches the form to Pan; an unchecked sender returns it to Zoom.
                case 19:
                    //Pan
                    if ((sender != null && sender is ToolStripMenuItem && (sender as ToolStripMenuItem).CheckState == CheckState.Checked))
                    {
                        btnTSPan.Checked = false;
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.Pan);
                    }
                    else if ((sender != null && sender is ToolStripButton && (sender as ToolStripButton).CheckState == CheckState.Checked))
                    {
                        btnTSPan.Checked = false;
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.Pan);
                    }
                    else
                    {
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.Zoom);
                    }
                    break;
                // Same pattern as Pan, using btnTSZoomArea and ZoomArea mode.
                case 20:
                    //Zoom area
                    if ((sender != null && sender is ToolStripMenuItem && (sender as ToolStripMenuItem).CheckState == CheckState.Checked))
                    {
                        btnTSZoomArea.Checked = false;
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.ZoomArea);
                    }
                    else if ((sender != null && sender is ToolStripButton && (sender as ToolStripButton).CheckState == CheckState.Checked))
                    {
                        btnTSZoomArea.Checked = false;
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.ZoomArea);
                    }
                    else
                    {
                        form.ChangeMouseModeState(EVRALIX.Common.OpenGL.MouseMode.Zoom);
                    }
                    break;
                // The station text box shows GroupIdx plus one, so group 0 is displayed as 1.
                case 21:
                    ResetToolStripTS(form);
                    form.btnAnimation_Click(sender, e);
                    txtCurStation.Text = (form.GroupIdx + 1).ToString();
                    break;
                case 22:
                    ResetToolStripTS(form);
                    form.btnPreviousSeries_Click(sender, e);
                    txtCurStation.Text = (form.GroupIdx + 1).ToString();
                    break;
                // Unlike tag 22, the next-series command leaves the station text box unchanged.
                case 23:
                    ResetToolStripTS(form);
                    form.btnNextSeries_Click(sender, e);
                    break;
                // Tags 37 to 39 cast the form to frmPlotCalibTS, so they throw for any other
                // chart. After the step, idx is the 1-based interval; with 5 intervals and idx 1,
                // Previous is disabled and Next enabled, and with only 1 interval both are
                // disabled.
                case 37:
                    ResetToolStripTS(form);
                    form.btnPreviousInterval_Click(sender, e);
                    idx = ((frmPlotCalibTS)form).SeriesIdx + 1;
                    cnt = ((frmPlotCalibTS)form).nSeries;
                    if (idx > 1 && idx <= cnt)
                    {
                        btnPreviousInterval.Enabled = true;
                        btnNextInterval.Enabled = true;
                    }
                    if (idx <= 1)
                    {
                        btnPreviousInterval.Enabled = false;
                        btnNextInterval.Enabled = idx < cnt;
                    }
                    txtCurInterval.Text = idx.ToString();
                    break;
                // With 5 intervals and idx reaching 5, Next is disabled and Previous stays enabled
                // because 5 > 1.
                case 38:
                    ResetToolStripTS(form);
                    form.btnNextInterval_Click(sender, e);
                    idx = ((frmPlotCalibTS)form).SeriesIdx + 1;
                    cnt = ((frmPlotCalibTS)form).nSeries;
                    if (idx > 1 && idx < cnt)
                    {
                        btnNextInterval.Enabled = true;
                        btnPreviousInterval.Enabled = true;
                    }
                    if (idx >= cnt)
                    {
                        btnNextInterval.Enabled = false;
                        btnPreviousInterval.Enabled = idx > 1;
                    }
                    txtCurInterval.Text = idx.ToString();
                    break;
                // Parses the typed interval, passing idx, still 0 here, as the second argument. It
                // then reads back the form's own SeriesIdx so the box shows the interval the form
                // actually accepted.
                case 39:
                    ResetToolStripTS(form);
                    idx = Utilities.ParseInt(txtCurInterval.Text, idx);
                    (form as EVRALIX.frmPlotCalibTS).UpdateCurPage(idx);
                    form.txtCurPage_Leave(sender, e);
                    idx = ((frmPlotCalibTS)form).SeriesIdx + 1;
                    cnt = ((frmPlotCalibTS)form).nSeries;
                    // With idx 3 of 5, this check and the Previous check further down both enable
                    // their buttons; at idx 5 only Previous stays enabled.
                    if (idx > 1 && idx < cnt)
                    {
                        btnNextInterval.Enabled = true;
                    }
                    if (idx >= cnt)
                    {
                        btnNextInterval.Enabled = false;
                    }
                    if (idx > 1 && idx <= cnt)
                    {
                        btnPreviousInterval.Enabled = true;
                    }
                    if (idx <= 1)
                    {
                        btnPreviousInterval.Enabled = false;
                    }
                    txtCurInterval.Text = idx.ToString();
                    break;
                // The station number is read from txtTSCurStation, not from txtCurStation, which
                // tags 21 and 22 write.
                case 40:
                    ResetToolStripTS(form);
                    idx = Utilities.ParseInt(txtTSCurStation.Text, idx);
                    form.UpdateCurStation(idx);
                    form.txtCurStation_Leave(sender, e);
                    break;
            }
        }
        /// <summary>
        /// Sends toolbar and menu clicks to the active chart. The specific plot types are tested
        /// before frmPlotEEChart: they are all passed to LoadIconSingleChart as frmPlotEEChart, and
        /// a general test first would skip the GotoTimeClicked hookup.
        /// </summary>
        private void tspTSeries_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is EVRALIX.frmPlot2DVView)
            {
                var form = (EVRALIX.frmPlot2DVView)ActiveMdiChild;
                // Routes the chart's go-to-time requests back to OnGotoTime_Click in the main
                // form.
                form.GotoTimeClicked += new EventHandler<EventArgs>(OnGotoTime_Click);
                LoadIconSingleChart(form, sender, e);
            }
            else if (ActiveMdiChild is EVRALIX.frmPlotLP)
            {
                var form = (EVRALIX.frmPlotLP)ActiveMdiChild;
                form.GotoTimeClicked += new EventHandler<EventArgs>(OnGotoTime_Click);
                LoadIconSingleChart(form, sender, e);
            }
            else if (ActiveMdiChild is EVRALIX.frmPlotVP)
            {
                var form = (EVRALIX.frmPlotVP)ActiveMdiChild;
                form.GotoTimeClicked += new EventHandler<EventArgs>(OnGotoTime_Click);
                LoadIconSingleChart(form, sender, e);
            }
            else if (ActiveMdiChild is EVRALIX.frmPlotTS)
            {
                var form = (EVRALIX.frmPlotTS)ActiveMdiChild;
                form.GotoTimeClicked += new EventHandler<EventArgs>(OnGotoTime_Click);
                LoadIconSingleChart(form, sender, e);
            }
            else if (ActiveMdiChild is EVRALIX.frmPlotEEChart)
            {
                var form = (EVRALIX.frmPlotEEChart)ActiveMdiChild;
                LoadIconSingleChart(form, sender, e);
            }
            else
            {
                // With no chart active, only the four load-layout menu items do anything; each
                // opens a new chart from a saved layout.
                if (sender is ToolStripMenuItem)
                {
                    if (sender == mnuTSLoadSettings)
                    {
                        LoadLayoutTS(sender, e);
                    }
                    else if (sender == mnu2DVLoadLayout)
                    {
                        LoadLayout2DV(sender, e);
                    }
                    else if (sender == mnuLPLoadLayout)
                    {
                        LoadLayoutLP(sender, e);
                    }
                    else if (sender == mnuVP_LoadLayout)
                    {
                        LoadLayoutVP(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a frmPlotLP for the active model and seeds its profiles from LProfiles through
        /// GetProfiles, then lets the user pick a layout. On OK the profiles are checked, kept in
        /// LProfiles and wired to PlotLProfiles; on cancel the form is closed.
        /// </summary>
        private void LoadLayoutLP(object sender, EventArgs e)
        {
            var model = (EFDC.Model)m_manager.ActiveModel;
            if (model == null) return;
            // The time index is saved so it can be restored after the dialog.
            var curTimeIdx = timeControl1.Index;
            var f = new EVRALIX.frmPlotLP(this, model, Manager);
            SetEventLP(f, sender, e);
            var chart = f.EFDC_Chart;
            f.Text = f.ToString();
            chart.Profiles = GetProfiles(model, LProfiles, true);
            var lo = new LoadLayoutDialog(f, model, f.LayoutFilter, false);
            Utilities.SetControlCenter(this, lo);
            if (lo.ShowDialog(this) == DialogResult.OK)
            {
                f.Visible = true;
                // A layout is rejected when it has no profiles or its first profile has no cells.
                // In that case the profiles are still stored in LProfiles and a warning is shown.
                if (chart.Profiles.Count <= 0 || (chart.Profiles.Count > 0 && chart.Profiles[0].CellProfiles.Count <= 0))
                {
                    LProfiles = chart.Profiles;
                    Common.SystemHelpers.DialogService.Show("Bad Profile Definition! Try Again!");
                    // This early return skips the time index restore at the end of the method.
                    return;
                }
                if (chart.Profiles != null && chart.Profiles.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    LProfiles = chart.Profiles;
                    // Later plot requests from the form are handled by PlotLProfiles in the main
                    // form.
                    f.OnPlotLProfiles += new System.EventHandler(PlotLProfiles);
                    f.showLPOpt = false;
                    this.Cursor = Cursors.Default;
                }
                // When no layout settings file exists, the layout folder defaults to the settings
                // file's directory, and the export paths default to it only if they are unset.
                if (!LayoutSettings.FileExists)
                {
                    f.LayoutFilePath = Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
                    if (f.DataExportPath == null)
                        f.DataExportPath = f.LayoutFilePath;
                    if (f.ImageExportPath == null)
                        f.ImageExportPath = f.LayoutFilePath;
                }
                f.Show();
                f.Activate();
            }
            else
            {
                f.Close();
            }
            // Returns the main time control to the step it had before the dialog opened.
            timeControl1.Index = curTimeIdx;
        }
        #endregion

        #endregion
        #endregion
    }
}
