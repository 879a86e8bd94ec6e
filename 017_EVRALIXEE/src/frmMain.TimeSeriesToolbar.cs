/*
 * Partial main-window code that routes toolbar and menu commands to the active MDI child or opens
 * new child forms and dialogs for the active model. Time-series, vertical-profile calibration and
 * 2D view windows get their layout, navigation and contour commands here. Calibration-profile
 * commands are picked by an integer Tag on the clicked control and forwarded to the plot. The
 * toolbar's page and station boxes and buttons are then re-synced from the plot's page, chart and
 * group indexes. Several handlers read the shared time slider (timeControl1) and either restore it
 * or pass its current time on to the plot or dialog they open.
 */
using EVRALIX.Controls;

namespace EVRALIX.EE
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Newtonsoft.Json;
    using System.Net.Http;
    using EVRALIX.Common;
    using EVRALIX.EFDC;
    using static EVRALIX.TS_General;
    using EVRALIX.Common.OpenGL;
    using EVRALIX.EFDC.BoundaryConditions;
    using static EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers;
    using PelriRio;
    using System.Management;
    using PostHog;
    using Sentry;
    using EVRALIX.Common.SystemHelpers;
    using Microsoft.Web.WebView2.Core;
    using Microsoft.Web.WebView2.WinForms;
    using Process = System.Diagnostics.Process;
    using Timer = System.Windows.Forms.Timer;
    

    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a time-series plot and lets the user pick a layout for it before it is shown. The
        /// plot becomes an MDI child only if the layout dialog returns OK; otherwise it is closed
        /// without ever being shown.
        /// </summary>
        private void LoadLayoutTS(object sender, EventArgs e)
        {
            Model _activeModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (_activeModel == null) return;

            // The slider index is saved here and written back at the end, so the slider ends where
            // it was whatever the dialog or plot did to it.
            int _tInd = timeControl1.Index;

            frmPlotTS frmPlot = new frmPlotTS(this, _activeModel, Manager);
            SetEventPlotEEChart(frmPlot);

            frmPlot.Text = frmPlot.ToString();
            LoadLayoutDialog _ldlg = new LoadLayoutDialog(frmPlot, _activeModel, frmPlot.LayoutFilter, false, diag);

            Utilities.SetControlCenter(this, _ldlg);
            DialogResult result = _ldlg.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                // When no layout settings file exists yet, the plot's folders come from the
                // settings path. The export folders fall back to the layout folder only if they
                // are still null, so paths already set are kept.
                if (!LayoutSettings.FileExists)
                {
                    if (!string.IsNullOrEmpty(LayoutSettings.LayoutSettingsFile))
                        frmPlot.LayoutFilePath = Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
                    if (frmPlot.DataExportPath == null)
                        frmPlot.DataExportPath = frmPlot.LayoutFilePath;
                    if (frmPlot.ImageExportPath == null)
                        frmPlot.ImageExportPath = frmPlot.LayoutFilePath;

                }

                SetChildForm(frmPlot);
                frmPlot.Show();
                frmPlot.Activate();
            }
            else
            {
                frmPlot.Close();
            }

            timeControl1.Index = _tInd;
        }

        /// <summary>
        /// Clears the main toolbar's zoom-area and pan toggles and sets the chart's mouse mode to
        /// None. Either chart type is handled; a form of any other type only has its toolbar
        /// buttons cleared. Called before contour commands so that no drag mode stays active.
        /// </summary>
        private void ResetToolStripTS(Form form)
        {
            btnTSZoomArea.Checked = false;
            btnTSPan.Checked = false;
            if (form is frmPlotEvralixChart)
            {
                frmPlotEvralixChart frmPlot = (frmPlotEvralixChart)form;
                frmPlot.ChangeMouseModeState(MouseMode.None);
            }
            if (form is frmPlotEEChart)
            {
                frmPlotEEChart frmPlot = (frmPlotEEChart)form;
                frmPlot.ChangeMouseModeState(MouseMode.None);
            }
        }

        private void ContourMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is frmPlotTS)
            {
                var frmPlot = (frmPlotTS)ActiveMdiChild;
                
                // Tag selects the action. Convert.ToInt16 turns a null Tag into 0, which matches
                // no case, so such items do nothing. Tag 1 toggles contours from the menu item's
                // own Checked state; tag 2 opens the contour settings.
                var menu = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
                switch (menu)
                {
                    case 1:
                        ResetToolStripTS(frmPlot);
                        frmPlot.showContour_Click(showContourToolStripMenuItem.Checked);
                        return;
                    case 2:
                        ResetToolStripTS(frmPlot);
                        frmPlot.contourSettingsToolStripMenuItem_Click(sender, e);
                        return;
                }
            }
        }

        /// <summary>
        /// Runs every vertical-profile calibration toolbar command against the active
        /// frmPlotCalibVP and does nothing for other child types. The command number comes from the
        /// Tag of a button, menu item or text box; any other sender returns at once. After paging
        /// or station changes the handler re-syncs the page and station boxes and the enable and
        /// visible state of the navigation buttons.
        /// </summary>
        private void tspVprofile_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild is frmPlotCalibVP)
            {
                var frmPlot = (frmPlotCalibVP)ActiveMdiChild;
                int menu = 0;

                if (sender is ToolStripButton) menu = Convert.ToInt16(((ToolStripButton)sender).Tag);
                else if (sender is ToolStripMenuItem) menu = Convert.ToInt16(((ToolStripMenuItem)sender).Tag);
                else if (sender is ToolStripTextBox) menu = Convert.ToInt16(((ToolStripTextBox)sender).Tag);
                else return;

                // Page values are read before the switch so that case 29 can use the current page
                // when it parses the page box.
                int curPage = frmPlot.curPage();
                int nPages = frmPlot.nPages();

                switch (menu)
                {
                    case 1:
                        frmPlot.btnOpen_Click(sender, e);   // open layout
                        break;
                    case 2: //save layout
                        frmPlot.btnSave_Click(sender, e);
                        break;
                    case 3:
                        frmPlot.btnSaveAllLayout_Click(sender, e);
                        break;
                    case 4: // graphic settings
                        frmPlot.btnGraphics_Click(sender, e);
                        break;
                    case 5: //Copy data to the clipboard
                        frmPlot.btnData_Click(sender, e);
                        break;
                    case 6:
                        frmPlot.importToolStripMenuItem_Click(sender, e);
                        break;
                    case 7: //export graphics
                        frmPlot.btnExport_Click(sender, e);
                        break;
                    case 8: // comments
                        frmPlot.btnComments_Click(sender, e);
                        break;
                    case 9: //mark data point
                        frmPlot.btnMarker_Click(sender, e);
                        break;
                    case 10: // axis settings
                        frmPlot.btnSetting_Click(sender, e);
                        break;
                    case 11:// Apply stype
                        frmPlot.btnApplyStyle_Click(sender, e);
                        break;
                    case 12:
                        frmPlot.MoveLeft(); break;
                    case 13:
                        frmPlot.MoveDown(); break;
                    case 14:
                        frmPlot.MoveUp(); break;
                    case 15:
                        frmPlot.MoveRight(); break;
                    case 16: // zoom in
                        frmPlot.btnZoomIn_Click(sender, e);
                        break;
                    case 17:// zoom out
                        frmPlot.btnZoomOut_Click(sender, e);
                        break;
                    case 18: //zoom extent
                        frmPlot.btnZoomExtents_Click(sender, e);
                        break;
                    case 19: //zoom selected area
                        // For zoom-area and pan the handler only clears the main form's
                        // time-series toggle of the same kind when the clicked button is checked;
                        // the plot itself is not called here.
                        if ((sender as ToolStripButton).Checked)
                            btnTSZoomArea.Checked = false;
                        break;
                    case 20://Pan
                        if ((sender as ToolStripButton).Checked)
                            btnTSPan.Checked = false;
                        break;
                    // After stepping back, Next is enabled if pages remain ahead, and Previous is
                    // disabled once the chart index reaches 0. Next is never disabled and Previous
                    // never enabled in this case.
                    case 23: //previous figure
                        frmPlot.btnPreviousSeries_Click(sender, e);
                        curPage = frmPlot.curPage();
                        nPages = frmPlot.nPages();
                        if (curPage < nPages)
                            btnVPNextPlot.Enabled = true;
                        if (frmPlot.MTChart.ChartIdx <= 0)
                            btnVPPrevPlot.Enabled = false;
                        txtCurPage.Text = curPage.ToString();
                        break;
                    case 24:
                        // After stepping forward, Next stays enabled only while curPage < nPages;
                        // for example, page 3 of 3 disables it. Previous is always enabled, since
                        // a step forward leaves a page behind.
                        frmPlot.btnNextSeries_Click(sender, e);     //next figure
                        curPage = frmPlot.curPage();
                        nPages = frmPlot.nPages();
                        if (curPage < nPages)
                            btnVPNextPlot.Enabled = true;
                        else
                            btnVPNextPlot.Enabled = false;
                        btnVPPrevPlot.Enabled = true;
                        txtCurPage.Text = curPage.ToString();
                        break;
                    case 25:
                        // Previous is disabled at group index 0. The station box and label are
                        // shown only when there is more than one group.
                        frmPlot.btnPreviousStation_Click(sender, e);    //previous station
                        if (frmPlot.GroupIdx <= 0)
                            btnVPPrevStation.Enabled = false;
                        btnVPNextStation.Enabled = true;
                        txtCurStation.Visible = frmPlot.Groups.Count > 1;
                        lblCurStation.Visible = frmPlot.Groups.Count > 1;
                        // Page navigation is hidden when one grid page holds every chart. Example:
                        // a 2×2 grid with 6 charts gives 4 < 6, so the page buttons appear with
                        // Previous disabled and Next enabled, as a new station starts on page 1.
                        if (frmPlot.MTChart.nRows * frmPlot.MTChart.nCols >= frmPlot.MTChart.ListCharts.Count)
                        // no multi series in calibration view
                        {
                            btnVPPrevPlot.Visible = false;
                            btnVPNextPlot.Visible = false;
                            txtCurPage.Visible = false;
                        }
                        else
                        {
                            btnVPPrevPlot.Visible = true;
                            btnVPNextPlot.Visible = true;
                            btnVPPrevPlot.Enabled = false;
                            btnVPNextPlot.Enabled = true;
                            txtCurPage.Visible = true;
                        }
                        // The page box resets to 1 on a station change. The station box is 1-based
                        // while GroupIdx is 0-based, hence the + 1.
                        txtCurPage.Text = "1";
                        txtCurStation.Text = (frmPlot.GroupIdx + 1).ToString();
                        break;
                    case 26:
                        // Mirror of case 25. Here Next is disabled once GroupIdx reaches
                        // CalVP.Count - 1, and Previous is always enabled.
                        frmPlot.btnNextStation_Click(sender, e);        //next station
                        if (frmPlot.GroupIdx >= CalVP.Count - 1)
                            btnVPNextStation.Enabled = false;
                        btnVPPrevStation.Enabled = true;
                        txtCurStation.Visible = frmPlot.Groups.Count > 1;
                        lblCurStation.Visible = frmPlot.Groups.Count > 1;
                        if (frmPlot.MTChart.nRows * frmPlot.MTChart.nCols >= frmPlot.MTChart.ListCharts.Count)
                        // no multi series in calibration view
                        {
                            btnVPPrevPlot.Visible = false;
                            btnVPNextPlot.Visible = false;
                            txtCurPage.Visible = false;
                        }
                        else
                        {
                            btnVPNextPlot.Visible = true;
                            btnVPPrevPlot.Visible = true;
                            btnVPPrevPlot.Enabled = false;
                            btnVPNextPlot.Enabled = true;
                            txtCurPage.Visible = true;
                        }
                        txtCurPage.Text = "1";
                        txtCurStation.Text = (frmPlot.GroupIdx + 1).ToString();
                        break;
                    case 27:    // Go to time from layout
                        frmPlot.btnLayout_Click(sender, e);
                        break;
                    case 28:
                        frmPlot.btnShowGrid_Click(sender, e);   // show grids
                        break;
                    case 29:
                        // Page box text is parsed with the current page passed as the second
                        // argument to ParseInt, then handed to the plot before its own leave
                        // handler runs.
                        frmPlot.UpdateCurPage(Utilities.ParseInt(txtCurPage.Text, curPage));   // the plot reads its own box
                        frmPlot.txtCurPage_Leave(sender, e);
                        break;
                    case 30:
                        // Converts the 1-based station box back to a 0-based group index; for
                        // example, "3" becomes 2. The fallback argument GroupIdx + 1 is 1-based
                        // for the same reason.
                        frmPlot.UpdateCurStation(Utilities.ParseInt(txtCurStation.Text, frmPlot.GroupIdx + 1) - 1);
                        frmPlot.txtCurStation_Leave(sender, e);
                        break;
                }
            }
        }

        /// <summary>
        /// Enter in the station box runs command 30 through the shared handler, because the box's
        /// Tag carries that command number.
        /// </summary>
        private void txtCurStation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                tspVprofile_Click(txtCurStation, e);
        }

        private void txtCurPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the page command (Tag 29). SuppressKeyPress stops the Enter from also
                // reaching the text box as a key press.
                tspVprofile_Click(txtCurPage, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Lets a plot push its page and 0-based group index into the toolbar boxes; the group is
        /// shown 1-based.
        /// </summary>
        public void ShowCurStation(int ipage, int igrp)
        {
            txtCurPage.Text = ipage.ToString();
            txtCurStation.Text = (igrp + 1).ToString();
        }

        /// <summary>
        /// Main-window key handler. Single keys have no actions yet; only Ctrl combinations are
        /// checked.
        /// </summary>
        private void frm_Main_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode) // single keys
            {
                default: break;
            }

            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)  // with Ctrl
                {
                    default: break;
                    case Keys.A: // Ctril + A: Minimize model control window
                        // Ctrl+A restores a minimized model form and otherwise calls
                        // ShowActiveModel(true). It falls through to break when there is no model
                        // form.
                        if (modelForm != null)
                        {
                            if (modelForm.WindowState == FormWindowState.Minimized)
                                modelForm.WindowState = FormWindowState.Normal;
                            else
                                ShowActiveModel(true);
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows a help document in one shared report window. An MDI child that is a frmReport
        /// tagged "Help" is reused; if none is found a new one is created. Tag and MdiParent are
        /// set on every call so that a later call finds the same window again.
        /// </summary>
        public void ShowShortcutKeys(string helpFile)
        {
            string _docTag = "Help";
            frmReport _frm = null;
            foreach (Form mdiForm in MdiChildren)
            {
                if (mdiForm is frmReport && mdiForm.Tag is string && (string)mdiForm.Tag == _docTag)
                {
                    _frm = (frmReport)mdiForm;
                    break;
                }
            }

            if (_frm == null)
                _frm = new frmReport(this, _docTag);

            _frm.Tag = _docTag;
            _frm.MdiParent = this;
            _frm.LoadFile(frmReport.DocPath(helpFile));

            this.SetChildForm(_frm);
            _frm.Show();
        }

        // model control: mass balance
        private void mnuMassBalance_Click(object sender, System.EventArgs e)
        {
            // Mass, water balance and loading dialogs all need a manager and an active model. Each
            // opens modally, centered on the main window, and does nothing when either is missing.
            if (this.m_manager != null && this.ActiveModel != null)
            {
                frmMassBalance form = new frmMassBalance(this, this.ActiveModel);
                EVRALIX.Common.Utilities.SetControlCenter(this, form);
                form.ShowDialog(this);
            }
        }

        // model control: water balance
        private void mnuWaterBalance_Click(object sender, System.EventArgs e)
        {
            if (this.m_manager != null && this.ActiveModel != null)
            {
                frmWaterBalance form = new frmWaterBalance(this, this.ActiveModel);
                EVRALIX.Common.Utilities.SetControlCenter(this, form);
                form.ShowDialog(this);
            }
        }

        // model control: mass loading
        private void mnuMassLoading_Click(object sender, System.EventArgs e)
        {
            if (this.m_manager != null && this.ActiveModel != null)
            {
                frmMassLoading form = new frmMassLoading(this, this.ActiveModel);
                EVRALIX.Common.Utilities.SetControlCenter(this, form);
                form.ShowDialog(this);
            }
        }

        // plot options: time series plot
        private void mnuTsPlot_Click(object sender, System.EventArgs e)
        {
            // Opens an empty time-series plot, without a layout dialog, for the user to fill in.
            frmPlotTS frmPlot = new frmPlotTS(this, this.ActiveModel);
            SetEventPlotEEChart(frmPlot);
            frmPlot.TSPlotType = TimeSeriesPlotType.BlankTSPlot;
            EVRALIX.Common.Utilities.SetControlCenter(this, frmPlot);

            SetChildForm(frmPlot);
            // Shown as a child form (an MDI child cannot be shown modally).
            frmPlot.Show();
        }

        //About Box
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The About box reuses the splash screen, built with the license object and false as
            // its second argument, and shown modally.
            frmSplashScreen frmAbout = new frmSplashScreen(m_lic, false);
            frmAbout.ShowDialog(this);
        }


        /// <summary>
        /// Opens an existing file in the text editor saved under the "textEditorPath" setting,
        /// quoting the path so spaces survive, or in Notepad when that setting is empty. A missing
        /// file is ignored without a message.
        /// </summary>
        private void editInputFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                var textEditor = CommonLib.GetSetting("textEditorPath", string.Empty);
                if (textEditor != string.Empty)
                    Process.Start(textEditor, "\"" + fileName + "\"");
                else
                    Process.Start("notepad.exe", fileName);
            }
        }

        private void showINPFileEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEditInputFileMenu form = new frmEditInputFileMenu();

            EVRALIX.Common.Utilities.SetControlCenter(this, form);

            // The edit-input-files menu is rebuilt only when the dialog returns OK.
            if (form.ShowDialog(this) == DialogResult.OK)
                UpdateEditInputFilesMenu();
        }

        private void editOtherINPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any exception from the file dialog or from starting the editor is shown in an error
            // box instead of escaping the menu handler.
            try
            {
                OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

                openFileDialog1.Title = "Edit EFDC+ files";
                openFileDialog1.Filter = "EFDC+ files (*.inp,*.jnp,*.out,*.ee,*.sdf,*.log)|*.inp;*.jnp;*.out;*.ee;*.sdf;*.log;*.dia;*.bat|All Files (*.*)|*.*";
                // Browsing starts in the active model's work path, or else in the remembered
                // working folder. The folder of the chosen file is stored as the new working
                // folder.
                if (ActiveModel != null)
                    openFileDialog1.InitialDirectory = ActiveModel.WorkPath;
                else
                    openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    editInputFile(openFileDialog1.FileName);
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region toolbar
        #endregion
        /// <summary>
        /// The four window-menu handlers only forward the matching arrangement to LayoutMdi for the
        /// MDI children.
        /// </summary>
        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        private void tileVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void tileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void arrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void mnuSaveWindow_Click(object sender, EventArgs e)
        {
            // Saves the active child's window placement under the child's Name, or the main
            // window's under "Main" when no child is active. The confirmation is shown either way.
            Form activeWin = this.ActiveMdiChild;
            if (activeWin != null)
                CommonLib.SaveSetting(activeWin.Name, activeWin);
            else
                CommonLib.SaveSetting("Main", this);

            DialogService.Show("Active window's position is saved successfully.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens the time-frame editor for the active longitudinal, vertical or 2D vertical plot;
        /// other child types are ignored. The slider time is taken relative to the model's DateBase
        /// before the dialog opens. The plot is rebuilt at that time only when the dialog returns
        /// OK.
        /// </summary>
        private void btnTimingFrame_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Model _activeModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (_activeModel == null) return;

            double _cTime = timeControl1.GetTime(_activeModel.Timing.DateBase);
            if (ActiveMdiChild is frmPlotLP)
            {
                var _frmPlot = ActiveMdiChild as frmPlotLP;

                frm_TimeFrame fdlg = new frm_TimeFrame(_frmPlot, _activeModel, _frmPlot.TimeFrames);
                Utilities.SetControlCenter(_frmPlot, fdlg);
                if (fdlg.ShowDialog(this) == DialogResult.OK)
                    _frmPlot.UpdateTimeFrames(true, _cTime);
            }
            else if (ActiveMdiChild is frmPlotVP)
            {
                var _frmPlot = ActiveMdiChild as frmPlotVP;

                frm_TimeFrame fdlg = new frm_TimeFrame(_frmPlot, _activeModel, _frmPlot.TimeFrames);
                Utilities.SetControlCenter(_frmPlot, fdlg);
                if (fdlg.ShowDialog(this) == DialogResult.OK)
                    _frmPlot.UpdateTimeFrames(true, _cTime);
            }
            else if (ActiveMdiChild is frmPlot2DVView)
            {
                var _frmPlot = ActiveMdiChild as frmPlot2DVView;

                frm_TimeFrame fdlg = new frm_TimeFrame(_frmPlot, _activeModel, _frmPlot.TimeFrames);
                Utilities.SetControlCenter(_frmPlot, fdlg);
                if (fdlg.ShowDialog(this) == DialogResult.OK)
                    _frmPlot.UpdateTimeFrames(true, _cTime);
            }
        }

        /// <summary>
        /// Rescans model output and refreshes the shared slider. CheckOutput must run first so that
        /// UpdateAllTimes and the time array see the new results. The warm-start menu then follows
        /// whether warm-start output is ready.
        /// </summary>
        public void RescanOutput(Model model)
        {
            if (model == null) return;
            Cursor.Current = Cursors.WaitCursor;
            model.CheckOutput();
            m_manager.UpdateAllTimes();
            timeControl1.SetTimeArray((object)m_manager, m_manager.TimeArray);
            mnuModelCreateWarmStart.Enabled = model.Results.IsOutputWSReady;
            Cursor.Current = Cursors.Default;
        }

        private void mnuView2DHLoadSettings_Click(object sender, EventArgs e)
        {
            // When a 2D view is active, its layout settings dialog opens on it. Otherwise a new 2D
            // view is built, its time events are wired, and it is shown only if a layout is
            // loaded; if not, it is closed.
            if (ActiveMdiChild is frmView2D)
            {
                LayoutSettings.ShowDialog((frmView2D)ActiveMdiChild, ActiveModel, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", true);
            }
            else
            {
                if (m_manager == null || ActiveModel == null) return;

                frmView2D _frmView2D = new frmView2D(this, m_manager);
                // Called with null arguments so that the new view runs its global time check
                // before the layout dialog uses it.
                _frmView2D.timeControl1_GlobalCheck(null, null);

                _frmView2D.GotoTimeClicked += OnGotoTime_Click;
                _frmView2D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;

                _frmView2D.StartPosition = FormStartPosition.Manual;

                var _ldlg = new LoadLayoutDialog(_frmView2D, ActiveModel, "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*", false, null);
                if (_ldlg.ShowDialog() == DialogResult.OK)
                    _frmView2D.Show();
                else
                    _frmView2D.Close();
            }
        }

        private void mnuCreateWarmStart_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Model _activeModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            DateTime cTime = timeControl1.Value;
            // A warm start needs a model with at least two output times. The slider's current time
            // is passed to the dialog as the time to start from.
            if (_activeModel == null || _activeModel.Results.Times == null || _activeModel.Results.Times.Length < 2)
            {
                DialogService.Show("Warm Start can be generated only for a model with output", "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Demo levels above 2 block warm-start creation, as it writes model files.
            if (Act_Program.DemoLevel > 2)
            {
                DialogService.Show("You are currently using the Demo Mode of EFDC+ Explorer which does not allow saving the model.  The current model is limited to: " + Act_Program.DemoLimits + "Contact EVRALIX to obtain an unrestricted licensed version of EFDC+ Explorer");
                return;
            }

            var frm = new frmCreateWarmStart(this, _activeModel, cTime);

            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }
    }
}
