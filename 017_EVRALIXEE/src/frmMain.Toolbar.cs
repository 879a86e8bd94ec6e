/*
 * Handles the main form's shortcut keys, clipboard copies on right click, menu commands that open
 * dialogs, the layout of the top toolbar, and the loading of a model from a folder. LoadModel is
 * the main path: it checks the folder, resets the logs, reads the input files, then reads the
 * EFDC.EE configuration, validates the model, adds it to m_manager and rebinds the active-model
 * combo box. The background-worker handlers report load progress in the status strip and register
 * the manager's active model once the work completes. Across these methods, state is shared
 * through m_manager, timeControl1, frmLogs and the static FolderSettings and LayoutSettings.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Output;
using PelriRio;
using Microsoft.VisualBasic.CompilerServices;
using OpenTK.GLControl;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {

        /// <summary>
        /// Catches two shortcuts before the focused control gets them. Returning true marks the key
        /// as handled; any other key, or a case whose condition fails, falls through to the base
        /// handler at the end.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case System.Windows.Forms.Keys.Escape:
                    EVRALIX.Controls.TimeControl timeControl = this.timeControl1;
                    // Escape is handled only while the animation plays. When nothing is playing
                    // the key passes on, so open dialogs and controls still receive Escape.
                    if (timeControl.Play)
                    {
                        timeControl.PlayOrStop(false);
                        return true;
                    }
                    break;
                // Ctrl+A first restores a minimized model form. It calls ShowActiveModel(true)
                // only when the form is not minimized. With no model form, the key goes on to the
                // base handler.
                case System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control:
                    if ((modelForm) != null)
                    {
                        if (modelForm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                        {
                            modelForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        }
                        else
                            this.ShowActiveModel(true);
                        return true;
                    }
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void cbxActiveModel_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click copies the active model's work path. Other buttons keep the combo
            // box's normal behaviour.
            if (e.Button == System.Windows.Forms.MouseButtons.Right && this.ActiveModel != null)
            {
            EVRALIX.Common.CommonLib.ClipboardSetText(this.ActiveModel.WorkPath);
            }
        }

        private void menuRecentFile_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Copies the menu entry's text exactly as it is displayed.
                Clipboard.SetText(((ToolStripMenuItem)sender).Text);
            }
        }

        private void menuRecentFile_MouseMove(object sender, MouseEventArgs e)
        {
            ((ToolStripMenuItem)sender).MouseDown += new MouseEventHandler(this.menuRecentFile_MouseDown);
        }

        private void mnuModelStatistics_Click(object sender, EventArgs e)
        {
            // Needs both the manager and an active model. The statistics window is modeless and
            // owned by this form, so the main window stays usable while it is open.
            if (m_manager != null && ActiveModel != null)
            {
                frmModelStatistics dlg = new frmModelStatistics(this, ActiveModel);
                Utilities.SetControlCenter(this, dlg);
                dlg.Show(this);
            }
        }

        private void licenseManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmLicMan frmLM = new frmLicMan(m_lic, false);
            // Without a licence the dialog says so and ends the program while it is made: nothing to show.
            if (frmLM.IsDisposed) return;
            // Lets the dialog refresh the main window title while it is still open, through
            // UpdateTitle below.
            frmLM.UpdateTitle += new EventHandler(UpdateTitle);
            Utilities.SetControlCenter(this, frmLM);
            frmLM.ShowDialog(this);
            // Runs after the modal dialog closes, so the title and the demo-licence restrictions
            // are recomputed for whatever licence is now in effect.
            GetFormTitle();
            SetControls4DemoLicense();           
        }

        public void UpdateTitle(object sender, EventArgs e)
        {
            GetFormTitle();
        }

        private void editEFDCINPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag holds a file name. With an active model it is combined with the
            // work path; with no model, the bare name goes to editInputFile.
            string fileName = Convert.ToString(((ToolStripMenuItem)sender).Tag);
            if (ActiveModel != null)
                fileName = Path.Combine(ActiveModel.WorkPath, fileName);

            editInputFile(fileName);
        }

        /// <summary>
        /// Returns the first MDI child whose runtime type equals the given type, and null when none
        /// matches. Type.Equals compares exact types, so a subclass of the requested form type is
        /// not returned.
        /// </summary>
        public object FindWindow(Type type)
        {
            for (int i = 0; i < this.MdiChildren.Length; i++)
            {
                if (type.Equals(this.MdiChildren[i].GetType()))
                    return this.MdiChildren[i];
            }
            return null;
        }

        /// <summary>
        /// Sends the time control's current value and play state to every open 2D and 3D viewer.
        /// Other child windows are skipped.
        /// </summary>
        public void UpdateAllViewers()
        {
            for (int i = 0; i < MdiChildren.Length; i++)
            {

                if (MdiChildren[i] is frmView2D)
                {
                    ((MdiChildren[i] as frmView2D)).UpdateTime(true, this.timeControl1.Value, this.timeControl1.Play);
                }
                else if (MdiChildren[i] is frmView3D)
                {
                    ((MdiChildren[i] as frmView3D)).UpdateTime(true, this.timeControl1.Value, this.timeControl1.Play);
                }
            }
        }

        #region ToolBar

        /// <summary>
        /// Sizes the toolbars from the form's font so the icons scale with the display font. It
        /// places tspMain and timeControl1 side by side in pnlTop, sizes tspInfo to the same
        /// height, and then sets the content panel and the container to two strip heights. Any
        /// exception is sent to Sentry and swallowed, so the layout may be left partly applied.
        /// </summary>
        private void SetToolbar()
        {
            try
            {
                toolStripContainer1.Margin = new Padding(0);
                toolStripContainer1.TopToolStripPanel.Visible = false;
                toolStripContainer1.ContentPanel.Visible = true;
                toolStripContainer1.ContentPanel.Margin = new Padding(0, 0, 0, 0);
                var panel = this.toolStripContainer1.ContentPanel as Panel;
                panel.Controls.Clear();
                panel.AutoSize = true;
                panel.Margin = new Padding(0, 0, 0, 0);
                this.CreateGraphics();
                // The icon size is twice the font height minus the container's vertical margin.
                // For example, with FontHeight 15 and the margin set to zero above, icons are 30
                // by 30 pixels.
                int fontHeight = this.FontHeight * 2;

                fontHeight -= this.toolStripContainer1.Margin.Vertical;
                this.tspMain.ImageScalingSize = new Size(fontHeight, fontHeight);
                this.timeControl1.ImageScalingSize = new Size(fontHeight, fontHeight);
                this.tspInfo.ImageScalingSize = new Size(fontHeight, fontHeight);
                this.tspInfo.AutoSize = true;
                // Adds the strip's own top and bottom margins to the icon size so the strip is
                // tall enough for its icons.
                this.tspMain.Height = fontHeight + this.tspMain.Margin.Top + this.tspMain.Margin.Bottom;

                this.timeControl1.ShowGlobal = false;
                this.timeControl1.UpdateGlobal(false);

                this.tspMain.AutoSize = true;
                this.timeControl1.AutoSize = true;

                // Setup for consistent height panels

                this.tspMain.Location = new System.Drawing.Point(0, 0);
                this.pnlTop.Height = this.tspMain.Height;
                this.pnlTop.Controls.Clear();
                this.pnlTop.Controls.Add(this.tspMain);
                this.pnlTop.Controls.Add(this.timeControl1);
                panel.Controls.Add(this.pnlToolbar);

                // The time control starts at the right edge of tspMain and is 1.2 times its width;
                // a 400-pixel main strip gives 480. AutoSize is turned off so the explicit size
                // holds while UpdateSize runs, then turned back on.
                this.timeControl1.Location = new Point(this.tspMain.Right, 0);
                this.timeControl1.AutoSize = false;
                this.timeControl1.Height = this.tspMain.Height;
                this.timeControl1.Width = (int)(this.tspMain.Width * 1.2);
                this.timeControl1.UpdateSize();
                this.timeControl1.AutoSize = true;

                // The same AutoSize off-and-on sequence makes tspInfo take the main strip's
                // height.
                this.tspInfo.AutoSize = false;
                this.tspInfo.Location = new System.Drawing.Point(0, 0);
                this.tspInfo.Height = this.tspMain.Height;
                this.tspInfo.AutoSize = true;

                // The content panel and the container get twice the main strip height.
                panel.Height = this.tspMain.Height * 2;
                this.toolStripContainer1.Height = this.tspMain.Height * 2;
                SetToolStripSize(menuStrip);
                BindIcons();
                CommonLib.SetStatusBarSize(panel1, statusStrip, this.FontHeight);
            }
            catch (Exception exc)
            {
                Sentry.SentrySdk.CaptureException(exc);
            }
        }

        private void mnuResetToolBars_Click(object sender, EventArgs e)
        {
            // Rebuilds the whole toolbar layout by running SetToolbar again.
            SetToolbar();
        }
        #endregion

        private void modelNestingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmModelNesting frmMN = new frmModelNesting(this.m_manager);
            Utilities.SetControlCenter(this, frmMN);
            frmMN.ShowDialog(this);
        }

        #region Window
        private void mnuRestoreWindow_Click(object sender, EventArgs e)
        {
            // Uses the active MDI child's Name as the settings key. When no child is active, it
            // falls back to the main form under the key "Main".
            Form active = this.ActiveMdiChild;
            if (active != null)
            {
                CommonLib.GetSetting(active.Name, active);
            }
            else
                CommonLib.GetSetting("Main", this);
        }
        #endregion
        #region Model Time Frame
        #endregion

        #region 3D Flow Utilities
        private void mnuReScanOutput_Click(object sender, EventArgs e)
        {
            RescanOutput(this.ActiveModel); 
        }

        #endregion

        /// <summary>
        /// Reads the model in strFolder into the given model object and registers it with the
        /// manager. The order matters: WorkPath and ConvCentroid are set before the input is read,
        /// EFDC.EE is read after the input, and the model is added to m_manager only after
        /// validation. It returns without registering the model if the folder is not valid input or
        /// has disappeared during the read.
        /// </summary>
        public void LoadModel(EFDC.Model model, string strFolder, bool loadINI = false, double ConvCentroid = 1.0)
        {
            if (!HasValidInput(strFolder))
                return;

            Cursor.Current = Cursors.WaitCursor;

            //=============================================================
            // Check if separator is consistent with a EFDC+ model
            //=============================================================
            if (!CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Equals("."))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Please use '.' as a decimal separator. Go to 'Region and Language' in Window Control Panel to select the correct decimal separator.");
            }

            // Resets the logger and the log window so the error and warning counts taken at the
            // end cover only this load.
            LimitedLogger.Reset();

            //==================================================================             
            // Reset log dialog
            //================================================================== 

            this.frmLogs.ResetLog();

            //======================================================================
            // create EE_Config
            //======================================================================

            EVRALIX.EFDC.EE_Config CFG = new EE_Config(model);
            // WorkPath is set before the read so the existence check after it tests the same
            // folder.
            model.WorkPath = strFolder;
            model.Grid.ConvCentroid = ConvCentroid;

            model.SetEFDC_Type();

            //************************************************************************
            //***** Show log window
            //************************************************************************
            this.frmLogs.ShowForm();
            if (this.frmLogs.Visible)
                this.frmLogs.BringToFront();

            //************************************************************************
            //***** Read model
            //************************************************************************
            model.LoadASCII(strFolder, null, null, true);            

            // Check if model still exists in current directory (i.e. it wasn't moved in the background during read).

            if (!Directory.Exists(model.WorkPath))
            {
                LimitedLogger.Log(string.Format("Error: Model '{0}' does not exist!", FolderSettings.ModelFolder));
                Common.SystemHelpers.DialogService.Show(string.Format("Model: '{0}' does not exist!", FolderSettings.ModelFolder));
                return;
            }                

            model.CheckOutput();

            model.ActivateQuantities();

            model.Units = m_unit;

            //************************************************************************
            //***** Read configuration
            //************************************************************************
            LimitedLogger.Log("Reading configuration profiles...");
            // CFG reads EFDC.EE from the model folder first. The same file is then opened as an
            // INI file to read calibrations and saved plots from its "General" section, and the
            // using block disposes it afterwards.
            string fileEE = Path.Combine(strFolder, "EFDC.EE");
            CFG.ReadFromFile(fileEE);
            using (EVRALIX.Common.SystemHelpers.IniFile ini = new EVRALIX.Common.SystemHelpers.IniFile(fileEE))
            {
                EE_Calibration.Read_EE_Calibrations(model, ini, "General");

                //***** read History and Favorite Plots
                EE_Calibration.Read_EE_SavedPlots(model, ini, "General");
            }

            // Runs a second time, after the calibrations and saved plots from EFDC.EE are in
            // place.
            model.ActivateQuantities();

            model.Run_Log = CFG.ReadLogReport(model);

            CFG.RecordModelOpened();

            EE_Boundary.SetHarmonics(model);

            //=================================================
            // Preprosesing for SGZ boundary
            //=================================================

            EVRALIX.EFDC.SgzLayerRepair.ReviewAfterLoad(model);


            // Runs before m_manager.Add and UpdateRecentModels, so the project history still ends
            // with the previously opened model.
            CheckLayoutSettingsFile(strFolder);


            //************************************************************************
            //***** Check the model for any potential run-time errors
            //************************************************************************

            model.ModelValidator.CheckEFDCData();             

            m_manager.Add(model);

            EnableMenuItems();

            var minTimeStep = model.Results.GetMinTimeStep();

            // The tolerance is half the smallest output time step multiplied by 1440, the number
            // of minutes in a day. A minimum step of 0.01 gives 1440 × 0.01 / 2 = 7.2; when no
            // step is available (NaN), the tolerance is 1.
            m_manager.TimeArray.Tolerance = double.IsNaN(minTimeStep) ? 1 : 1440.0 * minTimeStep / 2;
            //************************************************************************
            //***** Reset Active Model
            //************************************************************************     
            try
            {
                // The DataSource is cleared first so that binding the manager's model list again
                // makes the combo box re-read its items.
                this.cbxActiveModel.ComboBox.DataSource = null;
                this.cbxActiveModel.ComboBox.DataSource = (List<object>)m_manager.Models;
                DemoVersionChecking(model, true);
                EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder = strFolder;
                // The working folder is the "#analysis" subfolder of the model folder, including
                // the trailing backslash.
                EVRALIX.Common.SystemHelpers.FolderSettings.WorkingFolder = Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, "#analysis\\");

                UpdateRecentModels(strFolder);

                // Both animation timing settings are reset to zero for the newly loaded model.
                CommonLib.SaveSetting("AnimationTimingStart", "0");
                CommonLib.SaveSetting("AnimationTimingStop", "0");

                Cursor.Current = Cursors.Default;
                cbxActiveModel.SelectedItem = model;

                // Warm-start creation is enabled only when the results report that warm-start
                // output is ready.
                mnuModelCreateWarmStart.Enabled = model.Results.IsOutputWSReady; 
            }
            catch (Exception exp)
            {
                ErrorHelpers.Instance.GenericErrorHandler(exp);
            }

            UpdateEditInputFilesMenu();

            float progVersion = 0;
            // If ProdVersion does not parse, progVersion stays 0 and no warning can appear. For
            // example, a program version of 10.3 and a model version of 10.2 produce the warning.
            float.TryParse(Act_Program.ProdVersion, out progVersion);
            if (model.ProjEEVer < progVersion)
            {
                LimitedLogger.Log("Warning: An older model (version {0}) was loaded. Before running this model with the current version, you need to save the model to update file formats to version {1}.", model.ProjEEVer, progVersion);
            }

            LimitedLogger.Log("Complete loading model.");

            Telemetry.Capture("model_opened", TelemetryEvents.ModelProperties(model));
            var fileTelemetry = TelemetryEvents.FileReadProperties();
            // The file-read event is sent only when FileReadProperties returns properties.
            if (fileTelemetry is not null)
            {
                Telemetry.Capture("file_read", fileTelemetry);
            }

            var errorCt = 0;
            var warningCt = 0;

            this.frmLogs.GetError_Warning(out errorCt, out warningCt);

            LimitedLogger.Log($"Error list: {errorCt} Errors, {warningCt} Warnings");

            // Only a nonzero error count opens this dialog. Warnings alone appear only in the
            // count line logged above.
            if (errorCt > 0)
            {
                Common.SystemHelpers.DialogService.Show("Warnings and/or errors were found with this model. Please review the log file before proceeding", 
                    EVRALIX.EFDC.EE_Config.ApplicationName(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            this.frmLogs.BringToFront();

            return;
        }

        /// <summary>
        /// Keeps the layout settings file only when modelPath equals the last entry in the project
        /// history. With no layout file, an empty history or a different path, LayoutSettingsFile
        /// is cleared to an empty string.
        /// </summary>
        private void CheckLayoutSettingsFile(string modelPath)
        {
            //=================================================
            // Chaeck previous modle path
            //=================================================
            bool resetEESettings = true;
            if (LayoutSettings.FileExists)
            {
                var histFolder = EE_Settings.GetHistory(LayoutType.Proj);

                if (histFolder.Count() > 0)
                {
                    if (modelPath == histFolder[histFolder.Count() - 1])
                        resetEESettings = false;
                }
            }

            if (resetEESettings)
            {
                LayoutSettings.LayoutSettingsFile = "";
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The status text changes only when UserState is exactly a string. The progress bar
            // takes the reported percentage every time, so it must lie within the bar's range.
            if (typeof(String) == e.UserState.GetType())
            {
                String state = (String)e.UserState;
                this.toolStripStatusLabel1.Text = state;
            }
            this.toolStripProgressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Cancellation and errors only set the status text. On success, the manager's current
        /// active model gets its harmonics set, is added to the manager, and the combo box is
        /// rebound the same way LoadModel does it.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Get a reference to model
            EFDC.Model model = (EFDC.Model)m_manager.ActiveModel;

            if (e.Cancelled == true)
            	this.toolStripStatusLabel1.Text = "Model loading was cancelled";
            else if (e.Error != null)
            	this.toolStripStatusLabel1.Text = "There was an error while reading model input. Model loading aborted";
            else
            {
            	this.toolStripStatusLabel1.Text = "Model loading was completed";

                if (model != null)
                {
                    EE_Boundary.SetHarmonics(model);
                    m_manager.Add(model);
                    EnableMenuItems();

                    this.cbxActiveModel.ComboBox.DataSource = null;
                    this.cbxActiveModel.ComboBox.DataSource = (List<object>)m_manager.Models;
                }
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

        }

        private void txtActiveFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty text does nothing. Clipboard failures go to Sentry instead of reaching the
                // user.
                if (!String.IsNullOrEmpty(this.txtActiveFolder.Text))
                {
                    Clipboard.SetText(this.txtActiveFolder.Text);

                    Common.SystemHelpers.DialogService.Show(this.txtActiveFolder.Text + "\nhas been copied to clipboard.", EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch(Exception exc)
            {
                Sentry.SentrySdk.CaptureException(exc);
            }
        }

       
    }
}
