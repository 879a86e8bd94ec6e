using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Export;
using GridPlus;
using MongoDB.Bson;
using MongoDB.Driver;
using Newtonsoft.Json;
using OpenTK.WinForms;
using PostHog;
using Sentry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

/*
  This is the main Application Process.  Contains the calls to main menu tools and the child frames.
*/

namespace EVRALIX.EE
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        //--Plot Frames---
        public void PlotGridElevationVolume_Click(object sender, VolumeElevationEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            EVRALIX.EFDC.Model model = e.Model;

            // Volume and area are scaled by 1e-6 to match the axis units, million cubic meters and
            // square kilometers. For example, a volume of 2,500,000 m³ is plotted as 2.5.
            double fact = 1e-6;
            float[] Levels = e.Level;
            double[] Area = e.Area;
            double[] Volume = e.Volume;

            // Levels, Area and Volume are read by the same index, so Area and Volume must hold at
            // least as many entries as Levels or the loop throws.
            int count = Levels.Length;
            var frm = new EVRALIX.frmPlotTS(this, model);
            SetEventPlotEEChart(frm);
            var chart = frm.EFDC_Chart;
            chart.BottomAxis = new ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Volume", new Units[] { new UnitVolumeMillionCubicMeter(), new UnitVolumeMillionCubicMeter() }); ;
            chart.LeftAxis = new ChartAxis(chart, System.Windows.Forms.DockStyle.Left, true, "Elevation", new Units[] { new UnitLengthMeter(), new UnitLengthMeter() });
            chart.TopAxis = new ChartAxis(chart, System.Windows.Forms.DockStyle.Top, true, "Area", new Units[] { new UnitAreaSqKilometer(), new UnitAreaSqKilometer() });
            EFDCSeries s1 = new EFDCSeries();
            EFDCSeries s2 = new EFDCSeries();
            s1.Title = "Elevation - Volume";
            s2.Title = "Elevation - Area";
            s1.YAxis = chart.LeftAxis; s1.XAxis = chart.BottomAxis;
            // Both curves share the elevation axis. Area uses the top axis, so the two curves can
            // be read against their own horizontal scales.
            s2.YAxis = chart.LeftAxis; s2.XAxis = chart.TopAxis;
            s2.XDockType = DockStyle.Top;
            for (int ii = 0; ii < count; ii++)
            {
                s1.Add(fact * Volume[ii], Levels[ii]);
                s2.Add(fact * Area[ii], Levels[ii]);
            }
            chart.Add(s1);
            chart.Add(s2);
            frm.MdiParent = this;
            frm.EFDC_Chart.MainTitle.Text = model.Title;
            frm.EFDC_Chart.SubTitle.Visible = false;
            chart.TopAxis.Visible = true;

            Utilities.SetControlCenter(this, frm);

            SetChildForm(frm);
            frm.Show();

            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void mnuConvertTVF_Click(object sender, System.EventArgs e)
        {
            string model_folder = ActiveModel != null ? ActiveModel.WorkPath : "";
            frmConvertField frm = new frmConvertField(m_manager.ActiveModel, model_folder);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }

        public void SetLogConsole()
        {
            this.frmLogs.SetLogConsole();
        }

        #region ----- Window Form Methods ------

        private void timerAutoGen_Tick(object sender, System.EventArgs e)
        {
            foreach (EVRALIX.EFDC.Model model in m_manager.Models)
            {
                if (!model.isAutoGen) continue;
                // Only models flagged for auto-generation are checked; a model whose work folder
                // no longer holds the "0run" file gets the flag cleared before generation, so the
                // next tick does not start it a second time.
                string fn = Path.Combine(new string[] { model.WorkPath + @"\0run" });
                if (!System.IO.File.Exists(fn))
                {
                    model.isAutoGen = false;
                    btnAutoGen_Click(model);
                }
            }
        }

        private void btnAutoGen_Click(EVRALIX.EFDC.Model m_model)
        {
            try
            {
                string[] paths = new string[4];
                paths[0] = EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, @"#calib_plots\", true);
                paths[1] = EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, @"#calib_export\", true);
                paths[2] = EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, @"#calib_stats\", true);
                // Slots 1 and 3 both point at #calib_export; the generators take the array by
                // position, so its length and order must match what they read.
                paths[3] = EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, @"#calib_export\", true);

                // Twenty-eight display switches, all on, so every plot kind the generators know
                // about is drawn.
                bool[] show = new bool[28];
                show = Enumerable.Repeat<bool>(true, 28).ToArray();

                bool timerFrame = true;
                bool style = true;

                // Six export switches, all on except index 2. The summary message below reads only
                // indexes 0, 1 and 3.
                bool[] isFiles = new bool[6];
                isFiles = Enumerable.Repeat(true, 6).ToArray();
                isFiles[2] = false;

                int format = 1;

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The model's own calibration folders are saved here and put back once the plots
                // are made, so the auto run writes into the #calib_ folders without changing the
                // user's settings. If any step below throws, the catch does not put them back.
                string[] tmp_paths = (string[])m_model.Calibration.Calib_Paths.Clone();
                m_model.Calibration.Calib_Paths = (string[])paths.Clone();

                m_model.CheckOutput(diag);

                m_model.ActivateQuantities();
                m_model.Results.ReadTimes(false, diag);
                // With no result times there is nothing to plot, so the method leaves before any
                // generator runs. On this path the calibration folders are not put back and the
                // cursor stays on wait, while isAutoCalib is still cleared below.
                if (m_model.Results.Times == null || m_model.Results.Times.Length < 1) return;

                EE_Calibration.GenAutoPlot_TS(this, m_model, isFiles, paths, show, timerFrame, format, diag, style);
                // The CP and CRProfile plots are passed false in place of timerFrame; every other
                // plot uses the timer frame.
                EE_Calibration.GenAutoPlot_CP(this, m_model, isFiles, paths, show, false, format, diag, style);
                EE_Calibration.GenAutoPlot_HF(this, m_model, isFiles, paths, show, timerFrame, format, diag, style);
                EE_Calibration.GenAutoPlot_FX(this, m_model, isFiles, paths, show, timerFrame, format, diag, style);
                EE_Calibration.GenAutoPlot_CR(this, m_model, isFiles, paths, show, timerFrame, format, diag, style);
                EE_Calibration.GenAutoPlot_CRProfile(this, m_model, isFiles, paths, show, false, format, diag, style);
                EE_Calibration.GenAutoPlot_VP(this, m_model, isFiles, paths, show, timerFrame, format, diag, style);

                EE_Calibration.GenAutoSP_2DH(this, m_model, paths, show, timerFrame, format, diag);
                EE_Calibration.GenAutoSP_3D(this, m_model, paths, show, timerFrame, format, diag);
                EE_Calibration.GenAutoSP_2DV(this, m_model, paths, show, timerFrame, format, diag);
                EE_Calibration.GenAutoSP_LP(this, m_model, paths, show, timerFrame, format, diag);
                m_model.Calibration.Calib_Paths = (string[])tmp_paths.Clone();
                this.Cursor = System.Windows.Forms.Cursors.Default;

                string msg = "Generated calibration plots and statistics for Model Run: " + m_model.RunID;
                if (isFiles[0]) msg += string.Format("Exported Plots to: '{0}'\n", paths[0]);
                if (isFiles[1]) msg += string.Format("Exported Data to: '{0}'\n", paths[1]);
                // The reports line is switched by isFiles[3] but prints paths[2], the stats
                // folder.
                if (isFiles[3]) msg += string.Format("Exported Reports to: '{0}'", paths[2]);
                Console.WriteLine(msg);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: {0}", ex.Message);
            }
            // This runs after both success and failure, so the flag is cleared whichever way
            // generation ends.
            isAutoCalib = false;
        }
        #endregion

        #region ---- Main MenuItems ----
        private void mnuExportNetCDF_Click(object sender, System.EventArgs e)
        {
            if (ActiveModel == null) return;
            Telemetry.Capture("export_run", new Dictionary<string, object> { ["format"] = "netcdf" });
            EVRALIX.EFDC.frmExportNetCDF frm = new EVRALIX.EFDC.frmExportNetCDF(ActiveModel);
            frm.ShowDialog();
        }

        private void mnuGenDEM_Click(object sender, System.EventArgs e)
        {
            EVRALIX.frmGenerateDEM frm = new frmGenerateDEM(this.ActiveModel);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }

        private void txtCurInterval_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tspTSeries_Click(txtCurInterval, e);
            }
        }

        private void txtTSCurStation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tspTSeries_Click(txtTSCurStation, e);
            }
        }

        private void mnuCloseAllModels_Click(object sender, System.EventArgs e)
        {
            DialogResult r = DialogService.Show("Are you sure you want to close all models?", "Close all models", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (r == DialogResult.Yes) CloseExistingModels();
        }

        public void CloseExistingModels()
        {
            // Each model's child forms are closed before the model is disposed. The list is
            // cleared only after the loop, so the indexes stay valid while it runs.
            for (int ii = 0; ii < this.m_manager.Models.Count; ii++)
            {
                Model model = (Model)this.m_manager.Models[ii];
                Console.WriteLine("Closing the EFDC+ model: " + model.WorkPath);
                CloseForms(model, false);
                model?.Dispose();
            }
            m_manager.Models.Clear();

            //Clear TimeControl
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

            // A full collection plus waiting for finalizers frees the memory of the closed models
            // at once, rather than at some later collection.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public void CloseExistingWindows()
        {
            foreach (Form child in this.MdiChildren)
            {
                child.Close();
            }
        }

        private void mnuCVLGrid_Click(object sender, System.EventArgs e)
        {
            //Set Curvilinear Grid
            EVRALIX.EFDC.Model m_model = ActiveModel;
            if (m_model != null)
            {
                // A WGS84 grid with UTM zone 0 means the coordinates are longitude/latitude. The
                // editor opens only when the user answers Yes; No and Cancel both stop here.
                if ((m_model.Grid.ISWGS84 == 1) && (m_model.UTMZ == 0))
                {
                    if (DialogService.Show("The model UTM Zone is Zero indicating the grid coordinates are Longitude/Latitude.\nDo you want to confirm this and continue?", "Edit Grid", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }
                var frm = new GridPlus.frmMain(m_model);
                EVRALIX.Common.Utilities.SetControlCenter(this, frm);
                frm.ShowDialog();
            }
        }

        private void mnuDateConversion_Click(object sender, System.EventArgs e)
        {
            // With no active model, the conversion base defaults to 1 January of the current year.
            DateTime JulianDataBase = new System.DateTime(System.DateTime.Now.Year, 1, 1);
            if (ActiveModel != null)
            {
                JulianDataBase = ActiveModel.Timing.DateBase;
            }

            EVRALIX.Common.UnitConversion.frmDateConversion frm = new EVRALIX.Common.UnitConversion.frmDateConversion(JulianDataBase);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        private void taylorDiagramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frm = new EVRALIX.frmTaylorDiagram();
            // Series are sent to the Taylor diagram only when a calibration time-series window is
            // active and its stats dialog returns OK. Otherwise the diagram opens empty.
            if (this.ActiveMdiChild is EVRALIX.frmPlotCalibTS)     //user needs to select a child window before adding measured time series to Taylor diagram
            {
                var frmTS = (EVRALIX.frmPlotCalibTS)this.ActiveMdiChild;
                List<EVRALIX.Controls.ChartSeries> SelectedSeries = new List<EVRALIX.Controls.ChartSeries>();
                foreach (EFDCSeries ser in frmTS.EFDC_Chart.Series)
                {
                    SelectedSeries.Add(ser);
                }
                TaylorStats Stats = new TaylorStats();
                frmTaylorStats dlgTaylor = new frmTaylorStats(Stats, SelectedSeries, 0);
                if (dlgTaylor.ShowDialog() == DialogResult.OK)
                {
                    frm.Series = SelectedSeries;
                    frm.Index = dlgTaylor.Index;
                    frm.Stats = Stats;
                }
            }
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }

        #endregion

        #region --- AppSettings ---

        private BackgroundWorker CreateBackgroundWorker()
        {
            return new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
        }


        /// <summary>
        /// Because this is async void, the caller cannot await it. Any failure is reported to
        /// Sentry and the console in the catch, and the recent-models list is refreshed only after
        /// a successful read.
        /// </summary>
        private async void ReadEESettings()
        {
            try
            {
                await eeSettings.ReadFromFile();
                UpdateRecentModels();
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                Console.Write(ex.ToString());
            }
        }
        private void SaveEESettings()
        {
            var backgroundWorker = CreateBackgroundWorker();
            // Define the work to be done in the background
            backgroundWorker.DoWork += (s, e) =>
            {
                eeSettings.WriteToFile();
            };
            // A new worker is created on every call, so IsBusy is always false here and the write
            // always starts.
            if (!backgroundWorker.IsBusy)
            {
                backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion
        //------ Options & Others ------

        #region --- TimeSeries ---

        private void mnuTSLoadSettings_Click(object sender, EventArgs e)
        {
            // A TS chart or a user chart loads its layout directly. Otherwise the layout dialog
            // opens only when the call came from the menu item itself.
            if (this.ActiveMdiChild is EVRALIX.frmPlotTS && ((this.ActiveMdiChild as EVRALIX.frmPlotTS).Type == ChartType.TS) && sender == mnuTSLoadSettings)
            {
                var frm = (EVRALIX.frmPlotTS)this.ActiveMdiChild;
                frm.GotoTimeClicked += OnGotoTime_Click;
                LoadIconSingleChart(frm, sender, e);
            }
            else if (this.ActiveMdiChild is EVRALIX.frmPlotEEChart && (this.ActiveMdiChild as EVRALIX.frmPlotEEChart).Type == ChartType.USER)
            {
                var frm = (EVRALIX.frmPlotEEChart)this.ActiveMdiChild;
                LoadIconSingleChart(frm, sender, e);
            }
            else if (sender is ToolStripMenuItem && sender == mnuTSLoadSettings)
            {
                LoadLayoutTS(sender, e);
            }
        }

        private void mnuVP_LoadLayout_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild is EVRALIX.frmPlotVP)
            {
                var frm = (EVRALIX.frmPlotVP)this.ActiveMdiChild;
                frm.GotoTimeClicked += OnGotoTime_Click;
                LoadIconSingleChart(frm, sender, e);
            }
            else if (sender is ToolStripMenuItem && sender == mnuVP_LoadLayout)
            {
                LoadLayoutVP(sender, e);
            }
        }

        private void mnuLPLoadLayout_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild is EVRALIX.frmPlotLP)
            {
                var frm = (EVRALIX.frmPlotLP)this.ActiveMdiChild;
                frm.GotoTimeClicked += OnGotoTime_Click;
                LoadIconSingleChart(frm, sender, e);
            }
            else if (sender is ToolStripMenuItem && sender == mnuLPLoadLayout)
            {
                LoadLayoutLP(sender, e);
            }
        }

        private void SetEventVP(EVRALIX.frmPlotVP frm, object sender, EventArgs e)
        {
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }

        private void SetEventTimming(EVRALIX.frmPlot2DVView frm, object sender, EventArgs e)
        {
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }
        private void SetEvent2DV(EVRALIX.frmPlot2DVView frm, object sender, EventArgs e)
        {
            frm.OnPropeties += ShowPropeties;
            frm.OnPlot2DVView += Plot2DVView;
            frm.OnChange += ChangeParams2DV;
            frm.GotoCell += GotoCell2DV;
            SetEventTimming(frm, sender, e);
        }

        private void SetEventLP(EVRALIX.frmPlotLP frm, object sender, EventArgs e)
        {
            frm.OnPlotLProfiles += PlotLProfiles;
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }

        public void SetEventTS(EVRALIX.frmPlotTS frmTS)
        {
            // timeControl1.Index is saved and written back, so wiring the events leaves the
            // current time step where it was.
            int index = timeControl1.Index;
            SetEventPlotEEChart(frmTS);
            frmTS.DataSettings += tspTSeries_Click;
            frmTS.TimingFrame += btnTimingFrame_Click;
            timeControl1.Index = index;
            frmTS.GotoTimeClicked += OnGotoTime_Click;
            frmTS.OnTime += OnGoTime;
            frmTS.SettingTimeFrameClicked += OnSettingTimeFrame_Click;
        }

        public void SetEventPlotEEChart(EVRALIX.frmPlotEEChart frmTS)
        {
            //Save and Load Layout
            frmTS.LoadLayout_Click += LoadLayout_Click;
            frmTS.SaveLayout_Click += SaveLayout_Click;
            frmTS.OnToggleJulianDates += OnToggleJulianDates;
            frmTS.EFDC_Chart.PostPaint += DrawWaterMark;
            frmTS.Text = frmTS.ToString();
        }

        public void LoadLayout_Click(object sender, EventArgs e)
        {
            if (sender is EVRALIX.frmPlotEEChart)
            {
                LayoutSettings.ShowDialog(sender as Form, ActiveModel, (sender as EVRALIX.frmPlotEEChart).LayoutFilter, true);
            }
        }

        public void SaveLayout_Click(object sender, EventArgs e)
        {
            if (sender is EVRALIX.frmPlotEEChart)
            {
                LayoutSettings.ShowDialog(sender as Form, ActiveModel, (sender as EVRALIX.frmPlotEEChart).LayoutFilter, false);
            }
        }


        public void GotoCell2DV(object sender, EventArgs e)
        {
            if (sender is EVRALIX.frmPlot2DVView)
            {
                bool useIJ = true;
                int width = 8;
                string strCell = "";
                int cell = 0; int iii = 0; int jjj = 0;
                bool IsIJ = false;
                EVRALIX.EFDC.Cell C = null;

                frmGotoCell frm = new frmGotoCell(false);
                Utilities.SetControlCenter((sender as Form), frm);
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                frm.GetValues(ref IsIJ, ref strCell, ref useIJ, ref width);
                // Blank input is rejected before Trim, so input made only of spaces still goes on
                // to parsing.
                if (strCell == "") return;
                strCell = strCell.Trim();

                char[] delimiterChars = { ' ', ',', '.', ':', '\t' };
                string[] data = strCell.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

                if (!IsIJ && int.TryParse(strCell, out cell))
                {
                    C = ActiveModel.Grid.Cell(cell - 1);
                }
                else if (IsIJ && (data != null && data.Length > 1))
                {
                    iii = Utilities.ParseInt(data[0], iii);
                    jjj = Utilities.ParseInt(data[1], jjj);
                    C = ActiveModel.Grid.Cell(iii, jjj);
                }
                if (C == null)
                {
                    DialogService.Show("Bad cell index.", EE_Config.ApplicationName());
                    return;
                }
                EVRALIX.frmPlot2DVView frmPlot = sender as EVRALIX.frmPlot2DVView;
                var cell_p = frmPlot.SearchCell(C);
                if (useIJ && cell_p != null)
                {
                    // A negative width is set to 1. Zero is left unchanged, which zooms to a
                    // single point.
                    if (width < 0) width = 1;
                    double min_x = 0; double min_y = 0;
                    double max_x = 0; double max_y = 0;
                    double RM = Convert.ToDouble(cell_p.RM);
                    if (frmPlot.EFDC_Chart.LPOpt == 2)
                    {
                        // The horizontal window is width cells wide, centred on the cell's RM
                        // position. LPOpt 2 uses DX, LPOpt 1 uses DY, and any other value uses
                        // DX+DY.
                        min_x = RM - width * C.DX / 2.0;
                        max_x = RM + width * C.DX / 2.0;
                        // The vertical range is cut by width × 1% of the current span at each end.
                        // For example, with width 8 on a 0–10 axis, the new range is 0.8–9.2. Any
                        // width of 50 or more turns the range upside down.
                        double delta_y = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                        min_y = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + width * 0.1 * delta_y;
                        max_y = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - width * 0.1 * delta_y;
                    }
                    else if (frmPlot.EFDC_Chart.LPOpt == 1)
                    {
                        min_x = RM - width * C.DY / 2.0;
                        max_x = RM + width * C.DY / 2.0;
                        double delta_y = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                        min_y = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + width * 0.1 * delta_y;
                        max_y = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - width * 0.1 * delta_y;
                    }
                    else
                    {
                        float deltaXY = C.DX + C.DY;
                        min_x = RM - width * deltaXY / 2.0;
                        max_x = RM + width * deltaXY / 2.0;
                        double delta_y = (frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - frmPlot.EFDC_Chart.PrimaryYAxis().MinVal) / 10.0;
                        min_y = frmPlot.EFDC_Chart.PrimaryYAxis().MinVal + width * 0.1 * delta_y;
                        max_y = frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal - width * 0.1 * delta_y;
                    }
                    frmPlot.EFDC_Chart.PrimaryYAxis().MinVal = min_y;
                    frmPlot.EFDC_Chart.PrimaryYAxis().MaxVal = max_y;
                    // Auto-scaling is switched off, or the chart would throw away the zoom the
                    // next time it redraws.
                    frmPlot.EFDC_Chart.PrimaryYAxis().AutoScale = false;
                    frmPlot.EFDC_Chart.PrimaryXAxis().MinVal = min_x;
                    frmPlot.EFDC_Chart.PrimaryXAxis().MaxVal = max_x;
                    frmPlot.EFDC_Chart.PrimaryXAxis().AutoScale = false;
                }
                else
                {
                    DialogService.Show("Bad cell index.", EE_Config.ApplicationName());
                    return;
                }
                frmPlot.EFDC_Chart.Invalidate();
            }
        }
        #endregion

        //--------------- Help Options -------------------

        #region ---- Help Menu ----
        private void mnuEFDCTheory_Click(object sender, System.EventArgs e)
        {
            //Show EFDC Theory Document
            string file1 = Path.Combine(Application.StartupPath, "Documents", "EFDC12_Theory_Document.pdf");
            if (File.Exists(file1)) OpenFile((sender as ToolStripMenuItem), file1);
        }

        private void mnuEULA_Click(object sender, System.EventArgs e)
        {
            //Show END USER LICENSE AGREEMENT
            string file = "2026_EULA.pdf";
            string file1 = Path.Combine(Application.StartupPath, "Documents", file);
            if (File.Exists(file1)) OpenFile((sender as ToolStripMenuItem), file1);
        }

        private void OpenFile(ToolStripMenuItem mnu, string defaultFile)
        {
            string defaultFile1 = defaultFile;
            // If the file given is missing, the path is taken from the menu item's Tag, relative
            // to the startup folder.
            if (!File.Exists(defaultFile1))
            {
                defaultFile1 = Convert.ToString(mnu.Tag);
                defaultFile1 = Path.Combine(Application.StartupPath, defaultFile1);
            }
            if (File.Exists(defaultFile1))
            {
                NetHelpers.Open(defaultFile1);
            }
            else
            {
                DialogService.Show($"'{defaultFile1}' does not exist!");
            }
        }
        #endregion

        //------------ Help Options -----------------

        //---------- File Context Menu -----------

        private void mnuProjectSettings_Click(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Model m_model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (m_model != null)
            {
                ProjNet.CoordinateSystems.CoordinateSystem old = m_model.GetCoordSys();
                frmOptions frm = new frmOptions(this, m_model, old);
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans;
                // The culture is applied and the report is refreshed even when the coordinate
                // system has not changed.
                this.CultureInfo = frm.CultureInfo;
                if (modelForm != null && modelForm.Visible)
                {
                    modelForm.RefreshReport();
                }
                // The grid is reprojected only when a transform exists and the user asked for it.
                // The new coordinate system is stored either way.
                trans = EVRALIX.Cartography.GetCoordTrans(old, frm.CoordSys);
                old = frm.CoordSys;
                if ((trans != null) && (frm.TransformGrid))
                {
                    m_model.Grid.ConvertToCoordSys(trans);
                }
                m_model.SetCoordSys(old);
                UpdateModelInput(sender, e);
            }
        }

        private void mnuTecplot_Click(object sender, System.EventArgs e)
        {
            EVRALIX.EFDC.Model m_model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            frmTecplot frm = new frmTecplot(this, m_model);
            frm.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
