/*
 * Handles the model-level actions of the main window: closing models, opening tool dialogs, wiring
 * plot-window events, applying project coordinate settings and reacting to license heartbeat
 * changes. When a run finishes for a folder no longer tied to its launching model,
 * OnMovedModelRunFinished either rescans the model that owns the folder or loads the folder as a
 * new model. In both cases it can pass that model to btnAutoGen_Click. btnAutoGen_Click swaps the
 * model's calibration output paths for fixed folders under its work path, runs every plot
 * generator and restores the old paths in its finally block. Shared state includes m_manager's
 * model list, the single m_conversionUtility instance and the main timeControl1.
 */
using System.ComponentModel;
using System.IO.Compression;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using PostHog;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Sentry;
using static EVRALIX.Common.CommonLib;
using static EVRALIX.Common.Parse;
using static PelriRio.LicenseLockController;
using static System.Windows.Forms.ToolStripItemDisplayStyle;


namespace EVRALIX.EE {
    public partial class frmMain : Form {

        #region Methods
        /// <summary>
        /// Handles a run-finished signal that is for a model other than the one whose editor launched
        /// it: the run folder differs from the launching model's work path because the user re-pointed
        /// the model at a new folder via "Save As" while the run was in progress. If a model already
        /// owns the run folder, its output is rescanned and the optional auto-plots are generated.
        /// Otherwise asks the user whether to load the run folder as its own model; on Yes, loads it
        /// via LoadModel and generates the optional auto-plots for it.
        /// </summary>
        private void OnMovedModelRunFinished(Model model, string runFolder, bool autoGen)
        {
            // The run folder is the lookup key. Finding the launching model itself means the
            // folder still belongs to it, so that case falls through to the prompt.
            Model existing = m_manager.FindModel(runFolder);
            if (existing != null && !ReferenceEquals(existing, model))
            {
                // A model already owns this run folder (loaded before the run finished); no duplicate
                // model needs creating, just refresh its outputs + compiled reports.
                RescanOutput(existing);
                // Auto-plots run only when the caller asked for them. Either way, no prompt is
                // shown for a folder that is already loaded.
                if (autoGen) btnAutoGen_Click(existing);
                return;
            }

            string message = $"EFDC+ simulation for \"{runFolder}\"\nhas completed.\n\nThe model it was launched from has since been saved to \"{model.WorkPath}\", so the results belong to the folder that was run.\n\nDo you want to open that folder as a separate model?";
            // Any answer other than Yes, including the dialog closing by itself, leaves the run
            // folder unloaded.
            DialogResult answer = frmAutoCloseDialog.Show(this, message, "Load model result");
            if (answer != DialogResult.Yes) return;

            // The load result isn't used here, so the new model is found again by folder. If the
            // load failed, or the folder resolves to the launching model, no plots are generated.
            LoadModel(new Model(m_lic.ReleaseDate), runFolder, false);
            existing = m_manager.FindModel(runFolder);
            if (existing != null && !ReferenceEquals(existing, model) && autoGen) btnAutoGen_Click(existing);
        }

