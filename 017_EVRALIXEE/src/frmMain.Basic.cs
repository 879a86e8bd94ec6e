/*
 * Manages the lifecycle of models in the MDI main window: creating one from the grid generator,
 * opening, running, saving, saving under a new folder and closing, along with the toolbar changes
 * made when a child window gets focus. m_manager holds the loaded models and the active one, and
 * the active-model combo box is rebound to its Models list after each add, remove or rename. The
 * isLoading flag is raised around the code's own ActiveModel assignments so that the events those
 * assignments trigger are ignored. modelForm tracks the current model control window.
 * m_pendingGridSettingsSave carries grid settings from the new-model flow until a save path
 * exists, and SaveModelToPath writes them once after SaveModel has written the model files.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using static EVRALIX.EFDC.Constants;
using PelriRio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region control events
        /// <summary>
        /// Does nothing while isLoading is set. That flag is set around the code's own ActiveModel
        /// assignments, so a selection change they cause does not run SetActiveModel a second time.
        /// </summary>
        private void cbxActiveModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.isLoading) return;
            // The cast yields null when nothing is selected, for example right after the
            // DataSource is reset to null elsewhere in this file, so the null check skips that
            // case.
            var model = (EVRALIX.EFDC.Model)cbxActiveModel.ComboBox.SelectedItem;
            if (model != null)
            {
                // The manager switches the active model and receives timeControl1 with it, and
                // ShowActiveModel then refreshes the window for the new model.
                m_manager.SetActiveModel(model, timeControl1);
                this.ShowActiveModel(true);

                //if this model has associated open form, activate that form
                var f = model.Form as Form;
                // model.Form is cast with "as", so a model with no form, or with a form of another
                // type, skips the activation step.
                if (f != null)
                {
                    // A minimized form is restored before Activate; otherwise it would get focus
                    // but stay minimized.
                    if (f.WindowState == FormWindowState.Minimized) f.WindowState = FormWindowState.Normal;
                    f.Activate();
                }

                cbxActiveModel.ToolTipText = "Acitve model: " + model.RunID;
            }
        }

        /// <summary>
        /// Makes the model active and opens a new frmModelControl for it, unless modelForm already
        /// shows this model. When modelForm is null, "?." yields null, which differs from the
        /// model, so a form is created.
        /// </summary>
        private void ShowModel(EVRALIX.EFDC.Model model)
        {
            // The flag is raised and cleared here only when no caller already holds it, so a
            // caller that set isLoading does not have it cleared early.
            if (!this.isLoading)
            {
                this.isLoading = true;                
                this.ActiveModel = model;
                this.isLoading = false;
            }
            // diag is refreshed from the shared instance and passed by ref, so the constructor can
            // replace the field.
            this.diag = EVRALIX.Common.IODiagnostic.Instance;
            if (this.modelForm?.Model != model)
            {
                var frm = new frmModelControl(this, model, ref this.diag);
                frm.MdiParent = this;
                // The form's output refresh runs the main refresh button handler, and its input
                // refresh runs UpdateModelInput.
                frm.OnRefreshOutput += btnRefresh_Click;
                frm.OnRefreshInput += UpdateModelInput;
                // The form stays hidden while its menus are built and it is registered as a child,
                // and it is shown afterwards.
                frm.Visible = false;
                frm.InitiateMenu();
                frm.UpdateMenu();
                this.SetChildForm(frm);
                frm.Show();
                frm.BringToFront();
                // Cascades the new form 50 px right and down from the previous model form if that
                // form still exists, and otherwise places it at the origin. A previous form at
                // (100,40) puts the new one at (150,90). modelForm still refers to the previous
                // form here because it is reassigned only afterwards.
                frm.Position = this.modelForm != null && !this.modelForm.IsDisposed ? new Point(this.modelForm.Location.X + 50, this.modelForm.Location.Y + 50) : new Point(0, 0);
                frm.ShowForm();

                // Docks the log window at the bottom left of the client area, raised by topLog.
                // With a client height of 800, a log height of 200 and topLog of 30, Y is 570.
                this.frmLogs.Location = new Point(this.ClientRectangle.Left, this.ClientRectangle.Height - this.frmLogs.Height- topLog);
                this.frmLogs.Position = this.frmLogs.Location;

                this.modelForm = frm;
            }
        }

        /// <summary>
        /// Applies a base date change. All model times are recomputed first, then the active model
        /// and time control are rebound, then each open chart or view recalculates. Children must
        /// come last because they read the manager's updated times.
        /// </summary>
        public void ChangeBaseDate()
        {
            this.m_manager.UpdateAllTimes();
            m_manager.SetActiveModel(this.ActiveModel, this.timeControl1);
            timeControl1.SetTimeArray(m_manager, this.m_manager.TimeArray);

            foreach (var childForm in this.MdiChildren)
            {
                // Every listed type takes the manager, except frmPlotCalibVP, which takes the
                // active model. Children of other types are left untouched.
                if (childForm is frmView2D) (childForm as frmView2D).ChangeBaseDate(m_manager);
                else if (childForm is frmView3D) (childForm as frmView3D).ChangeBaseDate(m_manager);
                else if (childForm is frmPlot2DVView) (childForm as frmPlot2DVView).ChangeBaseDate(m_manager);
                else if (childForm is frmPlotLP) (childForm as frmPlotLP).ChangeBaseDate(m_manager);
                else if (childForm is frmPlotVP) (childForm as frmPlotVP).ChangeBaseDate(m_manager);
                else if (childForm is frmPlotCalibTS) (childForm as frmPlotCalibTS).ChangeBaseDate(m_manager);
                else if (childForm is frmPlotCalibVP) (childForm as frmPlotCalibVP).ChangeBaseDate(this.ActiveModel);
                else if (childForm is frmPlotTS) (childForm as frmPlotTS).ChangeBaseDate(m_manager);
            }
        }
        #endregion

        #region form events
        /// <summary>
        /// Runs when an MDI child gets focus. Model, 2D, 3D and EE chart windows set ActiveModel to
        /// their own model under the isLoading guard. Plot windows reset zoom, pan and contour
        /// toggles and reveal the buttons they use. btn2DHExtractTS is made visible on every
        /// activation.
        /// </summary>
        private void frm_Main_MdiChildActivate(object sender, EventArgs e)
        {
            btn2DHExtractTS.Visible = true;
            if (this.ActiveMdiChild is frmModelControl)
            {
                if (!isLoading)
                {
                    isLoading = true;
                    this.ActiveModel = ((frmModelControl)this.ActiveMdiChild).Model;
                    isLoading = false;
                }
            }
            else if (this.ActiveMdiChild is frmView2D)
            {
                if (!isLoading)
                {
                    isLoading = true;
                    this.ActiveModel = ((frmView2D)this.ActiveMdiChild).Model;
                    isLoading = false;
                }
            }
            else if (this.ActiveMdiChild is frmView3D)
            {
                if (!isLoading)
                {
                    isLoading = true;
                    this.ActiveModel = ((frmView3D)this.ActiveMdiChild).Model;
                    isLoading = false;
                }
            }
            else if (this.ActiveMdiChild is frmPlotCalibTS)
            {                
                btnTSZoomArea.Checked = false;
                btnTSPan.Checked = false;
                showContourToolStripMenuItem.Checked = false;

                // Station navigation is shown only when Groups exists and holds more than one
                // group.
                if ((this.ActiveMdiChild as frmPlotCalibTS).Groups != null && (this.ActiveMdiChild as frmPlotCalibTS).Groups.Count > 1)
                {
                    btnTSPrevStation.Visible = true;
                    btnTSNextStation.Visible = true;
                    btnApplyStyle.Visible = true;
                    txtTSCurStation.Visible = true;
                }

                // Interval navigation is shown when there is more than one series. The extra label
                // is also shown only when there is more than one group.
                if ((this.ActiveMdiChild as frmPlotCalibTS).nSeries > 1)
                {
                    this.btnPreviousInterval.Visible = true;
                    this.btnNextInterval.Visible = true;
                    this.txtCurInterval.Visible = true;
                    if ((this.ActiveMdiChild as frmPlotCalibTS).Groups.Count > 1)
                    {
                        this.toolStripLabel8.Visible = true;           
                    }
                }

                btnTSContours.Visible = false;
            }
            else if (this.ActiveMdiChild is frmPlotTS)
            {
                btnTSZoomArea.Checked = false;
                btnTSPan.Checked = false;
                showContourToolStripMenuItem.Checked = false;

                this.btnApplyStyle.Visible = true;
                btnTSContours.Visible = false;
                this.btnTimingFrameTB.Visible = true;
                toolStripSeparator18.Visible = true;
                btnTSImportData.Visible = true;
                btnTSExportData.Visible = true;

                // For View2DV charts the contour button is shown and data import/export is hidden.
                // For other types the timing frame button is hidden instead, so only View2DV ends
                // with it visible.
                if ((this.ActiveMdiChild as frmPlotTS).Type == EVRALIX.ChartType.View2DV)
                {
                    btnTSContours.Visible = true;
                    toolStripSeparator18.Visible = false;
                    btnTSImportData.Visible = false;
                    btnTSExportData.Visible = false;
                }
                else
                    this.btnTimingFrameTB.Visible = false;
            }
            else if (this.ActiveMdiChild is frmPlotCalibVP)
            {
                // Vertical profile comparison toolbar state is handled separately in
                // ActiveVPComparison.
                ActiveVPComparison();
            }
            else if (this.ActiveMdiChild is frmPlotEEChart)
            {
                btnTSZoomArea.Checked = false;
                btnTSPan.Checked = false;
                showContourToolStripMenuItem.Checked = false;

                this.btnApplyStyle.Visible = true;
                btnTSContours.Visible = false;
                this.btnTimingFrameTB.Visible = true;
                this.btnTimingFrameTB.Visible = false;
                // The data series button's tooltip is set for the EE chart window.
                this.btnTSDataSeries.ToolTipText = "Data Series";
            }

            // Update Active Model
            if (this.ActiveMdiChild is frmPlotEEChart && !this.isLoading)
            {
                this.isLoading = true;
                this.ActiveModel = ((frmPlotEEChart)this.ActiveMdiChild).Model;
                this.isLoading = false;
            }

            // Set focus
            if (this.ActiveMdiChild is frmPlotEEChart)
                ((frmPlotEEChart)this.ActiveMdiChild).SetFocus();
        }

        /// <summary>
        /// Sets the vertical profile toolbar for the active frmPlotCalibVP. Station and page
        /// navigation are hidden first, then revealed by chart state: more than one group shows
        /// station navigation, ShowSeries shows page navigation, and ShowCruise renames the menu
        /// and swaps the data buttons.
        /// </summary>
        private void ActiveVPComparison()
        {
            this.btnVPLayout.Visible = true;

            this.btnVPPrevStation.Visible = false;
            this.btnVPNextStation.Visible = false;
            this.btnVPPrevPlot.Visible = false;
            this.btnVPNextPlot.Visible = false;
            this.txtCurStation.Visible = false;
            this.lblCurStation.Visible = false;

            frmPlotCalibVP frm = (frmPlotCalibVP)this.ActiveMdiChild;
            this.verticalProfilesToolStripMenuItem.Text = "VP Comparisons";
            if (frm.Groups.Count > 1)
            {
                this.btnApply2.Visible = true;
                this.btnVPPrevStation.Visible = true;
                this.btnVPNextStation.Visible = true;
                this.txtCurStation.Visible = true;
                this.lblCurStation.Visible = true;
            }
            if (frm.ShowSeries)
            {
                this.btnVPLayout.Visible = true;
                this.btnApply2.Visible = true;
                this.btnVPPrevPlot.Visible = true;
                this.btnVPNextPlot.Visible = true;
                this.txtCurPage.Visible = true;
            }
            if (frm.ShowCruise)
            {
                this.verticalProfilesToolStripMenuItem.Text = "Cruise Profiles";
                this.btnVPStationData.Visible = true;
                this.btnVPExportData.Visible = false;
                this.btnVPImportData.Visible = false;
            }

            // Hides page navigation when one grid page holds all charts. With 2 rows and 3 columns
            // (6 slots), 5 charts need no paging, but 8 charts keep the buttons if ShowSeries
            // showed them.
            if (frm.MTChart.ListCharts != null && frm.MTChart.nRows * frm.MTChart.nCols >= frm.MTChart.ListCharts.Count)
            {
                this.btnVPPrevPlot.Visible = false;
                this.btnVPNextPlot.Visible = false;
                this.txtCurPage.Visible = false;
            }
        }
        #endregion

        #region New, Open and Save Actions

        /// <summary>
        /// Builds a new model from the grid generator dialog. The last used grid settings are
        /// loaded when the file exists, and they are saved back on OK. The release note joins
        /// ProdSubVersion with the license release date as six yyMMdd digits.
        /// </summary>
        private void mnuNewModel_Click(object sender, EventArgs e)
        {
            // Prepare build release info
            string sReleaseNote_base = Act_Program.ProdSubVersion + " Release " + m_lic.ReleaseDate.ToString("yyMMdd");

            var frm = new frm_GridGeneration(sReleaseNote_base);
            frm.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            frm.ShowIcon = true;
            Utilities.SetControlCenter(this, frm);

            if (File.Exists(m_lastGridSettingsPath)) frm.LoadGridSettings(m_lastGridSettingsPath);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                frm.SaveGridSettings(m_lastGridSettingsPath);

                this.frmLogs.ShowForm();

                Grid grid = frm.EFDC_Grid;
                // A null grid creates no model, even though the settings were already saved.
                if (grid != null)
                {
                    Model model = new Model(Act_Program.ProdName + Act_Program.ProdVersion, m_lic.ReleaseDate);
                    model.Grid = grid;
                    model.Grid.Model = model;
                    // IsReady is set from whether LC is positive.
                    model.Grid.IsReady = model.Grid.LC > 0;
                    model.WindModule.InitWindSheltering();
                    model.UTMZ = frm.UtmZone;
                    // RunID is numbered from the count before adding, padded to three digits. With
                    // two models loaded the new one is "Run003".
                    model.RunID = string.Format("Run{0:D3}", m_manager.Models.Count + 1);
                    this.m_manager.Add(model);

                    this.EnableMenuItems();
                    model.Parameters.AddParameters();

                    // The DataSource is set to null and then back to the same list, forcing the
                    // combo box to rebind; assigning the same list again alone would not refresh
                    // it.
                    cbxActiveModel.ComboBox.DataSource = null;
                    cbxActiveModel.ComboBox.DataSource = m_manager.Models;

                    SetActiveModel(model);
                    ShowActiveModel(true);

                    if (this.modelForm.WindowState == FormWindowState.Minimized) this.modelForm.WindowState = FormWindowState.Normal;

                    // Defer saving grid settings until model path is known (after SaveAs completes)
                    m_pendingGridSettingsSave = (path) => frm.SaveGridSettings(path);
                }
            }
        }

        /// <summary>
        /// Opens a model folder chosen in the load dialog, which is preselected with the last
        /// project history entry, or empty when the history is empty. If that folder is already
        /// loaded, only the centroid setting is updated and the output rescanned; otherwise a fresh
        /// Model is loaded.
        /// </summary>
        private void mnuOpenModel_Click(object sender, EventArgs e)
        {
            var history = EE_Settings.GetHistory(LayoutType.Proj);
            string selectedPath = history.Count() > 0 ? history[history.Count() - 1] : "";
            if (diag == null) diag = EVRALIX.Common.IODiagnostic.Instance;
            var frm = new frmModelLoadSave(selectedPath, this.diag, true, null);
            frm.Tag = "246777441";
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                var path = frm.GetPath();
                // FindModel prevents the same folder from being loaded as a second model.
                var m = m_manager.FindModel(path);
                if (m != null)
                {
                    m.Grid.ConvCentroid = frm.ConvCentroid;
                    RescanOutput(m);
                }
                else
                    LoadModel(new Model(Act_Program.ProdName + Act_Program.ProdVersion, m_lic.ReleaseDate), path, false, frm.ConvCentroid);

                // The model folder setting is updated in both branches.
                FolderSettings.ModelFolder = path;

                UpdateEditInputFilesMenu();
            }
        }

        /// <summary>
        /// Opens the run dialog for the active model. On exit it rescans output through
        /// mnuReScanOutput_Click and can call back into UpdateModelInput.
        /// </summary>
        private void btnEFDCRun_Click(object sender, EventArgs e)
        {
            if (this.m_manager != null && this.ActiveModel != null)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                var frm = new frmRun((Model)this.m_manager.ActiveModel, new EventHandler(UpdateModelInput), m_lic);
                frm.parent = this;
                frm.OnExited += mnuReScanOutput_Click;
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Only activate auto calibration when first ran
                    if (!isAutoCalib && frm.IsAutoCalib)
                    {
                        isAutoCalib = true;
                        timerAutoGen.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the active model after confirmation. The model and its forms are closed before it
        /// leaves the manager. The time control and combo box are then rebound to what remains, any
        /// auto calibration timer is stopped, and the model is disposed only after nothing in the
        /// UI is bound to it.
        /// </summary>
        private void btnCloseActiveModel_Click(object sender, EventArgs e)
        {
            var msg = "Are you sure you want to close the model?";
            var model = (Model)this.m_manager.ActiveModel;
            if (model == null) return;
            if (DialogService.Show(msg, "Close the model", MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.Yes)
            {
                Console.WriteLine("Closing the EFDC+ model: " + model.WorkPath);

                model.Close();
                CloseForms(model, false);

                this.m_manager.Remove(model);

                timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray);
                cbxActiveModel.ComboBox.DataSource = null;
                // With no models left, the combo box stays unbound.
                if (this.m_manager.Models.Count > 0)
                {
                    cbxActiveModel.ComboBox.DataSource = this.m_manager.Models;
                }

                ShowActiveModel(true);

                this.EnableMenuItems();
                if (this.isAutoCalib)
                {
                    this.timerAutoGen.Stop();
                    this.isAutoCalib = false;
                }
                model.Dispose();
                SaveEESettings();
            }
        }

        private void activeModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowModelForm((Model)this.m_manager.ActiveModel);
        }

    /// <summary>
    /// Reuses an open frmModelControl for the model if one exists, restoring, showing and recording
    /// it as modelForm. Otherwise ShowModel creates one. A null model with no match does nothing.
    /// </summary>
    private void ShowModelForm(Model model)
        {
            foreach (var childForm in this.MdiChildren)
            {
                if ((childForm is frmModelControl) && (model == ((frmModelControl)childForm).Model))
                {
                    // Show new form
                    if (childForm.WindowState == FormWindowState.Minimized) childForm.WindowState = FormWindowState.Normal;
                    childForm.Activate();

                    if (!childForm.Visible) childForm.Visible = true;
                    this.modelForm = (frmModelControl)childForm;                   

                    return;
                }
            }
            if (model != null)
                ShowModel(model);
            return;
        }

        /// <summary>
        /// Writes the active model to savePath: EFDC.EE with the calibrations appended, the log,
        /// SWAN.EE when waves are on, and the ASCII inputs. A null path returns at once, and the
        /// default fileFormat is the enum's zero value. With saveAs, the model is then moved over
        /// to the new folder.
        /// </summary>
        private void SaveModel(string savePath, bool saveAs = false, EVRALIX.EFDC.Constants.Enums.InputFormat fileFormat = 0)
        {
            if (savePath == null) return;

            var model = (Model)this.m_manager.ActiveModel;
            var diag = EVRALIX.Common.IODiagnostic.Instance;
            Cursor.Current = Cursors.WaitCursor;

            // The target folder is created when it does not exist. When the model already has a work
            // path and the target folder name differs from its RunID, an old folder named after the RunID
            // beside the current work path is removed, but only when it has no files. For example, saving
            // Run001 into "Bay2" creates Bay2 and deletes an empty sibling Run001.
            if (!Directory.Exists(savePath)) CommonLib.CreateDirectory(savePath);
            if (!string.IsNullOrEmpty(model.WorkPath) && model.RunID != Path.GetFileName(savePath))
            {
                string oldPath = Path.Combine(Directory.GetParent(model.WorkPath).FullName, model.RunID);
                if (Directory.Exists(oldPath) && Directory.GetFiles(oldPath).Length == 0)
                    Directory.Delete(oldPath);
            }
            

            // The calibration work path is set to savePath before EFDC.EE is written, and the
            // calibration block is appended to that same file afterwards.
            EE_Config cfgAll = new EE_Config(model);

            Console.WriteLine("Writing EFDC+ model to " + savePath);
            cfgAll.UpdateCalibWorkPath(savePath);
            cfgAll.WriteToFile(Path.Combine(savePath, "EFDC.EE"), fileFormat);
            // The calibration settings and stations follow (frmMain.Toolbar reads them back with Read_EE_Calibrations).
            using (var fo = new StreamWriter(Path.Combine(savePath, "EFDC.EE"), true, System.Text.Encoding.Unicode))
                EE_Calibration.Write_EE_Calibrations(fo, model, "Calibration", savePath, fileFormat);

            cfgAll.WriteEFDC_Log(savePath);

            var swanEEFilename = Path.Combine(savePath, "SWAN.EE");
            // SWAN.EE is written only when waves are on, and an existing file is left alone
            // otherwise. A write failure is reported and the rest of the save continues.
            if (model.IsWaveOn)
            {
                try
                {
                    using (StreamWriter streamWriter = new StreamWriter(swanEEFilename))
                    {
                        model.WaveModule.SwanModel.WriteSettingSWAN(streamWriter);
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(swanEEFilename, ex, true);
                }
            }

            model.SaveASCII(savePath, null, null, fileFormat);

            // The combo index is remembered before forms are closed and the list is rebound, so
            // the same entry can be reselected.
            if (saveAs)
            {
                var cmbInd = cbxActiveModel.SelectedIndex;

                CloseForms(model, true);

                // RunID becomes the folder name, so a save to "...\Bay2" renames the run "Bay2".
                model.RunID = Path.GetFileName(savePath);
                model.WorkPath = savePath;

                // Update folder settings and work directory
                FolderSettings.ModelFolder = savePath;
                // The working folder is the "#analysis" subfolder of the save path, and it is
                // created here.
                FolderSettings.WorkingFolder = Path.Combine(savePath, @"#analysis\");
                CommonLib.CreateDirectory(FolderSettings.WorkingFolder);

                UpdateModelWorkPath(savePath);

                RescanOutput(model);

                // Cached result times are cleared before the manager recomputes all times and the
                // time control is rebound.
                model.Results.Times = null;
                m_manager.UpdateAllTimes();   // update model times

                // Update timeControl1
                timeControl1.SetTimeArray(m_manager, m_manager.TimeArray);

                this.cbxActiveModel.ComboBox.DataSource = null;
                this.cbxActiveModel.ComboBox.DataSource = this.m_manager.Models;
                try
                {
                    // If the old index is out of range after rebinding, the exception is ignored
                    // and the binding's default selection stays.
                    cbxActiveModel.SelectedIndex = cmbInd;
                }
                catch
                {
                }

                ShowModelForm((Model)this.m_manager.ActiveModel);
            }

            Cursor.Current = Cursors.Default;
            return;
        }

        /// <summary>
        /// Saves in place when the model has a work path; otherwise it goes through Save As so a
        /// folder gets picked.
        /// </summary>
        private void mnuSaveModel_Click(object sender, EventArgs e)
        {
            if (ActiveModel == null) return;
            if (!String.IsNullOrEmpty(ActiveModel.WorkPath))
                SaveModel(ActiveModel.WorkPath);
            else
                mnuSaveAsModel_Click(sender, e);
        }

        /// <summary>
        /// Save As. The same folder, compared case-insensitively, or a model with no work path is
        /// saved with saveAs off. A different folder asks before overwriting an existing EFDC.EE,
        /// logs the change, saves with saveAs on, and updates the recent list and the model control
        /// title.
        /// </summary>
        private void mnuSaveAsModel_Click(object sender, EventArgs e)
        {
            var model = this.ActiveModel;
            if (model == null) return;
            using (var frm = new frmModelLoadSave(model.WorkPath, diag, false, model))
            {
                frm.Tag = "246613207";
                Utilities.SetControlCenter(this, frm);  // If center owner, the form will show at the center and not overlapping existing form
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                var path = frm.GetPath();
                if (string.Equals(model.WorkPath, path, StringComparison.OrdinalIgnoreCase) || model.WorkPath == null)
                {
                    // Save to the same folder
                    SaveModelToPath(model, path, false, frm.SaveModelFormat);
                    this.frmLogs.BringToFront();
                }
                else
                {
                    // Save As to a new folder
                    if (File.Exists(Path.Combine(path, "EFDC.EE")) &&
                        DialogService.Show(
                            $"The destination directory already contains EFDC+ model files:\n\n{path}\n\nOverwrite?",
                            "Save Model As",
                            MessageBoxButtons.OKCancel) != DialogResult.OK)
                        return;

                    var cfgAll = new EE_Config(model);
                    cfgAll.WriteSaveAsChangeLog(ref model.Run_Log, path);

                    SaveModelToPath(model, path, true, frm.SaveModelFormat);

                    UpdateRecentModels(path);

                    UpdateModelUI(model);
                    this.frmLogs.BringToFront();
                }
            }
        }

        /// <summary>
        /// SaveModel runs first, with overwrite passed as its saveAs flag. Pending grid settings
        /// are then written once and cleared, for example to
        /// "...\Bay2\#analysis\Bay2.gridsettings". The model's paths and file inventory are then
        /// pointed at the folder, and fileList is created on first save.
        /// </summary>
        private void SaveModelToPath(Model model, string path, bool overwrite, EVRALIX.EFDC.Constants.Enums.InputFormat format)
        {
            // SaveModel — performs all file I/O
            SaveModel(path, overwrite, format);

            // Persist deferred grid settings (New Grid Generator flow)
            if (m_pendingGridSettingsSave != null)
            {
                var analysisPath = Path.Combine(path, @"#analysis\");
                CommonLib.CreateDirectory(analysisPath);

                var gridPath = Path.Combine(analysisPath, Path.GetFileName(path) + ".gridsettings");
                m_pendingGridSettingsSave(gridPath);
                m_pendingGridSettingsSave = null;
            }

            model.WorkPath = path;
            model.AnalysisPath = Path.Combine(path, @"#analysis\");
            model.originalFolder = path;
            if (model.fileList == null)
            {
                model.fileList = new EVRALIX.Common.SystemHelpers.FileInventory(path);
            }
            else
            {
                model.fileList.WorkPath = path;
            }
            UpdateModelWorkPath(path);
        }

        /// <summary>
        /// The model control title shows the RunID, for example "Model Control (Bay2)", and its
        /// info panel is refreshed.
        /// </summary>
        private void UpdateModelUI(EVRALIX.EFDC.Model model)
        {
            if (model.Form is frmModelControl frm)
            {
                frm.Text = $"Model Control ({model.RunID})";
                frm.RefreshInfo();
            }
        }

        /// <summary>
        /// Shows the work path in the toolbar box and its tooltip. Exceptions are only written to
        /// the console.
        /// </summary>
        private void UpdateModelWorkPath(string workPath)
        {
            try
            {
                this.txtActiveFolder.Text = workPath;
                this.txtActiveFolder.ToolTipText = $"Active Model Working Directory: {workPath}\nClick to copy to clipboard.";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The cell map opens only when a model is active, and its data refresh runs
        /// UpdateModelInput.
        /// </summary>
        private void cellMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.m_manager != null && this.ActiveModel != null)
            {
                var frm = new frmCellMap(this, m_manager);
                frm.OnRefreshData += UpdateModelInput;
                SetChildForm(frm);
                frm.Show();
            }
        }

    /// <summary>
    /// Project settings use the same dialog as saving; the last argument true selects loading, with
    /// the filter limited to .eep files.
    /// </summary>
    private void mnuLoadProject_Click(object sender, EventArgs e)
        {
            LayoutSettings.ShowDialog(this, this.ActiveModel, "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*", true);
        }

    /// <summary>
    /// Same dialog and filter as loading, with false selecting save.
    /// </summary>
    private void mnuSaveProject_Click(object sender, EventArgs e)
        {
            LayoutSettings.ShowDialog(this, this.ActiveModel, "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*", false);
        }
        #endregion
    }
}
