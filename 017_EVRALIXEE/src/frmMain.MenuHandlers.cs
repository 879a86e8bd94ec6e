/*
 * Handles menu, toolbar and key events for the main MDI window. It builds and shows child chart
 * windows, and it opens modal tool dialogs seeded from the active model. It also sends layout load
 * and save requests to the right chart form and opens bundled PDF documents. Most handlers check
 * ActiveModel or ActiveMdiChild to decide what to do, so what they do depends on which model and
 * child window are current. Child windows are centred and registered through SetChildForm before
 * they are shown, while dialogs are centred and shown modally.
 */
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
            // The wait cursor covers building the chart and is set back to Default as the last
            // step.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            EVRALIX.EFDC.Model model = e.Model;

            // Both arrays are scaled by 1e-6 before plotting against axes labelled in million
            // cubic metres and square kilometres, so a volume of 2,500,000 is plotted as 2.5.
            double fact = 1e-6;
            float[] Levels = e.Level;
            double[] Area = e.Area;
            double[] Volume = e.Volume;

            // The point count comes from Levels alone, so Area and Volume must hold at least as
            // many entries as Levels.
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
            // Both curves share the left Elevation axis. Volume uses the bottom axis and Area uses
            // the top axis, so s2 also needs its X dock set to Top.
            s1.YAxis = chart.LeftAxis; s1.XAxis = chart.BottomAxis;
            s2.YAxis = chart.LeftAxis; s2.XAxis = chart.TopAxis;
            s2.XDockType = DockStyle.Top;
            // Each point is added as (scaled x, elevation), so elevation is always the vertical
            // coordinate of both curves.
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
            // The top axis is switched on here so the Area curve has a visible scale alongside the
            // bottom Volume scale.
            chart.TopAxis.Visible = true;

            Utilities.SetControlCenter(this, frm);

            // The form is registered as a child window before it is shown.
            SetChildForm(frm);
            frm.Show();

            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        public void SetLogConsole()
        {
            // Passes the request to the log window's own SetLogConsole.
            this.frmLogs.SetLogConsole();
        }

        #region ----- Window Form Methods ------
        #endregion
        #region ---- Main MenuItems ----

        private void mnuGenDEM_Click(object sender, System.EventArgs e)
        {
            // The DEM dialog gets whatever ActiveModel is at the moment, which may be null when no
            // model is open.
            EVRALIX.frmGenerateDEM frm = new frmGenerateDEM(this.ActiveModel);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }

        private void txtCurInterval_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the interval box runs the time-series handler, with the text box
            // passed as the sender.
            if (e.KeyCode == Keys.Enter)
            {
                tspTSeries_Click(txtCurInterval, e);
            }
        }

        private void txtTSCurStation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Pressing Enter in the station box does the same, passing this text box as the
                // sender.
                tspTSeries_Click(txtTSCurStation, e);
            }
        }

        private void mnuCloseAllModels_Click(object sender, System.EventArgs e)
        {
            DialogResult r = DialogService.Show("Are you sure you want to close all models?", "Close all models", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            // Models are closed only when the user answers Yes.
            if (r == DialogResult.Yes) CloseExistingModels();
        }

        private void mnuDateConversion_Click(object sender, System.EventArgs e)
        {
            // With no active model, dates are converted against 1 January of the current year;
            // otherwise the model's own DateBase is used.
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
            if (this.ActiveMdiChild is EVRALIX.frmPlotCalibTS)     //user needs to select a child window before adding measured time series to Taylor diagram
            {
                var frmTS = (EVRALIX.frmPlotCalibTS)this.ActiveMdiChild;
                List<EVRALIX.Controls.ChartSeries> SelectedSeries = new List<EVRALIX.Controls.ChartSeries>();
                // Every series on the active calibration chart is collected so the stats dialog
                // can choose among them.
                foreach (EFDCSeries ser in frmTS.EFDC_Chart.Series)
                {
                    SelectedSeries.Add(ser);
                }
                TaylorStats Stats = new TaylorStats();
                frmTaylorStats dlgTaylor = new frmTaylorStats(Stats, SelectedSeries, 0);
                // Series, Index and Stats are passed to the diagram only when the stats dialog
                // returns OK; otherwise the diagram opens empty.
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
        private void SaveEESettings()
        {
            // Settings are written on a background worker so the UI thread does not wait for the
            // file write.
            var backgroundWorker = CreateBackgroundWorker();
            // Define the work to be done in the background
            backgroundWorker.DoWork += (s, e) =>
            {
                eeSettings.WriteToFile();
            };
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
            // The first branch needs an active time-series chart and a call from this menu item;
            // it subscribes the go-to-time event and loads settings into that chart. A blank EE
            // chart loads settings without that event. With no matching child window, only a call
            // from the menu item opens the time-series layout loader.
            if (this.ActiveMdiChild is EVRALIX.frmPlotTS && ((this.ActiveMdiChild as EVRALIX.frmPlotTS).Type == ChartType.TimeSeries) && sender == mnuTSLoadSettings)
            {
                var frm = (EVRALIX.frmPlotTS)this.ActiveMdiChild;
                frm.GotoTimeClicked += OnGotoTime_Click;
                LoadIconSingleChart(frm, sender, e);
            }
            else if (this.ActiveMdiChild is EVRALIX.frmPlotEEChart && (this.ActiveMdiChild as EVRALIX.frmPlotEEChart).Type == ChartType.BlankPlot)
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
            // An active vertical-profile window gets the go-to-time event and loads into itself.
            // Otherwise, only a call from the menu item falls through to LoadLayoutVP.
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
            // This follows the same pattern for longitudinal-profile windows, falling back to
            // LoadLayoutLP.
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
            // The time control's global check runs before the time-series events are set.
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }

        private void SetEventTimming(EVRALIX.frmPlot2DVView frm, object sender, EventArgs e)
        {
            frm.timeControl1_GlobalCheck(sender, e);
            SetEventTS(frm);
        }

        public void LoadLayout_Click(object sender, EventArgs e)
        {
            // The sender must be the chart form itself, and its LayoutFilter limits which layouts
            // are offered; true opens the dialog for loading.
            if (sender is EVRALIX.frmPlotEEChart)
            {
                LayoutSettings.ShowDialog(sender as Form, ActiveModel, (sender as EVRALIX.frmPlotEEChart).LayoutFilter, true);
            }
        }

        public void SaveLayout_Click(object sender, EventArgs e)
        {
            if (sender is EVRALIX.frmPlotEEChart)
            {
                // The same dialog with false opens it for saving the chart's layout.
                LayoutSettings.ShowDialog(sender as Form, ActiveModel, (sender as EVRALIX.frmPlotEEChart).LayoutFilter, false);
            }
        }


        #endregion

        //--------------- Help Options -------------------

        #region ---- Help Menu ----
        private void mnuEFDCTheory_Click(object sender, System.EventArgs e)
        {
            //Show EFDC Theory Document
            string file1 = Path.Combine(Application.StartupPath, "Documents", "EFDC12_Theory_Document.pdf");
            // OpenFile is called only when the theory PDF is present, so a missing file does
            // nothing here.
            if (File.Exists(file1)) OpenFile((sender as ToolStripMenuItem), file1);
        }

        private void mnuEULA_Click(object sender, System.EventArgs e)
        {
            //Show END USER LICENSE AGREEMENT
            string file = "2026_EULA.pdf";
            // The licence PDF is looked up under the Documents folder beside the executable.
            string file1 = Path.Combine(Application.StartupPath, "Documents", file);
            if (File.Exists(file1)) OpenFile((sender as ToolStripMenuItem), file1);
        }

        /// <summary>
        /// Falls back to a path taken from the menu item's Tag when the given file is missing, then
        /// opens whichever file exists or reports the missing path.
        /// </summary>
        private void OpenFile(ToolStripMenuItem mnu, string defaultFile)
        {
            string defaultFile1 = defaultFile;
            if (!File.Exists(defaultFile1))
            {
                // A null Tag becomes an empty string, so the combined path is just the startup
                // folder. File.Exists returns false for a folder, so the missing-file message is
                // shown.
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

        private void mnuTecplot_Click(object sender, System.EventArgs e)
        {
            // The manager's active model is cast to the concrete Model type that the Tecplot
            // dialog needs.
            EVRALIX.EFDC.Model m_model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            frmTecplot frm = new frmTecplot(this, m_model);
            frm.ShowDialog();
        }

    }
}