        /// <summary>
        /// Runs every calibration time-series, profile and spatial plot generator for one model
        /// with all selections enabled and results saved as images. The parameter is the target
        /// model, not the form's own field. The model's Calib_Paths is overwritten only for the
        /// duration of the call.
        /// </summary>
        private void btnAutoGen_Click(Model m_model) {

            // Stays null until the backup below succeeds, so the finally block restores
            // Calib_Paths only when it was actually replaced.
            string[] saved_paths = null;
            try {

                // paths folder 
                string[] paths = new string[Enum.GetValues(typeof(FolderIndex)).Length];
                // Each slot gets a folder under WorkPath through FolderEE.CheckFolder. Slots 0 and
                // 4 share the plots folder, and slots 1 and 3 share the export folder.
                paths[0] = FolderEE.CheckFolder(m_model.WorkPath, "#calib_plots" + Path.DirectorySeparatorChar);  // plots report folder
                paths[1] = FolderEE.CheckFolder(m_model.WorkPath, "#calib_export" + Path.DirectorySeparatorChar);   // data export folder
                paths[2] = FolderEE.CheckFolder(m_model.WorkPath, "#calib_stats" + Path.DirectorySeparatorChar);  // reports export report folder
                paths[3] = FolderEE.CheckFolder(m_model.WorkPath, "#calib_export" + Path.DirectorySeparatorChar);   // spatial data report folder
                paths[4] = FolderEE.CheckFolder(m_model.WorkPath, "#calib_plots" + Path.DirectorySeparatorChar); // spatial plots report folder

                // checkbox to enable autogen/calib specified plots: 28 plots
                bool[] chk = new bool[28];
                // All 28 plot selections are switched on for the automatic run.
                chk = Enumerable.Repeat(true, 28).ToArray();
                bool isTS = true;
                bool asImage = true;

                // plot options default true
                bool[] opt1 = new bool[6];
                // All six plot options start on; option 2 is switched off below before any
                // generator runs.
                opt1 = Enumerable.Repeat(true, 6).ToArray();
                int opt2 = 1;

                // The finally block puts the cursor back even on the early return or an exception.
                Cursor = Cursors.WaitCursor;

                // backup out path and reset it to new path
                saved_paths = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_model.Calibration.Calib_Paths);
                // Both the backup and the replacement are deep clones, so generators writing into
                // Calib_Paths can't alter the saved copy or the local paths array.
                m_model.Calibration.Calib_Paths = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(paths);

                opt1[2] = false;
                // Output is checked, quantities are activated and result times are read in that
                // order before anything is plotted, because each generator needs the times loaded.
                m_model.CheckOutput();
                m_model.ActivateQuantities();
                m_model.Results.ReadTimes();
                // With no result times there is nothing to plot. The return still passes through
                // finally, which restores the paths and cursor.
                if (m_model.Results.Times == null || m_model.Results.Times.Length < 1) {
                    return;
                }

                // calib plots
                EE_Calibration.GenAutoPlot_TS(this, m_model, opt1, paths, chk, isTS, opt2, asImage);
                // The CP and CRProfile generators get false in the slot where the others get isTS.
                EE_Calibration.GenAutoPlot_CP(this, m_model, opt1, paths, chk, false, opt2, asImage);
                EE_Calibration.GenAutoPlot_HF(this, m_model, opt1, paths, chk, isTS, opt2, asImage);
                EE_Calibration.GenAutoPlot_FX(this, m_model, opt1, paths, chk, isTS, opt2, asImage);
                EE_Calibration.GenAutoPlot_CR(this, m_model, opt1, paths, chk, isTS, opt2, asImage);
                EE_Calibration.GenAutoPlot_CRProfile(this, m_model, opt1, paths, chk, false, opt2, asImage);
                EE_Calibration.GenAutoPlot_VP(this, m_model, opt1, paths, chk, isTS, opt2, asImage);

                // spatial output     
                EE_Calibration.GenAutoSP_2DH(this, m_model, paths, chk, isTS, opt2);
                // The spatial generators take no opt1 array, only the paths, selections and opt2.
                EE_Calibration.GenAutoSP_3D(this, m_model, paths, chk, isTS, opt2);
                EE_Calibration.GenAutoSP_2DV(this, m_model, paths, chk, isTS, opt2);
                EE_Calibration.GenAutoSP_LP(this, m_model, paths, chk, isTS, opt2);

                // log info
                String info = "Generated calibration plots and statistics for Model Run: " + m_model.RunID;
                // The summary lines depend on option flags 0, 1 and 3. All three stay true here,
                // so the plots, data and reports folders are all logged.
                if (opt1[0]) {
                    info += $"Exported Plots to: '{paths[0]}'\n";
                }
                if (opt1[1]) {
                    info += $"Exported Data to: '{paths[1]}'\n";
                }
                if (opt1[3]) {
                    info += $"Exported Reports to: '{paths[2]}'";
                }

                LimitedLogger.Log("{0}", info);
            } catch (Exception ex) {
                // Exceptions are only logged, not rethrown, so a failed auto-generation never
                // stops the caller that triggered it.
                LimitedLogger.Log("Error: {0}", ex.Message);
            } finally {
                if (saved_paths != null) {
                    // Restores the model's own calibration folders so later manual calibration
                    // work uses them again.
                    m_model.Calibration.Calib_Paths = saved_paths;
                }
                Cursor = Cursors.Default;
            }
        }

