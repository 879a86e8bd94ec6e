/*
 * Sets up the main window's icons and demo-license limits, opens report, plot and conversion
 * windows for the active model, and watches launched EFDC+ runs until they finish. Models come
 * from m_manager, and most windows are hosted through SetChildForm. WatchRun starts timerAutoGen.
 * Each tick checks a flag file in every launched model's RunFolder and treats a flag that has
 * appeared and then disappeared as a finished run. OnModelRunFinished then sends the model to one
 * of three paths: a run outside the work path, an Auto-Gen rerun, or a prompt to load results.
 */
#pragma warning disable format
#pragma warning disable RedundantUsing

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Web;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        [SupportedOSPlatform("windows")]
        void btnReport_Click(object sender, EventArgs e)
        {
            // A null ActiveModel casts to null and is caught by the next check, but an active
            // model of another type would make this direct cast throw.
            var model = (Model)m_manager.ActiveModel;
            if (model != null)
            {
                // The whole report body comes from EFDC.Report.ModelReport, and the RunID is
                // passed to the report window as both its first and third argument.
                string report = EFDC.Report.ModelReport(model);
                var form = new frmReport(model.RunID, report, model.RunID);
                // Making the report an MDI child before SetChildForm and Show keeps it inside the
                // main window instead of opening as a separate top-level form.
                form.MdiParent = this;
                SetChildForm(form);
                form.Show();
            }
        }



        /// <summary>
        /// Lets other windows drive the shared timeControl1 without reaching into it directly.
        /// </summary>
        public void TimeControlPlayOrStop(bool play)
        {
            timeControl1.PlayOrStop(play);
        }

        [SupportedOSPlatform("windows")]
        private void BindIcons()
        {
            #region Icons
            // Hide some menu items

            printToolStripButton.Visible = false;
            // Hidden items still get icons in the Bind calls below, so making them visible again
            // needs no icon change.
            printPreviewToolStripButton.Visible = false;

            newWindowToolStripMenuItem.Visible = false;
            closeAllToolStripMenuItem.Visible = false;
            Icons.Bind(this,
                (mnu2DHNewView,             "view-2dh"),
                (mnu2DVNewView,             "view-2dv"),
                (mnuTSNewTimeSeriesPlot,    "chart-line"),
                (mnuToolTimeStep,           "chart-line"),
                (openToolStripButton,       "project-open"),
                (saveToolStripButton,       "save"),
                (printToolStripButton,      "print"),
                (printPreviewToolStripButton,"print-preview"),
                (btnRefresh,                "refresh"),
                (btn2DHNewView,             "view-2dh"),
                (btnLProfiles,              "longitudinal-profile"),
                (btn2DVNewView,             "view-2dv"),
                (btnFlux,                   "flux-extraction"),
                (btnSetting,                "tools"),
                (btnCellMap,                "cell-map"),
                (mnu2DHLoadSettings,        "folder-open"),
                (mnuModelOpen,              "project-open"),
                (mnuModelSave,              "save"),
                (mnuModelSaveAs,            "save-as"),
                (mnuLoadProject,            "folder-open"),
                (mnuSaveProject,            "save"),
                (mnuProjectSettings,        "tools"),
                (mnuRecentModels,           "recent-models"),
                (mnuModelReScanOutput,      "refresh"),
                (mnuModelCellMap,           "cell-map"),
                (mnuModelGenerateReport,    "report"),
                (mnuModelShowActive,        "show-active-cells"),
                (exportBitmapToolStripMenuItem, "export-image"),
                (exportAVIToolStripMenuItem, "play"),
                (editInputFilesToolStripMenuItem, "edit-input-file"),
                (conversionToolStripMenuItem,   "calculator"),
                (mnuCoordinateConversion,       "globe"),
                (mnuUnitConversion,             "unit-conversion"),
                (mnuDownloadData,               "globe-download"),
                (mnuImageGeoreference,          "image-georeference"),
                (mnuColorRampEditor,            "color-ramp-editor"),
                (dataExtractionToolStripMenuItem, "data-extraction"),
                (optionsToolStripMenuItem,      "tools"),
                (toolBarsToolStripMenuItem,     "toolbars"),
                (mnuModelTidalLevel,            "tidal-level"),
                (mnuStationTides,               "tide"),
                (mnuTimeStepStatistics,         "statistics"),
                (editEFDCINPToolStripMenuItem,  "efdc-logo"),
                (editDXDYINPToolStripMenuItem,  "dxdy-file"),
                (editLXLYINPToolStripMenuItem,  "lxly-file"),
                (editCELLINPToolStripMenuItem,  "cell-file"),
                (editWQ3DWCINPToolStripMenuItem,"chemistry"),
                (editASERINPToolStripMenuItem,  "aser-file"),
                (editWQ3DSDINPToolStripMenuItem,"sediment-diagenesis"),
                (editOtherINPToolStripMenuItem, "edit-input-file"),
                (settingShowINPEditorToolStripMenuItem, "edit-input-file"),
                (fluxExtractionToolStripMenuItem, "flux-extraction"),
                (mnuModelNesting,               "model-nesting"),
                (mnuModelCreateWarmStart,       "warm-start"),
                (mnuModelMassBalance,           "mass-balance"),
                (mnuModelStatistics,            "model-statistics"),
                (mnuWaterBalance,               "water-balance"),
                (mnuMassLoading,                "mass-loading"),
                (taylorDiagramToolStripMenuItem,"taylor-diagram"),
                (mnuConvertTVF,                 "fast-forward"),
                (mnuExportNetCDF,               "netcdf-export"),
                (mnuTecplot,                    "tecplot-export"),
                (mnuCVLGrid,                    "modify-cells"),
                (newWindowToolStripMenuItem,    "window-new"),
                (cascadeToolStripMenuItem,      "window-cascade"),
                (tileVerticalToolStripMenuItem, "tile-vertical"),
                (tileHorizontalToolStripMenuItem,"tile-horizontal"),
                (arrangeIconsToolStripMenuItem, "window-arrange-icons"),
                (mnuArrangeWindows,             "window-arrange"),
                (mnuSaveWindow,                 "window-save"),
                (mnuRestoreWindow,              "window-restore"),
                (indexToolStripMenuItem,        "help-book"),
                (searchToolStripMenuItem,       "search"),
                (aboutToolStripMenuItem,        "about"),
                (licenseManagerToolStripMenuItem,"license-key"),
                (mnuEFDCTheory,                 "document-pdf"),
                (mnuEULA,                       "document-pdf"),
                (btn2DHExtractTS,               "chart-line"),
                (btn2DHExtractVP,               "vertical-profile"),
                (mnu2DVLoadLayout,              "folder-open"),
                (mnuLPNew,                      "longitudinal-profile"),
                (mnuLPLoadLayout,               "folder-open"),
                (mnuVP_New,                     "vertical-profile"),
                (mnuVP_LoadLayout,              "folder-open"),
                (mnuTSLoadSettings,             "folder-open"),
                (mnu3DNewView,                  "view-3d"),
                (mnuLoadLayout3D,               "folder-open"),
                (mnuCoordFileConvert,           "globe"),
                (mnuConversionUtility,          "timing-frames"),
                (btn3DNewView,                  "view-3d"),
                (contentsToolStripMenuItem,    "help-contents"),
                (mnuErrorLog,                  "warning"));

            // The third tuple element colours the icon, Positive for items that create or run
            // something and Destructive for items that close or exit.
            Icons.Bind(this,
                // Green
                (btnEFDCRun,        "play",                 IconPalette.Positive),
                (mnuModelClose,     "model-close",          IconPalette.Destructive),
                (mnuCloseAllModels, "model-close-all",      IconPalette.Destructive),
                (closeAllToolStripMenuItem, "window-close-all", IconPalette.Destructive),
                (btnCloseActiveModel, "model-close",        IconPalette.Destructive),
                (newToolStripButton, "document-new",        IconPalette.Positive),
                (mnuModelNew,       "document-new",         IconPalette.Positive),
                (mnuToolNewBlankPlot, "document-new",       IconPalette.Positive),
                (mnuTSNewBlankPlot, "document-new",         IconPalette.Positive),
                (mnuExit,           "exit",                 IconPalette.Destructive));
            #endregion
        }

        #region HELP //=================================================================================
        #endregion //=================================================================================


        void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Looks up the help topic key "ee.contents" with a null second argument and opens the
            // URL it resolves to.
            EVRALIX.Common.SystemHelpers.NetHelpers.Open(EVRALIX.Common.OnlineHelp.HelpService.Resolve("ee.contents", null).Url);
        }

        /// <summary>
        /// With a full license every listed control stays enabled and DemoLevel is set to -1; with
        /// a demo license only DemoLevel 1 or 2 keeps them, so for example DemoLevel 0 disables
        /// save, run, warm start and NetCDF or Tecplot export.
        /// </summary>
        void SetControls4DemoLicense()
        {
            bool ExportFeatures = true;
            if (PelriRio.LicInfo.IsDemo)
            {
                ExportFeatures = (Act_Program.DemoLevel == 1 || Act_Program.DemoLevel == 2);
            }
            else
            {
                Act_Program.DemoLevel = -1;
            }
            // CommonLib.ExtractData carries the same decision to code outside this form, not only
            // to the menu items below.
            CommonLib.ExtractData = ExportFeatures;

            mnuExportNetCDF.Enabled = ExportFeatures;
            mnuTecplot.Enabled = ExportFeatures;
            saveToolStripButton.Enabled = ExportFeatures;
            printToolStripButton.Enabled = ExportFeatures;
            printPreviewToolStripButton.Enabled = ExportFeatures;
            btnEFDCRun.Enabled = ExportFeatures;
            mnuModelSave.Enabled = ExportFeatures;
            mnuModelSaveAs.Enabled = ExportFeatures;
            mnuModelCreateWarmStart.Enabled = ExportFeatures;
        }


        void mnuToolNewBlankPlot_Click(object sender, EventArgs e)
        {
            var plot = new frmPlotEEChart(this, ActiveModel, false);
            // LayoutSettings.ActiveModel is set to the same model as the new plot before its
            // events are wired and it is shown.
            LayoutSettings.ActiveModel = ActiveModel;
            SetEventPlotEEChart(plot);
            plot.Manager = m_manager;
            SetChildForm(plot);
            plot.Show();
        }

        public void OnToggleJulianDates(object? sender, EventArgs e)
        {
            // Passes the time control's current Julian setting on, so date display follows
            // whatever the time array now uses.
            ToggleJulianDates(timeControl1.TimeArray.IsJulian);

        }

        /// <summary>
        /// Opens a time-series plot of the active model's time-step parameter over the run's
        /// configured start and end times.
        /// </summary>
        void mnuToolTimeStep_Click(object sender, EventArgs e)
        {
            if (m_manager != null && ActiveModel != null)
            {
                var model = (Model)m_manager.ActiveModel;

                var form = new frmPlotTS(this, model, m_manager);
                form.TSPlotType = EFDC.BoundaryConditions.TimeSeriesPlotType.ExtractResult;
                SetEventPlotEEChart(form);
                double timeStart = model.JsonInputData.RunControl.Timing.StartTime;
                double timeEnd = model.JsonInputData.RunControl.Timing.EndTime;
                Cursor = Cursors.WaitCursor;

                var binding = new ChartFieldBinding()
                {
                    Model = model,
                    Request = new FieldRequest(){ParameterId = Parameters.TimeStep},
                    Name = "EFDC+ Time Step"
                };
                // A null Parameter means the binding found nothing for the TimeStep request, so
                // only a message is shown and the empty plot form is not displayed.
                if (binding.Parameter == null)
                {
                    DialogService.Show("There is no data to plot!");
                }
                else
                {
                    // The plot window takes its series as an EFDCLayerManager of the parameter's layer.
                    var layers = new EFDCLayerManager(null);
                    layers.AddLayer(new EFDC_Layer(1, model, binding.Parameter, binding.Name));
                    // The plot covers the model's currently selected cells and uses the run's
                    // start and end times as its window.
                    form.TimeseriesPlot(layers, model.ListSelCells, timeStart, timeEnd, diag, true);
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds an HTML summary of which cells limited the dynamic time step, with each cell's
        /// count and its average step over all output times.
        /// </summary>
        [SupportedOSPlatform("windows")]
        void mnuTimeStepStatistics_Click(object sender, EventArgs e)
        {
            if (m_manager != null && ActiveModel != null)
            {
                var model = (Model)m_manager.ActiveModel;
                if (model is null)
                    return;

                double timeStart = model.JsonInputData.RunControl.Timing.StartTime;
                double timeEnd = model.JsonInputData.RunControl.Timing.EndTime;
                Cursor = Cursors.WaitCursor;

                var tsLayer = new EFDC_Layer(0);
                List<EFDC_Layer> laySel = new();

                tsLayer.Name = "EFDC+ Time Step";
                laySel.Add(tsLayer);

                tsLayer.Parameter = model.GetParameter(Parameters.TimeStep);


                // Without output times there is nothing to scan, so the cursor is restored and no
                // report is produced.
                if (model.Results.Times is null)
                {
                    Cursor = Cursors.Default;
                    return;
                }
                // lastts and tindex have one entry per output time; nsum and tnsum have one slot
                // per cell, with LC slots in all.
                float[] lastts = new float[model.Results.Times.Length];
                int[] tindex = new int[model.Results.Times.Length];
                int cl    = model.Grid.LC;
                int[] nsum  = new int[cl];
                float[] tnsum = new float[cl];

                // The output is opened only if it was closed, and closed again only in that case,
                // so the caller's open state is left as found.
                bool isOpen = model.Results.OutputWS.IsOpened;
                if (!isOpen) model.Results.OutputWS.Open(false);
                for (int t = 0;t < model.Results.Times.Length;t++)
                {
                    // Scan Timesteps
                    if (model.IsDynamicTimeStep)
                        lastts[t] = model.Results.OutputWS.GetTimeStep(t);
                    else
                        lastts[t] = (float)model.HydroModule.ControlData.SolutionMethod.TimeStep;
                    // GetLMin gives the L index of the limiting cell, and valid L values from 2 to
                    // LC+1 map to slots 0 to LC-1, so L=2 goes to slot 0; values of 1 or less, or
                    // above LC+1, are not counted.
                    tindex[t] = model.Results.OutputWS.GetLMin(t);
                    if (tindex[t] > 1 && tindex[t] <= cl + 1)
                    {
                        nsum[tindex[t] - 2]++;
                        tnsum[tindex[t] - 2] += lastts[t];
                    }
                }
                if (!isOpen) model.Results.OutputWS.Close();


                // Compacts the cells that limited the step at least once; for example
                // nsum=[0,3,0,1] gives ids=[1,3], n=[3,1] and counti=1.
                int[] ids = new int[cl];
                int[] n = new int[cl];
                int counti = -1;
                for (int i = 0;i < cl;i++)
                {
                    if (nsum[i] > 0)
                    {
                        counti++;
                        ids[counti] = i;
                        n[counti] = nsum[i];
                    }
                }

                // ids and tnsum keep their full length and tnsum is still indexed by the original
                // slot; when no cell qualified, counti is -1 and the sizes become 0.
                ArrayResize.Resize1D(ref nsum, counti + 1);
                ArrayResize.Resize1D(ref n, counti + 1);

                var sw = new StringWriter();
                Report.WriteReportHeader(sw, "Dynamic Time Stepping Summary<br>", false);
                sw.WriteLine(model.ProjectTitle);
                sw.WriteLine("<ul>");
                sw.WriteLine("<li>Time block from {0,12:F3} to {1,12:F3}</li>",
                    timeStart, timeEnd);
                sw.WriteLine("<li>Number of cells that limited the time step: {0}</li>", counti + 1);
                sw.WriteLine("</ul>");
                sw.WriteLine("<table>");
                sw.WriteLine("<tr><th>Cell Index<br>(L)</th><th>Count<br>&nbsp;</th><th>Avg. Δt<br>(s)</th><tr>");
                for (int i = 0;i <= counti;i++)
                {
                    // ids[i]+2 turns the slot back into the L index, and the average is the summed
                    // step over the count, so 3 hits totalling 4.5 s show as 1.500.
                    sw.WriteLine(@"<tr><td class=""val"">{0,10:D}</td><td class=""val"">{1,10:D}</td><td class=""val"">{2,14:F3}</td><tr>",
                        ids[i] + 2, n[i], tnsum[ids[i]] / n[i]);
                }

                sw.WriteLine("</table>");
                Report.WriteReportFooter(sw);

                // The report is titled "Dynamic Time Stepping Summary" and shown modally, centred
                // on the main window, after the cursor is reset.
                var form = new frmReport("Dynamic Time Stepping Summary", sw.ToString(), "");

                Cursor = Cursors.Default;
                SetChildForm(form);
                EVRALIX.Common.Utilities.SetControlCenter(this, form);
                form.ShowDialog();
            }
        }


        [SupportedOSPlatform("windows")]
        void mnuConvertTVF_Click(object sender, EventArgs e)
        {
            // Without an active model the work path passed is empty, while the model argument
            // still comes from m_manager.ActiveModel.
            string path = ActiveModel is not null ? ActiveModel.WorkPath : "";
            var form = new frmConvertField((EFDC.Model)m_manager.ActiveModel, path);
            EVRALIX.Common.Utilities.SetControlCenter(this, form);
            form.ShowDialog();
        }

        private void timerAutoGen_Tick(object sender, EventArgs e)
        {
            // Skips a tick that arrives while an earlier one is still being handled, for example
            // while the finish path has a window up and messages keep pumping.
            if (m_inRunWatchTick) return;
            m_inRunWatchTick = true;
            try
            {
                bool anyWatching = false;
                // ToList takes a snapshot, so finish handlers can change m_manager.Models without
                // breaking this loop.
                foreach (var model in m_manager.Models.Cast<EVRALIX.EFDC.Model>().ToList())
                {
                    // Only models with a launched run and a non-empty RunFolder are watched, since
                    // OnModelRunFinished clears RunFolder.
                    if (!model.isRunLaunched || String.IsNullOrEmpty(model.RunFolder)) continue;

                    bool flagPresent = File.Exists(Path.Combine(model.RunFolder, RunFlagFile));

                    if (!model.isRunFlagSeen)
                    {
                        // Haven't seen the flag yet — it may not have been written.
                        if (flagPresent) model.isRunFlagSeen = true;
                        // Until the flag has been seen the model stays watched, whether or not it
                        // has appeared yet; a flag that never appears keeps the timer running.
                        anyWatching = true;
                    }
                    else if (flagPresent)
                    {
                        // Saw it before and it's still there — keep waiting.
                        anyWatching = true;
                    }
                    else
                    {
                        // Flag was seen earlier, now it's gone — run finished.
                        model.isRunLaunched = false;
                        // Both flags are cleared before the callback so later ticks do not report
                        // the same run again.
                        model.isRunFlagSeen = false;
                        OnModelRunFinished(model);
                    }
                }

                // Once no model is still being watched the timer stops; WatchRun starts it again
                // for the next launch.
                if (!anyWatching) timerAutoGen.Stop();
            }
            finally
            {
                // Releasing the guard in finally means an exception from a finish handler does not
                // block every later tick.
                m_inRunWatchTick = false;
            }
        }

        /// <summary>
        /// Starts the run watcher for a run just launched from the Run window.
        /// </summary>
        internal void WatchRun() => timerAutoGen.Start();

        /// <summary>
        /// Saves RunFolder and isAutoGen to locals and then clears the fields, so the model no
        /// longer looks like a running job before it is sent to a finish path.
        /// </summary>
        private void OnModelRunFinished(EFDC.Model model)
        {
            string runFolder = model.RunFolder;
            model.RunFolder = "";
            bool isAuto = model.isAutoGen;
            model.isAutoGen = false;

            // Runs executed outside the model's work path are handed off separately.
            if (!string.Equals(runFolder, model.WorkPath, StringComparison.OrdinalIgnoreCase))
            {
                // The folder match ignores case, so "C:\Run" and "c:\run" count as the work path
                // and do not come here.
                OnMovedModelRunFinished(model, runFolder, isAuto);
                return;
            }

            // Auto-Gen finish path
            if (isAuto)
            {
                // Uses the saved isAuto, because the field was already cleared above, and lets the
                // Auto-Gen handler take over this model.
                btnAutoGen_Click(model);
                return;
            }

            // Normal run finish path
            var checkLoad = "EFDC+ simulation for \"" + runFolder + "\"\nhas completed. Do you want to load the model results?";
            // Only an explicit Yes rescans the output; any other result, including the dialog
            // closing on its own, leaves the results unloaded.
            var result = frmAutoCloseDialog.Show(this, checkLoad, "Load model result", 20);
            if (result == DialogResult.Yes)
                RescanOutput(model);
        }

    }
}
