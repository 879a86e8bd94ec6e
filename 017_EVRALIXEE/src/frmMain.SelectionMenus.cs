/*
 * Wires the main window's menu and toolbar commands to the active MDI child, mostly a 2D view
 * (frmView2D). File-based commands show an open or save dialog that starts in the active model's
 * analysis folder, or else in the stored working folder; they pass the chosen path to the view or
 * selection, then record that path's folder as the new working folder, and report any error in a
 * message box. The file also opens and positions 3D, layout and time-series windows, loads models
 * from dropped files, runs image and video exports, and decides which result layers may be added
 * to time-series or vertical-profile plots.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Newtonsoft.Json;
using Group = EVRALIX.Common.Enums.Group;



namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        #region Callable subroutines
        /// <summary>
        /// Selects cells in the 2D view from the shapes in an overlay file. Nothing happens unless
        /// the active child is a 2D view. The working folder is only updated after
        /// SelectByPolylineFile returns, so a file that fails to load leaves it unchanged and its
        /// exception goes to the error box.
        /// </summary>
        private void tsmnuPolylineFile_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                try
                {
                    OpenFileDialog dlgOpenFile = new OpenFileDialog();
                    dlgOpenFile.Title = "Open Polygon File";
                    dlgOpenFile.Filter =
                        "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|" +
                        "*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                    if (ActiveModel != null)
                        dlgOpenFile.InitialDirectory = ActiveModel.AnalysisPath;
                    else
                        dlgOpenFile.InitialDirectory = FolderSettings.GetWorkingFolder();

                    if (dlgOpenFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        ((frmView2D)this.ActiveMdiChild).SelectByPolylineFile(dlgOpenFile.FileName);
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Selects cells in the 2D view from a point scatter (XYZ-style) file. It uses the same
        /// dialog, start-folder and error handling as the polyline selection command.
        /// </summary>
        private void mnu2DHPointFile_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                try
                {
                    OpenFileDialog dlgOpenFile = new OpenFileDialog();
                    dlgOpenFile.Title = "Open XYZ File";
                    dlgOpenFile.Filter =
                        "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
                    if (ActiveModel != null)
                        dlgOpenFile.InitialDirectory = ActiveModel.AnalysisPath;
                    else
                        dlgOpenFile.InitialDirectory = FolderSettings.GetWorkingFolder();

                    if (dlgOpenFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        ((frmView2D)this.ActiveMdiChild).SelectByXyzFile(dlgOpenFile.FileName);
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void tsmnuClearSelection_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
                ((frmView2D)this.ActiveMdiChild).ClearSelection();
        }

        /// <summary>
        /// Uses the same overlay filter as selecting by polyline file, but hands the file to
        /// LoadPolylines instead of to a selection method.
        /// </summary>
        private void loadPolylinesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                try
                {
                    OpenFileDialog dlgOpenFile = new OpenFileDialog();
                    dlgOpenFile.Title = "Open Polygon File";
                    dlgOpenFile.Filter =
                        "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|" +
                        "*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                    if (ActiveModel != null)
                        dlgOpenFile.InitialDirectory = ActiveModel.AnalysisPath;
                    else
                        dlgOpenFile.InitialDirectory = FolderSettings.GetWorkingFolder();

                    if (dlgOpenFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        ((frmView2D)this.ActiveMdiChild).LoadPolylines(dlgOpenFile.FileName);
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void savePolylinesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
                ((frmView2D)this.ActiveMdiChild).SavePolylines();
        }

        /// <summary>
        /// Opens the criteria-based cell selection dialog. Values are only supplied when the
        /// selected layer is an EE_Surface; otherwise the dialog receives null data and an empty
        /// name. It also gets the manager's current time index. The view is only redrawn when the
        /// dialog returns OK.
        /// </summary>
        private void usingCriteriaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                float[] data = null;
                string name = string.Empty;
                frmView2D activeFrm = (frmView2D)this.ActiveMdiChild;
                Model model = activeFrm.ActiveModel;
                EE_Selection select = activeFrm.Selection;
                object curLayer = activeFrm.SelectedLayer;
                if (curLayer is EE_Surface)
                {
                    EE_Surface layer = curLayer as EE_Surface;
                    data = layer.Data;
                    name = layer.Name;
                }

                frmCellSelect frmModal = new frmCellSelect(model, select, data, name, m_manager.TimeIndex);
                activeFrm.SetControlCenter(frmModal);
                if (frmModal.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    activeFrm.Refresh();
                }
            }
        }

        private void invertSelectionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
                ((frmView2D)this.ActiveMdiChild).InvertSelection();
        }

        /// <summary>
        /// Opens the dialog that edits the properties of the selected cells. When the selected
        /// layer is an EFDC_Layer, its parameter ID is passed in; otherwise the ID is null.
        /// </summary>
        private void modifySelectedCellsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                frmView2D frm2D = (frmView2D)this.ActiveMdiChild;
                Model model = frm2D.ActiveModel;
                EE_Selection select = frm2D.Selection;

                object curLayer = frm2D.SelectedLayer;
                object ID = null;
                if (curLayer is EFDC_Layer)
                    ID = ((EFDC_Layer)curLayer).Parameter.ID;

                frmSelectOpt frmModal = new frmSelectOpt(model, select, ID, this);
                // Subscribed before ShowDialog so that updates raised while the modal dialog is
                // open reach the 2D view right away.
                frmModal.OnDataUpdated += frm2D.CellsPropertiesUpdated;
                frm2D.SetControlCenter(frmModal);
                if (frmModal.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    frm2D.Refresh();
                    
                    // After OK the manager's data is also refreshed, not just the view, so other
                    // windows see the changed cell properties.
                    m_manager.RefreshData();
                }
            }
        }

        /// <summary>
        /// Interpolates data into the layer being edited, not the selected one. Only an EE_Surface
        /// edit layer qualifies; other layers make the command do nothing. On OK the surface is
        /// redrawn before the view is refreshed, so the refresh shows the new values.
        /// </summary>
        private void interpolateFromDataToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (ActiveMdiChild is frmView2D)
            {
                frmView2D mdiForm = (frmView2D)ActiveMdiChild;
                EFDCLayerManager layers = mdiForm.LayerManager;
                object curLayer = mdiForm.EditingLayer;
                if (curLayer is EE_Surface)
                {
                    EE_Surface layer = curLayer as EE_Surface;
                    frmInterpData frmModal = new frmInterpData(layer, layers, mdiForm.Selection);
                    mdiForm.SetControlCenter(frmModal);
                    if (frmModal.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        layer.ReDraw();
                        mdiForm.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the view's current selection set to a file chosen by the user.
        /// </summary>
        private void tsmnuSaveSelection_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                frmView2D activeFrm = (frmView2D)this.ActiveMdiChild;
                Model model = activeFrm.ActiveModel;
                EE_Selection select = activeFrm.Selection;

                try
                {
                    SaveFileDialog dlgSaveFile = new SaveFileDialog();
                    dlgSaveFile.Title = "Save Selection Set";
                    dlgSaveFile.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                    if (ActiveModel != null)
                        dlgSaveFile.InitialDirectory = ActiveModel.AnalysisPath;
                    else
                        dlgSaveFile.InitialDirectory = FolderSettings.GetWorkingFolder();

                    if (dlgSaveFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // ChangeExtension forces a .sel extension even when the user picks "All
                        // Files". For example, "cells.txt" is saved as "cells.sel".
                        select.SaveSelection(Path.ChangeExtension(dlgSaveFile.FileName, ".sel"));
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgSaveFile.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Replaces the view's selection with one read from a .sel file.
        /// </summary>
        private void tsmnuLoadSelection_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                frmView2D activeFrm = (frmView2D)this.ActiveMdiChild;
                Model model = activeFrm.ActiveModel;
                EE_Selection select = activeFrm.Selection;

                try
                {
                    OpenFileDialog dlgOpenFile = new OpenFileDialog();
                    dlgOpenFile.Title = "Load Selection Set";
                    dlgOpenFile.Filter = "Selection Set (*.sel)|*.sel|All Files (*.*)|*.*";
                    if (ActiveModel != null)
                        dlgOpenFile.InitialDirectory = ActiveModel.AnalysisPath;
                    else
                        dlgOpenFile.InitialDirectory = FolderSettings.GetWorkingFolder();

                    if (dlgOpenFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The model is assigned before LoadSelection so that the loaded selection
                        // is read against the view's current model.
                        select.Model = activeFrm.ActiveModel;
                        select.LoadSelection(dlgOpenFile.FileName);
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpenFile.FileName));
                    }
                }
                catch (Exception ex)
                {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Toggles the properties panel of the 2D view. The cancel flag returned by the view is not
        /// used here.
        /// </summary>
        private void tsb2dProperties_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView2D)
            {
                bool cancel = false;
                ((frmView2D)this.ActiveMdiChild).ToggleObjectProperties(out cancel);
            }
        }

        /// <summary>
        /// Opens a new 3D view. It needs both a manager and an active model. The time-control check
        /// and the two time event handlers are wired before the window is positioned and shown.
        /// </summary>
        private void mnu3DView_Click(object sender, System.EventArgs e)
        {
            if (m_manager == null || ActiveModel == null)
                return;

            frmView3D frm3D = new frmView3D(this, m_manager);
            frm3D.timeControl1_GlobalCheck(sender, e);

            frm3D.GotoTimeClicked += OnGotoTime_Click;
            frm3D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;

            frm3D.StartPosition = FormStartPosition.Manual;
            SetChildForm(frm3D);

            frm3D.Show();
        }
        #endregion ***End of Calling Subroutine***

        #region Utilities
        /// <summary>
        /// Logs a telemetry event, then sizes and centres a child window inside the main window.
        /// menuHight holds the space taken by the menu, the time control, the toolbar and 30 extra
        /// pixels, and padding is 20. For example, with a main window of 1000 by 800, a form of 980
        /// by 700 and bars totalling 89 (so menuHight is 119): the width 980+40 exceeds 1000, so it
        /// becomes 960; the height 700+119+40 exceeds 800, so it becomes 641. Left is then
        /// (1000-960-20)/2 = 10 and Top is (800-641-119-40)/2 = 0.
        /// </summary>
        private void SetChildForm(Form frm)
        {
            Telemetry.Capture("view_opened", new Dictionary<string, object> { ["view"] = frm.GetType().Name });
            int menuHight = menuStrip.Height + timeControl1.Height + tspMain.Height + 30;
            int padding = 20;


            if (frm.Width + 2 * padding > this.Width)
                frm.Width = this.Width - 2 * padding;
            if (frm.Height + menuHight + 2 * padding > this.Height)
                frm.Height = this.Height - 2 * padding - menuHight;

            frm.StartPosition = FormStartPosition.Manual;
            frm.Left = (this.Width - frm.Width - padding) / 2;
            frm.Top = (this.Height - frm.Height - menuHight - padding - padding) / 2;
        }

        /// <summary>
        /// When a 3D view is already active, the layout dialog is applied to it and nothing new
        /// opens. Otherwise a new 3D view is built and its layout is chosen before it is shown.
        /// </summary>
        private void mnuLoadLayout3D_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild is frmView3D)
            {
                LayoutSettings.ShowDialog((frmView3D)this.ActiveMdiChild, ActiveModel, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*", true);
                return;
            }
            if (m_manager == null || ActiveModel == null)
                return;

            frmView3D frm3D = new frmView3D(this, m_manager);
            frm3D.timeControl1_GlobalCheck(sender, e);

            frm3D.GotoTimeClicked += OnGotoTime_Click;
            frm3D.SettingTimeFrameClicked += OnSettingTimeFrame_Click;

            frm3D.StartPosition = FormStartPosition.Manual;
            LoadLayoutDialog frm = new(frm3D, ActiveModel, "3D Layout (*.3dl)|*.3dl|All Files (*.*)|*.*");
            var res = frm.ShowDialog();
            if (res == DialogResult.OK)
            {
                SetChildForm(frm3D);
                frm3D.Show();
            }
            else
            {
                // On cancel the new 3D view, which was never shown, is closed so it does not stay
                // behind unused.
                frm3D.Close();
            }
        }
        #endregion ***End of Utilities***


        #region User Functions
        /// <summary>
        /// Accepts every kind of drag with all effects. The real filtering to file drops happens in
        /// frm_Main_DragDrop.
        /// </summary>
        private void frm_Main_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        private void frm_Main_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Only the first dropped file is used. A name ending in lowercase ".eep" is read as a
        /// project settings file and added to the project layout list. Any other path, including
        /// ".EEP", since the check is case-sensitive, is handed to LoadModel.
        /// </summary>
        private void frm_Main_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files == null || files.Length == 0)
                {
                    return;
                }
                else if (files[0].EndsWith(".eep"))
                {
                    using (IniFile inifile = new IniFile(files[0]))
                    {
                        ReadIniFile(inifile);
                        EE_Settings.AddFile(LayoutType.ProjLayout, files[0]);
                    }
                }
                else
                {
                    LoadModel(files[0]);
                }
            }
        }

        /// <summary>
        /// Accepts either a model folder or a file inside one. The folder must contain efdc.inp.
        /// For example, a dropped "run\efdc.inp" fails the first test, because it looks for
        /// "run\efdc.inp\efdc.inp", and then passes with its folder "run". The method returns true
        /// only when a new model is loaded. A model the manager already has is rescanned for output
        /// instead, and false is returned, as it is when no efdc.inp is found.
        /// </summary>
        private bool LoadModel(string filePath)
        {
            bool result = false;

            var filename = filePath;

            if (!File.Exists(Path.Combine(filename, "efdc.inp")))
            {
                filename = Path.GetDirectoryName(filePath);
                if (!File.Exists(Path.Combine(filename, "efdc.inp")))
                {
                    return result;
                }
            }

            var loadedModel = m_manager.FindModel(filename);
            if (loadedModel != null)
            {
                RescanOutput(loadedModel);
                return result;
            }

            UpdateModelWorkPath(filename);
            // The new model is built from the product name plus version and the licence's release
            // date.
            Model model = new Model(Act_Program.ProdName + Act_Program.ProdVersion, m_lic.ReleaseDate);
                LoadModel(model, filename);
            result = true;

            return result;
        }

        /// <summary>
        /// Exports windows to an image file using the settings from the capture dialog. CapType 1
        /// captures each chosen control separately. Any other value captures them together, clipped
        /// to the rectangle in the image settings. Both paths use the output size from the dialog,
        /// which may be null.
        /// </summary>
        private void exportBitmapToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_manager == null || ActiveModel == null)
                return;
            CaptureWindows captureWindows = new CaptureWindows(this, ActiveModel, timeControl1, null);
            using (frmWinCapt frm = new frmWinCapt(this, ActiveModel, timeControl1.TimeArray)) {
                this.SetControlCenter(frm);
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                    Telemetry.Capture("export_run", new Dictionary<string, object> { ["format"] = "image" });
                    this.Cursor = Cursors.WaitCursor;
                    ImageSettings imgSetting = frm.Settings as ImageSettings;
                    string fileName = imgSetting.FileName;
                    List<object> forms = frm.ExportForms;
                    // Waits 250 ms after the dialog closes and before any window is captured.
                    System.Threading.Thread.Sleep(250);
                    Size? outputSize = frm.GetOutputSize();
                    if (frm.CapType == 1) {
                        captureWindows.CaptureControls(forms, outputSize, fileName);
                    }
                    else {
                        Rectangle bound = new Rectangle(imgSetting.Bound.Location, imgSetting.Bound.Size);
                        captureWindows.CaptureCombinedControls(forms, bound, outputSize, fileName);
                    }
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Exports an animation of the main window. The active model's times are reloaded through
        /// the manager first, so the export runs over its current time list.
        /// </summary>
        private void exportAVIToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_manager == null || ActiveModel == null)
                return;
            Model model = (Model)m_manager.ActiveModel;
            m_manager.GetTimes(model);

            CaptureWindows captureWindows = new CaptureWindows(this, ActiveModel, timeControl1, null);
            Telemetry.Capture("export_run", new Dictionary<string, object> { ["format"] = "animation" });
            captureWindows.ExportVideo(true, "Main_");
        }

        /// <summary>
        /// Writes each line from the process's error stream to the console. Each line is prefixed
        /// with a running counter and the time as minute, second and milliseconds.
        /// </summary>
        private static void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
          
            Console.WriteLine("Input line: {0} ({1:m:s:fff})", lineCount++, DateTime.Now);
            Console.WriteLine(e.Data);
            Console.WriteLine();
        }


        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.WriteLine("Output Data Received.");
        }

        /// <summary>
        /// Logs the end of the conversion and disposes the process object held by the form. After
        /// this that object must not be used again.
        /// </summary>
        private void process_Exited(object sender, EventArgs e)
        {
            Console.WriteLine("Converted to MP4 successfully.");
            process.Dispose();
        }

        /// <summary>
        /// Prints the report of the control form that belongs to the active model. Any error is
        /// sent to Sentry and not shown to the user.
        /// </summary>
        private void printToolStripButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.MdiChildren == null || this.MdiChildren.Length == 0)
                    return;

                // The active model's control form is printed (the first MDI child may be the Work Logs).
                // With none, First throws, and the exception is only reported to Sentry.
                frmModelControl frm = this.MdiChildren.OfType<frmModelControl>().First(f => f.Model == this.ActiveModel);
                frm.PrintReport();

            }
            catch (Exception err)
            {
                Sentry.SentrySdk.CaptureException(err);
            }
        }

        /// <summary>
        /// Finds the control form with the same lookup as printing, but opens a print preview. When
        /// no control form matches the active model, First throws, and the error only goes to
        /// Sentry.
        /// </summary>
        private void printPreviewToolStripButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.MdiChildren == null || this.MdiChildren.Length == 0)
                    return;

                frmModelControl frm = this.MdiChildren.OfType<frmModelControl>().First(f => f.Model == this.ActiveModel);
                frm.PrintReportPreview();

            }
            catch (Exception err)
            {
                Sentry.SentrySdk.CaptureException(err);
            }
        }
        #endregion

        #region Time Series

        /// <summary>
        /// Builds a time-series plot of the selected cells. The local ActiveModel hides the form's
        /// property and is taken from the manager. If the selected layer is visible, it is checked
        /// against the model's time-series layers first. The extract dialog then chooses the cells
        /// and the time range. The plot window is only shown after OK; otherwise it is closed.
        /// </summary>
        private void btnTimeSeries_Click(object sender, EventArgs e)
        {
            try
            {
                var ActiveModel = m_manager.ActiveModel as Model;
                if (ActiveModel == null)
                    return;

                EFDC_Layer validLayer;
                var selCells = GetSelectedCells(ActiveModel, out validLayer);
                if (validLayer != null && validLayer.IsVisible)
                {
                    CheckingValidLayer(ActiveModel.TSLayers, validLayer);
                }

                // Plot TS
                var frmPlot = new frmPlotTS(this, ActiveModel, m_manager);
                SetEventTS(frmPlot);
                frmPlot.TSPlotType = EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.ExtractResult;

                var chart = new EFDCChart();
                var frmExtract = new frmExtractTS(frmPlot, m_manager, ActiveModel, ActiveModel.TSLayers, chart, selCells, false);
                this.SetControlCenter(frmExtract);
                if (frmExtract.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The cells chosen in the dialog are stored on the model, so later calls to
                    // GetSelectedCells without a 2D view reuse them.
                    ActiveModel.ListSelCells = frmExtract.ListCell;
                    this.Cursor = Cursors.WaitCursor;

                    frmPlot.UpdateSeriesAxis();
                    frmPlot.TimeseriesPlot(ActiveModel.TSLayers, ActiveModel.ListSelCells, frmExtract.TimeStart, frmExtract.TimeEnd, diag);
                    ConfigureChart(frmPlot, frmExtract, ActiveModel);

                    frmPlot.EFDC_Chart.Invalidate();
                    this.Cursor = Cursors.Default;

                    this.SetControlCenter(frmPlot);
                    SetChildForm(frmPlot);
                    frmPlot.Show();
                    frmPlot.Activate();
                }
                else
                {
                    frmPlot.Close();
                    // On cancel the selected layer is removed from the model's time-series layers
                    // if it is there, so TSLayers does not keep it.
                    if (validLayer != null && ActiveModel.TSLayers.Contains(validLayer))
                        ActiveModel.TSLayers.Remove(validLayer);
                }
            }
            catch (Exception err)
            {
                // Errors are only written to the console. The finally block restores the cursor
                // even if plotting threw after it was set to wait.
                Console.WriteLine("Error in Time Series Plot: " + err);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the 2D view's selected cells and picks the layer to plot. Without an active 2D
        /// view, it returns the model's stored cell list and no layer. The selected EFDC_Layer is
        /// taken first, whether it is visible or not. The loop may then replace it with a visible
        /// selected LPT layer, when the model's oil module is active, or with a visible selected
        /// surface.
        /// </summary>
        private List<Cell> GetSelectedCells(Model model, out EFDC_Layer validLayer)
        {
            validLayer = null;
            List<Cell> cells = null;
            frmView2D frm = this.ActiveMdiChild as frmView2D;
            if (frm != null)
            {
                cells = frm.SelectedCells();
                EFDC_Layer eLayer = frm.SelectedLayer as EFDC_Layer;
                if (eLayer != null)
                {
                    validLayer = eLayer;
                }

                foreach (var plyr in frm.LayerManager)
                {
                    LPTLayer lptL = plyr as LPTLayer;
                    if (lptL != null && model.LPTModule.IsOil())
                    {
                        if (lptL.IsVisible && frm.SelectedLayer == plyr)
                        {
                            validLayer = lptL;
                            break;
                        }
                        // When the oil module is active, LPT layers are never tested as surfaces,
                        // even if they are not the selected one.
                        continue;
                    }

                    EE_Surface srfL = plyr as EE_Surface;
                    if (srfL != null && srfL.IsVisible && frm.SelectedLayer == plyr)
                    {
                        validLayer = srfL;
                        break;
                    }
                }
            }
            else
            {
                cells = model.ListSelCells;
            }
            return cells;
        }

        /// <summary>
        /// Decides whether a layer may be added to the plot list. First its parameter group sets an
        /// initial result. In the VPTS mode a few groups are then allowed and others refused. If
        /// the layer is still allowed, it is refused when a layer in the list duplicates it. It
        /// returns true only if no such duplicate exists.
        /// </summary>
        private bool isValidLayer(EFDCLayerManager Layers, EFDC_Layer lyr, bool VPTS = false)
        {
            var model = (Model)m_manager.ActiveModel;
            bool result = false;
            object group = null;
            if (lyr != null)
                group = lyr.Parameter.Group;

            switch ((Group)group)
            {
                case Group.Turbulence:
                    // Turbulence layers are accepted only for parameter ID 667.
                    result = (int)lyr.Parameter.ID == 667;
                    break;
                case Group.HydroEnergy:
                    // In time-series mode an energy layer must not be fixed in time. In VPTS mode
                    // it must have more than one vertical layer.
                    if (!VPTS)
                        result = !lyr.FixedTime && lyr.Parameter != null;
                    else
                        result = lyr.Parameter != null && lyr.Parameter.Layers > 1;
                    break;
                // These groups fall through with result false, so in time-series mode their layers
                // are refused unless the VPTS rules below allow them.
                case Group.Evapor:
                case Group.Cohesive:
                case Group.Sediment:
                case Group.ToxicEco:
                case Group.MacroAlgae:
                case Group.Oil:
                    break;
                default:
                    result = true;
                    break;
            }

            if (VPTS)
            {
                switch ((Group)group)
                {
                    case Group.Heat:
                    case Group.WaveTopography:
                    case Group.HydStruct:
                        result = true;
                        break;
                }
                // In VPTS mode, unit-conversion layers and parameter ID 1300 are always refused,
                // even if an earlier case allowed them.
                if ((Group)group == Group.UnitsConv || (int)lyr.Parameter.ID == 1300)
                    result = false;
            }

            if (result == true)
            {
                foreach (EFDC_Layer lLyr in Layers.Layers)
                {
                    // For type 2001 layers, a duplicate must also have the same Type. An existing
                    // ClassOption of -99 matches any class.
                    if ((int)lLyr.Type == 2001) //oil vpt profile
                    {
                        // Outside VPTS mode the layer option must match too. For parameter 1317
                        // the level must match as well; other IDs ignore the level.
                        if (!VPTS)
                        {
                            // For parameter 1317 the Level must also match, so the same parameter
                            // can appear once per level.
                            if (lLyr.Type == lyr.Type && lLyr.Parameter.ID == lyr.Parameter.ID
                                && (int)lLyr.Parameter.ID == 1317 && lLyr.LayerOption == lyr.LayerOption
                                && lLyr.Level == lyr.Level && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;
                            if (lLyr.Type == lyr.Type && lLyr.Parameter.ID == lyr.Parameter.ID && (int)lLyr.Parameter.ID != 1317 && lLyr.LayerOption == lyr.LayerOption
                                && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;

                        }
                        else
                        {
                            // In VPTS mode only type, parameter ID and class are compared, so the
                            // same parameter cannot appear twice at different levels or with
                            // different options.
                            if (lLyr.Type == lyr.Type && lLyr.Parameter.ID == lyr.Parameter.ID
                                && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;
                        }

                        continue;
                    }
                    else
                    {
                        if (!VPTS)
                        {
                            // Layers of any other type are compared without checking Type. For
                            // parameter 1317 the ice setting must also match for a layer to count
                            // as a duplicate.
                            if (lLyr.Parameter.ID == lyr.Parameter.ID
                                && (int)lLyr.Parameter.ID == 1317 && lLyr.LayerOption == lyr.LayerOption
                                && lLyr.Level == lyr.Level && lLyr.UseIce == lyr.UseIce
                                && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;
                            if (lLyr.Parameter.ID == lyr.Parameter.ID && (int)lLyr.Parameter.ID != 1317 && lLyr.LayerOption == lyr.LayerOption
                                && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;

                        }
                        else
                        {
                            // In VPTS mode any layer with the same parameter ID and a matching
                            // class, or an existing class of -99, counts as a duplicate.
                            if (lLyr.Parameter.ID == lyr.Parameter.ID
                                && (lLyr.ClassOption == lyr.ClassOption || lLyr.ClassOption == -99))
                                return false;
                        }
                    }
                }
                return true;
            }
            return result;
        }
        /// <summary>
        /// Returns, in their original order, only the profiles whose view layer belongs to the
        /// given model. The input list is not changed.
        /// </summary>
        public List<ChartProfile> GetProfiles(Model model, List<ChartProfile> InProfiles, bool VPSlice = false)
        {
            List<ChartProfile> Profiles = new List<ChartProfile>();
            foreach (var item in InProfiles)
            {
                if (model.Equals(((EFDC_Layer)item.ViewLayer).Model))
                {
                    Profiles.Add(item);
                }
            }
            return Profiles;
        }

        #endregion
    }
}