        private void mnuSaveLayout3D_Click(object sender, EventArgs e) {
            // Only a 3D view can save a 3D layout; with any other active child the menu does
            // nothing.
            if (ActiveMdiChild is frmView3D) {
                LayoutSettings.ShowDialog((frmView3D)ActiveMdiChild, ActiveModel, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", false);
            }
        }
        private void mnuExportNetCDF_Click(object sender, EventArgs e) {
            if (ActiveModel == null) return;
            // The export telemetry event is sent before the dialog opens, whether or not the
            // export is completed.
            Telemetry.Capture("export_run", new Dictionary<string, object> { ["format"] = "netcdf" });
            var exportForm = new frmExportNetCDF(ActiveModel);
            exportForm.ShowDialog();
        }

        /// <summary>
        /// Closes and disposes every managed model, then clears the manager, profile lists, time
        /// control and active-model toolbar fields. Menus and the conversion utility are refreshed
        /// so they see no active model; the utility's base date then falls back to the current
        /// year.
        /// </summary>
        public void CloseExistingModels() {
            for (int i = 0; i < m_manager.Models.Count; i++) {
                Model m_model = (Model)m_manager.Models[i];
                LimitedLogger.Log("Closing the EFDC+ model: " + m_model.WorkPath);
                CloseForms(m_model, false);
                // Each model's forms are closed before the model is disposed.
                m_model?.Dispose();
            }

            m_manager.Clear();
            LProfiles.Clear();
            VSProfiles.Clear();
            timeControl1.Times = null;
            cbxActiveModel.ComboBox.DataSource = null;
            txtActiveCells.TextBox.Text = string.Empty;
            txtActiveKC.TextBox.Text = string.Empty;
            txtActiveKB.TextBox.Text = string.Empty;
            txtActiveFrom.TextBox.Text = string.Empty;
            txtActiveTo.TextBox.Text = string.Empty;
            txtActiveFolder.TextBox.Text = string.Empty;
            btnCloseActiveModel.Enabled = false;
            EnableMenuItems();
            RefreshConversionUtility();

            // A full collection plus waiting for finalizers runs after all models are released, so
            // their memory is reclaimed before another model loads.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        public void CloseExistingWindows() {
            // Each MDI child gets its own Close call, so every child runs its own closing
            // handlers.
            foreach (Form frm in this.MdiChildren) {
                frm.Close();
            }
        }
        private void btnRoseFrame_Click(object sender, EventArgs e) {
            if (m_manager.ActiveModel == null) return;

            Form frm = this.ActiveMdiChild;
            // The rose frame editor works on the roses of a 2D plan view, so other active windows
            // are ignored.
            if (frm is frmView2D) {
                frmView2D view2D = frm as frmView2D;
                frmRoseFrame roseView = new frmRoseFrame(view2D.Roses);
                Utilities.SetControlCenter(view2D, roseView);
                roseView.ShowDialog(this);
            }
        }
        private void mnuCVLGrid_Click(object sender, EventArgs e) {
            if (ActiveModel != null) {
                // ask user if UTM zone is zero as grid is in lon/lat and map might appear upside down
                if (ActiveModel.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic &&
                    ActiveModel.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0)
                {
                    // Yes continues to the grid editor; No or Cancel leaves without opening it.
                    if (DialogService.Show("The model UTM Zone is Zero indicating the grid coordinates are Longitude/Latitude.\nDo you want to confirm this and continue?", "Edit Grid", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }
                // The grid editor opens modally on the active model.
                GridPlus.frmMain gridPlus = new GridPlus.frmMain(ActiveModel);
                Utilities.SetControlCenter(this, gridPlus);
                gridPlus.ShowDialog();
            }
        }
        private void mnuConversionUtility_Click(object sender, EventArgs e) {
            // Only one conversion utility exists at a time; a second menu click brings the open
            // one to the front.
            if (m_conversionUtility != null && !m_conversionUtility.IsDisposed) {
                m_conversionUtility.Activate();
                return;
            }

            // Both lambdas are invoked lazily by the utility, so they always reflect the model that is
            // open at the time the utility needs them, rather than a snapshot taken here when the form
            // was created.
            m_conversionUtility = new frmConversionUtility(ConversionUtilityBaseDate, () => ActiveModel?.Grid);
            // Clearing the field on close makes the next menu click create a fresh form rather
            // than reuse a disposed one.
            m_conversionUtility.FormClosed += (s, args) => { m_conversionUtility = null; };
            // Default to roughly centred over this form, but opened non-modal (Show) so the conversion
            // dialog can stay open while you refer between the grid view and the conversion dialog.
            m_conversionUtility.Location = new Point(Left + Math.Max(0, (Width - m_conversionUtility.Width) / 2),
                                                     Top + Math.Max(0, (Height - m_conversionUtility.Height) / 2));
            // Offsets are clamped at zero, so a utility larger than this form opens at the form's
            // top-left corner. For example, a 1000-wide form and a 400-wide utility give Left +
            // 300.
            m_conversionUtility.Show(this);
        }
        /// <summary>Refreshes the conversion utility's model-derived fields, if it's open, to the
        /// now-active model. No-op when the utility is closed or disposed.</summary>
        private void RefreshConversionUtility() {
            if (m_conversionUtility != null && !m_conversionUtility.IsDisposed) m_conversionUtility.RefreshFromModel();
        }
        /// <summary>Current model's run-control base date for the conversion utility, falling back to
        /// Jan 1 of the current year when no model is loaded.</summary>
        private DateTime ConversionUtilityBaseDate() {
            if (ActiveModel == null) return new DateTime(DateTime.Now.Year, 1, 1);
            // The base date comes from the run-control timing of the model's JSON input.
            return ActiveModel.JsonInputData.RunControl.Timing.BaseDate;
        }
        #endregion

        #region Saved Settings
        /// <summary>
        /// Creates a BackgroundWorker that reports progress and supports cancellation.
        /// </summary>
        private BackgroundWorker CreateBackgroundWorker() {
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            return bgw;
        }
        private void ReadEESettings() {
            try {
                // The settings file is read first because the legacy-input flag below is taken
                // from it.
                eeSettings.ReadFromFile();
                // Any non-zero stored value enables writing legacy input files; a missing setting
                // defaults to 0, which means off.
                Settings.WriteLegacyInputFiles = GetSetting("WriteLegacyInputFiles", 0) != 0;
                UpdateRecentModels("");
            } catch (Exception ex) {
                // A failure is reported to Sentry and written to the console, then startup
                // continues without the recent-models update.
                SentrySdk.CaptureException(ex);
                Console.Write(ex.ToString());
                return;
            }

        }


        /// <summary>
        /// Subscribes main-form handlers to a 2D vertical plot window and then adds the timing
        /// wiring. Each += adds another subscription, so this should run once per form.
        /// </summary>
        private void SetEvent2DV(frmPlot2DVView frm, object sender, EventArgs e) {
            frm.OnPropeties += new EventHandler(ShowPropeties);
            frm.OnPlot2DVView += new EventHandler(Plot2DVView);
            frm.OnChange += new EventHandler(ChangeParams2DV);
            frm.GotoCell += new EventHandler(GotoCell2DV);
            SetEventTimming(frm, sender, e);
        }
        private void SetEventLP(frmPlotLP frm, object sender, EventArgs e) {
            frm.OnPlotLProfiles += new EventHandler(PlotLProfiles);
            // The LP window first syncs with the global time check, then gets the same time-series
            // wiring as a TS plot.
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }
        public void SetEventTS(frmPlotTS frmTS) {
            // The main time control's index is read first and written back after the chart wiring,
            // so it ends on the step it had when wiring began.
            int k = timeControl1.Index;
            SetEventPlotEEChart(frmTS);
            frmTS.DataSettings += new EventHandler(tspTSeries_Click);
            frmTS.TimingFrame += new EventHandler(btnTimingFrame_Click);
            timeControl1.Index = k;
            frmTS.GotoTimeClicked += OnGotoTime_Click;
            frmTS.OnTime += new EventHandler(OnGoTime);
            frmTS.SettingTimeFrameClicked += OnSettingTimeFrame_Click;
        }
        public void SetEventPlotEEChart(frmPlotEEChart frmTS) {
            frmTS.LoadLayout_Click += new EventHandler(LoadLayout_Click);
            frmTS.SaveLayout_Click += new EventHandler(SaveLayout_Click);
            frmTS.OnToggleJulianDates += new EventHandler(OnToggleJulianDates);
            // The watermark is drawn after each chart paint, on top of the plotted content.
            frmTS.EFDC_Chart.PostPaint += DemoWatermark.DrawWaterMark;
            frmTS.Text = frmTS.ToString();
        }

        public void GotoCell2DV(object sender, EventArgs e) {
            // Acts only when the request comes from a 2D vertical plot window; other senders are
            // ignored.
            if (sender is frmPlot2DVView) {
                bool m_off = true;
                int n_cells = 8;
                string mstring = "";
                int m = 0, j = 0, i = 0;
                bool mShowJIOption = false;
                Cell cell = null;
                frmGotoCell frmGotoCell = new frmGotoCell();
                Utilities.SetControlCenter((Form)sender, frmGotoCell);

                if (frmGotoCell.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                    frmGotoCell.GetValues(ref mShowJIOption, ref mstring, ref m_off, ref n_cells);
                    if (mstring == string.Empty) return;
                    mstring = mstring.Trim();
                    char[] delims = [' ', ',', '.', ':', '\t'];
                    // Delimiters split input such as "12,34" or "12 34" into J=12 and I=34.
                    string[] strings = mstring.Split(delims, StringSplitOptions.RemoveEmptyEntries);
                    if (!mShowJIOption) {
                        // In index mode the whole trimmed text must parse as one integer. The
                        // number is 1-based, so 1 selects cell 0.
                        if (int.TryParse(mstring, out m)) cell = ActiveModel.Grid.Cell(m - 1);
                    }
                    else if (strings is { Length: > 1 }) {
                        // An unparsable part keeps its current value of 0.
                        j = ParseInt(strings[0], j);
                        i = ParseInt(strings[1], i);
                        cell = ActiveModel.Grid.Cell(j, i);
                    }

                    if (cell == null) {
                        DialogService.Show("Bad cell index.", EE_Config.ApplicationName());
                        return;
                    }

                    frmPlot2DVView frmPlot = sender as frmPlot2DVView;
                    // The cell must lie on this window's profile. If it doesn't, or zoom is off,
                    // the same bad-index message is shown and the chart is left unchanged.
                    CellProfile cellProfile = frmPlot.SearchCell(cell);

                    if (m_off && cellProfile != null) {
                        // A negative cell count is raised to 1; zero is kept as zero.
                        if (n_cells < 0) n_cells = 1;
                        double xmin = 0, ymin = 0, xmax = 0, ymax = 0;
                        // The X window is centred on the cell's RM, n_cells cell-widths wide.
                        // LPOpt 2 uses DX, LPOpt 1 uses DY, and any other value uses DX+DY. For
                        // example, DX=50 and n_cells=8 give RM±200.
                        if (frmPlot.EFDC_Chart.LPOpt == 2) {
                            xmin = cellProfile.RM - n_cells * cell.DX / 2.0f;
                            xmax = cellProfile.RM + n_cells * cell.DX / 2.0f;
                            // The Y limits move in by n_cells percent of the current range at each
                            // end. For example, an axis from 0 to 100 with n_cells=8 gives
                            // y25subT=10, a new minimum of 8 and a new maximum of 92.
                            var y25subT = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                            ymin = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + n_cells * 0.1 * y25subT;
                            ymax = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - n_cells * 0.1 * y25subT;
                        }
                        else if (frmPlot.EFDC_Chart.LPOpt == 1) {
                            var xSlabSubL = cell.DY;
                            xmin = cellProfile.RM - n_cells * xSlabSubL / 2.0f;
                            xmax = cellProfile.RM + n_cells * xSlabSubL / 2.0f;
                            var y25subT = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                            ymin = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + n_cells * 0.1 * y25subT;
                            ymax = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - n_cells * 0.1 * y25subT;
                        }
                        else {
                            var slabLen = cell.DX + cell.DY;
                            xmin = cellProfile.RM - n_cells * slabLen / 2.0f;
                            xmax = cellProfile.RM + n_cells * slabLen / 2.0f;
                            var y25subT = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                            ymin = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + n_cells * 0.1 * y25subT;
                            ymax = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - n_cells * 0.1 * y25subT;
                        }
                        frmPlot.EFDC_Chart.PrimaryYAxis().MinVal = ymin;
                        frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal = ymax;
                        // Auto-scaling is turned off so the new limits aren't recalculated on the
                        // next draw.
                        frmPlot.EFDC_Chart.PrimaryYAxis().AutoScale = false;
                        frmPlot.EFDC_Chart.PrimaryYAxis().ClearOrigin();
                        frmPlot.EFDC_Chart.PrimaryXAxis().MinVal = xmin;
                        frmPlot.EFDC_Chart.PrimaryXAxis().MaxVal = xmax;
                        frmPlot.EFDC_Chart.PrimaryXAxis().AutoScale = false;
                        frmPlot.EFDC_Chart.PrimaryXAxis().ClearOrigin();
                    }
                    else {
                        DialogService.Show("Bad cell index.", EE_Config.ApplicationName());
                        return;
                    }
                    // Forces a repaint so the new axis limits show at once.
                    frmPlot.EFDC_Chart.Invalidate();
                }
            }
        }
        #endregion
        #region EHideTab

        private void mnuProjectSettings_Click(object sender, EventArgs e) {
            Model m = (Model)m_manager.ActiveModel;
            if (m == null) return;

            // The current coordinate system and UTM zone are taken before the dialog, because the
            // conversion and station reprojection need the pre-change values.
            CoordinateSystem cs = m.GetCoordSys();
            int UTMReferenceZone = m.Grid.UtmZone;
            frmOptions frm = new frmOptions(this, m, cs);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK) {
                CultureInfo = frm.CultureInfo;
                if (modelForm != null && modelForm.Visible) {
                    modelForm.RefreshReport();
                }

                // convert grid from the current coordinate system to the one selected in the options
                ICoordinateTransformation ct = Cartography.GetCoordTrans(cs, frm.CoordSys);
                // The transform is built from the old system to the chosen one before cs is
                // overwritten.
                cs = frm.CoordSys;
                // The grid is converted only when a transform exists and the user asked for it;
                // otherwise just the stored coordinate system changes.
                bool convertGrid = (ct != null) && frm.TransformGrid;
                if (convertGrid) {
                    m.Grid.ConvertToCoordSys(ct);
                    if (m.LPTModule != null) {
                        // Particle-tracking data, when present, is converted with the same
                        // transform so it stays aligned with the grid.
                        m.LPTModule.ConvertToCoordSys(ct);
                    }
                }

                // reset the model coordinate system after conversion
                m.SetCoordSys(cs);

                // reproject station coordinates to match the converted grid
                if (convertGrid) {
                    // Stations are reprojected after SetCoordSys, starting from the zone the grid
                    // had before the change.
                    m.ReprojectStationsToZone(UTMReferenceZone);
                }

                // Model input is updated after the coordinate changes so the changes are applied.
                UpdateModelInput(sender, e);
            }
        }

        #endregion

        #region License
        /// <summary>Handles heartbeat status changes and surfaces the state to the footer label
        /// or the license lock.</summary>
        private void OnHeartbeatStatusChanged(object sender, PelriRio.LicenseMonitorEventArgs e) {
            // The monitor fires from a worker thread; bounce to the UI thread for any WinForms work.
            if (InvokeRequired) {
                // BeginInvoke queues the same call on the UI thread and returns at once, so the
                // worker thread never touches controls.
                BeginInvoke(new Action(() => OnHeartbeatStatusChanged(sender, e)));
                return;
            }

            // Only act on status changes the tracker reports as needing handling.
            if (!_licenseStatusTracker.ShouldHandle(e.Status)) return;

            // Grace and warning states only update the footer, and OfflineWarning also shows a
            // dialog. The expired, overdue and revoked states lock the UI, and Ok unlocks and
            // clears the footer. A status without a case here is ignored.
            switch (e.Status) {
                case PelriRio.LicenseMonitorStatus.Ok: // 0 - Valid
                    _licenseLockController?.Unlock();
                    toolStripStatusLabel1.Text = string.Empty;
                    break;
                case PelriRio.LicenseMonitorStatus.OfflineGrace: // 1 - Warning (grace window)
                    toolStripStatusLabel1.Text = e.Message ?? "License is running in offline grace mode.";
                    break;
                case PelriRio.LicenseMonitorStatus.OfflineWarning: // 2 - Warning (non-modal)
                    toolStripStatusLabel1.Text = e.Message ?? "You have been offline for over a week. Please reconnect soon.";
                    // When the monitor sends no message, the footer and the dialog use different
                    // fallback texts.
                    DialogService.Show(e.Message ?? "You have been offline for over a week. Please reconnect soon to avoid losing access.", "License Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case PelriRio.LicenseMonitorStatus.OfflineExpired: // 3 - Hard lockout (LicenseLockController)
                    // Lock the UI hard; the app stays locked until the user reconnects / heartbeat succeeds.
                    _licenseLockController?.Lock(e.Status, e.Message ?? "The application has been offline for too long. Please reconnect to the Internet.");
                    break;
                case PelriRio.LicenseMonitorStatus.CheckInWarning: // 4 - Offline but within the grace window
                    toolStripStatusLabel1.Text = e.Message ?? "Your license could not check in with the server. Please stay connected to the Internet.";
                    break;
                case PelriRio.LicenseMonitorStatus.CheckInOverdue: // 5 - Heartbeat failed (full lockout)
                    // Full lock, check-in required; app stays locked until the user renews / reconnects.
                    _licenseLockController?.Lock(e.Status, e.Message ?? "Your license needs to check in with the server. Please stay connected to the Internet and try again.");
                    break;
                case PelriRio.LicenseMonitorStatus.Expired: // 6 - License expired (lock, Retry renewal)
                    _licenseLockController?.Lock(e.Status, e.Message ?? "Your license has expired. Please renew your license, then click Retry.");
                    break;
                case PelriRio.LicenseMonitorStatus.Revoked: // 7 - License revoked or deregistered
                    _licenseLockController?.Lock(e.Status, e.Message ?? "Your license has been revoked or this machine was removed from it.");
                    break;
            }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            // Designer-created components are disposed only on an explicit dispose, not from a
            // finalizer, and before the base form releases its own resources.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
