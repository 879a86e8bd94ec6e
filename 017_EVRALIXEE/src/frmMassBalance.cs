/*
 * Lets the user run a mass balance for one model constituent over a time window and view the
 * result as a report, with an optional time series plot. The constructor binds the constituents
 * the model has enabled, fills the "Model Results" rows with the time range of each output file
 * and seeds the begin and end times, then wires the background worker. Compute calls
 * PreComputeMassBalance to gather a MassBalanceOption on the UI thread, runs
 * MassBalance.ComputeMassBalance on the worker, and on completion PostComputeMassBalance writes
 * Mass_Balance.htm and opens the report. State shared across these steps lives in fields:
 * is_computing and the button text toggle Compute/Stop, m_frm and m_chart carry the plot from
 * set-up to display, and unitOpts carries the unit choice to the worker. The class spinner and
 * class combo mirror each other through two handlers that detach each other while they write.
 */
namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using EVRALIX.Common;
    using EVRALIX.Common.Enums;
    using EVRALIX.Common.Graphics;
    using EVRALIX.Data.InputDataModels.ChemFate;
    using EVRALIX.Data.InputDataModels.Sediment;
    using EVRALIX.Data.InputDataModels.Tracers;
    using EVRALIX.EFDC;
    using EVRALIX.EFDC.Parameter;

    /// <summary>
    /// Summary description for frmMassBalance.
    /// </summary>
    public partial class frmMassBalance : frmBase
    {
        #region "Attributes"

        /// <summary>
        /// The parent form nativework
        /// </summary>
        protected Form m_parent = null;

        /// <summary>
        /// The model nativework
        /// </summary>
        protected EVRALIX.EFDC.Model m_model = null;

        /// <summary>
        /// The graphics plot nativework
        /// </summary>
        private EVRALIX.frmPlotTS m_frm = null;

        /// <summary>
        /// The graphics plot object
        /// </summary>
        private EVRALIX.EE.EFDCChart m_chart = null;

        /// <summary>
        /// The background worker
        /// </summary>
        private BackgroundWorker m_bgw = new BackgroundWorker();

        /// <summary>
        /// Determines whether is computing
        /// </summary>
        private bool is_computing = false;

        /// <summary>
        /// The unit options
        /// </summary>
        private int unitOpts;

        /// <summary>
        /// The report file name
        /// </summary>
        public string FileName = string.Empty;

        #endregion

        #region "constructor"

        /// <summary>
        /// Initializes a new instance of the <see cref="frmMassBalance"/> class.
        /// </summary>
        /// <param name="parent">The parent form</param>
        /// <param name="model">The model</param>
        public frmMassBalance(Form parent, EVRALIX.EFDC.Model model)
        {
            // Controls must exist before BindConstituent and SetValues write to them.
            this.InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            // parent & model
            this.m_parent = parent;
            // m_model is assigned before BindConstituent because binding a non-empty list to
            // cbxParam can select its first item and raise cbxParam_SelectedIndexChanged, which
            // reads m_model.
            this.m_model = model;
            this.BindConstituent(model);

            // Appends the model's string form to the caption, giving "Mass Balance (<model>)".
            this.Text = this.Text + string.Format(" ({0})", model);

            // Runs after binding so that selecting the first constituent in SetValues finds the
            // bound list.
            this.SetValues();
            // Called once per form, so the worker's handlers are attached exactly once.
            this.SetupBackgroundWorker();
        }
        #endregion
        #region "Utilities"

        /// <summary>
        /// Bind constituent
        /// </summary>
        /// <param name="model">The model</param>
        private void BindConstituent(EVRALIX.EFDC.Model model)
        {
            // constituent
            List<ComboboxItem> list = new List<ComboboxItem>();

            // With no model the list stays empty, so cbxParam has nothing selected and
            // PreComputeMassBalance returns null on Compute.
            if (model != null)
            {
                // Nothing is offered unless both water-surface and velocity outputs are ready;
                // otherwise the list is empty, as for a null model.
                if (model.Results.IsOutputWSReady && model.Results.IsOutputVelReady)
                {
                    // Water comes first whenever any item is added, so the index 0 picked in
                    // SetValues is Water.
                    list.Add(new ComboboxItem("Water", Parameters.WAT));
                    if (model.IsSalinityOn)
                    {
                        list.Add(new ComboboxItem("Salinity", Parameters.Salinity));
                    }

                    if (model.IsTemperatureOn)
                    {
                        list.Add(new ComboboxItem("Temperature", Parameters.Temperature));
                    }

                    if (model.TracerModule.Enabled)
                    {
                        list.Add(new ComboboxItem("Tracer", Parameters.TRC));
                    }

                    if (model.IsSedimentOn)
                    {
                        // SEDBEDO is the id shown as "Total Suspended Sediments".
                        list.Add(new ComboboxItem("Total Suspended Sediments", Parameters.SEDBEDO));
                    }

                    // Cohesive sediments are offered when either SedZLJ or the cohesive classes
                    // are enabled.
                    if (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled)
                    {
                        list.Add(new ComboboxItem("Cohesive Sediments", Parameters.COH));
                    }

                    if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
                    {
                        list.Add(new ComboboxItem("Non-cohesive Sediments", Parameters.NCO));
                    }

                    if (model.ChemFate.Enabled)
                    {
                        list.Add(new ComboboxItem("Chemical Fate and Transport", Parameters.TOX));
                    }

                    if (model.IsWaterQualityOn)
                    {
                        list.Add(new ComboboxItem("Eutrophication", Parameters.WQ));
                    }
                }
            }

            // Each ComboboxItem holds display text and a Parameters value; the handlers read it
            // back through Value.
            this.cbxParam.DataSource = list;
        }

        /// <summary>
        /// Gets the times.
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="output">The output.</param>
        /// <returns><c>true</c> if times are available, <c>false</c> otherwise.</returns>
        private bool GetTimes<T>(ref T output)
            where T : Output
        {
            // A null output counts as having no times, so its row stays "N/A".
            if (output == null)
            {
                return false;
            }

            // read times if required
            if (output.Times == null)
            {
                // The read times are stored on the output object, so later calls reuse them; a
                // null or empty result leaves the next call to read again.
                output.Times = output.ReadTimes(true);
            }

            // True only for at least one time, which lets callers index Times[0] and Times[^1]
            // safely.
            return output.Times != null && output.Times.Length > 0;
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        private void SetValues()
        {
            // reset results
            foreach (var item in this.groupBox2.Controls)
            {
                // Every text box in the results group starts as "N/A"; rows whose output has no
                // times keep it.
                if (item is System.Windows.Forms.TextBox)
                {
                    (item as System.Windows.Forms.TextBox).Text = "N/A";
                }
            }

            // set
            if (this.m_model != null)
            {
                // read from input data
                double beginTime = this.m_model.JsonInputData.RunControl.Timing.StartTime;
                // The run control's start and end are the defaults that each output's range may
                // narrow.
                double endTime = this.m_model.JsonInputData.RunControl.Timing.EndTime;

                // read times from output
                var results = this.m_model.Results;
                double startTime, stopTime;

                // Each output block raises beginTime to a later first time and lowers endTime to
                // an earlier last time; e.g. input 0–365 with water-surface times 1–300 gives
                // begin 1 and end 300.
                if (this.GetTimes<OutputWS>(ref results.OutputWS))
                {
                    startTime = results.OutputWS.Times[0];
                    // Times[^1] is the last element of the array.
                    stopTime = results.OutputWS.Times[^1];

                    // update total duration using both input and output data
                    if (beginTime < startTime)
                    {
                        beginTime = startTime;
                    }

                    if (endTime > stopTime)
                    {
                        endTime = stopTime;
                    }

                    this.txtWS1.Text = $"{startTime}";
                    this.txtWS2.Text = $"{stopTime}";
                    this.txtWSN.Text = $"{results.OutputWS.Times.Length}";
                }

                // set values
                this.txtTimeBegin.Text = $"{beginTime:F4}";
                this.txtTimeEnd.Text = $"{endTime:F4}";

                // The escape flag is checked between output reads; returning here leaves later
                // rows at "N/A" and skips the constituent and unit selections at the end.
                if (EVRALIX.Common.Utilities.isEscape)
                {
                    return;
                }

                if (this.GetTimes<OutputWC>(ref results.OutputWC))
                {
                    startTime = results.OutputWC.Times[0];
                    stopTime = results.OutputWC.Times[^1];
                    if (beginTime < startTime)
                    {
                        beginTime = startTime;
                    }

                    if (endTime > stopTime)
                    {
                        endTime = stopTime;
                    }

                    this.txtWC1.Text = $"{startTime}";
                    this.txtWC2.Text = $"{stopTime}";
                    this.txtWCN.Text = $"{results.OutputWC.Times.Length}";
                }

                if (EVRALIX.Common.Utilities.isEscape)
                {
                    return;
                }

                if (this.GetTimes<OutputWQ>(ref results.OutputWQ))
                {
                    startTime = results.OutputWQ.Times[0];
                    stopTime = results.OutputWQ.Times[^1];
                    if (beginTime < startTime)
                    {
                        beginTime = startTime;
                    }

                    if (endTime > stopTime)
                    {
                        endTime = stopTime;
                    }

                    this.txtWQ1.Text = $"{startTime}";
                    this.txtWQ2.Text = $"{stopTime}";
                    this.txtWQN.Text = $"{results.OutputWQ.Times.Length}";
                }

                if (EVRALIX.Common.Utilities.isEscape)
                {
                    return;
                }

                if (this.GetTimes<OutputVel>(ref results.OutputVel))
                {
                    startTime = results.OutputVel.Times[0];
                    stopTime = results.OutputVel.Times[^1];
                    if (beginTime < startTime)
                    {
                        beginTime = startTime;
                    }

                    if (endTime > stopTime)
                    {
                        endTime = stopTime;
                    }

                    this.txtVel1.Text = $"{startTime}";
                    this.txtVel2.Text = $"{stopTime}";
                    this.txtVelN.Text = $"{results.OutputVel.Times.Length}";
                }

                if (EVRALIX.Common.Utilities.isEscape)
                {
                    return;
                }

                if (this.GetTimes<OutputBedOrg>(ref results.OutputBedORG))
                {
                    startTime = results.OutputBedORG.Times[0];
                    stopTime = results.OutputBedORG.Times[^1];
                    if (beginTime < startTime)
                    {
                        beginTime = startTime;
                    }

                    if (endTime > stopTime)
                    {
                        endTime = stopTime;
                    }

                    this.txtBed1.Text = $"{startTime}";
                    this.txtBed2.Text = $"{stopTime}";
                    this.txtBedN.Text = $"{results.OutputBedORG.Times.Length}";
                }

                // init constituent
                if (this.cbxParam.Items.Count > 0)
                {
                    // Selecting index 0 raises cbxParam_SelectedIndexChanged, which sets up the
                    // class controls and unit option visibility.
                    this.cbxParam.SelectedIndex = 0;
                }

                // UnitOpts
                cbxUnitOpts.SelectedIndex = 0;

            }
        }

        /// <summary>
        /// Event When selection changes
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            // selected constituent
            Parameters parId = (Parameters)((EVRALIX.Common.ComboboxItem)this.cbxParam.SelectedItem).Value;

            // class
            int n = 0;
            // n is the number of selectable classes; the cases that set it also bind cbxClass,
            // while the default case leaves n at 0 and hides the class controls.
            switch (parId)
            {
                case Parameters.TRC:
                    n = this.m_model.TracerModule.ClassCount;
                    this.cbxClass.DataSource = new BindingSource(this.m_model.TracerModule.Classes, null);
                    break;
                case Parameters.COH:
                    n = this.m_model.NSED;
                    // Cohesive classes are the first NSED entries of the sediment class list;
                    // non-cohesive classes are the entries after them, counted by NSND.
                    this.cbxClass.DataSource = new BindingSource(this.m_model.SedimentModule.Classes.Take(this.m_model.NSED), null);
                    break;
                case Parameters.NCO:
                    n = this.m_model.NSND;
                    this.cbxClass.DataSource = new BindingSource(this.m_model.SedimentModule.Classes.Skip(this.m_model.NSED), null);
                    break;
                case Parameters.TOX:
                    n = this.m_model.ChemFate.ClassCount;
                    this.cbxClass.DataSource = new BindingSource(this.m_model.ChemFate.Classes, null);
                    break;

                // Eutrophication classes are quantities from the parameter list rather than module
                // classes.
                case Parameters.WQ:
                    // get all constituents
                    List<Parameter> eutros = this.m_model.Parameters.GetQuatities(Group.Eutrophication, Parameter.VIEW_2DH, false, false, false);

                    // determine if rates are included
                    List<Parameter> eutros_new = new List<Parameter>();
                    int index = 0;
                    foreach (Parameter eutro in eutros)
                    {
                        // index is the position in the full list: the first 19 quantities are
                        // always kept, later ones only if they are GPP, PR or RESP; e.g. 25
                        // quantities with GPP and RESP among the last six give 21 entries.
                        if (index < 19)
                        {
                            eutros_new.Add(eutro);
                        }
                        else
                        {
                            switch (eutro.ID)
                            {
                                case Parameters.OMTPRM_GPP:
                                case Parameters.OMTPRM_PR:
                                case Parameters.OMTPRM_RESP:
                                    eutros_new.Add(eutro);
                                    break;
                            }
                        }

                        index++;
                    }

                    // Bound directly to Parameter objects, which PreComputeMassBalance casts
                    // SelectedItem back to.
                    this.cbxClass.DataSource = eutros_new;
                    n = eutros_new.Count;
                    break;

                // single block
                default:
                    break;
            }

            // class
            if (n > 0)
            {
                this.label4.Visible = true;
                this.nudClass.Visible = true;

                // Value is set to 1 before the range becomes 1..n, and n is at least 1 here, so
                // the value always stays in range; if the value changes, nudClass_ValueChanged
                // selects the first class in cbxClass.
                this.nudClass.Value = 1;
                this.nudClass.Minimum = 1;
                this.nudClass.Maximum = n;

                // Shows the class count next to the spinner, e.g. "/5".
                this.label13.Text = $"/{n}";
                this.label13.Visible = true;

                // make combobox visible
                this.cbxClass.Visible = true;
            }
            else
            {
                // Hiding leaves nudClass at its last value, which PreComputeMassBalance still
                // passes as ClassId.
                this.cbxClass.Visible = false;
                this.label13.Visible = false;

                this.label4.Visible = false;
                this.nudClass.Visible = false;
            }

            // Visibility depends only on the constituent, not the chosen class; for eutrophication
            // this receives WQ itself.
            ShowUnitOptions(parId);
        }

        /// <summary>
        /// Handles the ValueChanged event of the nudClass control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void nudClass_ValueChanged(object sender, EventArgs e)
        {
            // The combo's own handler is detached so setting its index does not write back into
            // the spinner and re-enter this handler.
            this.cbxClass.SelectedIndexChanged -= cbxClass_SelectedIndexChanged;
            try
            {
                // The spinner is 1-based and the combo 0-based: value 3 selects index 2. An index
                // past the combo's items throws, which the empty catch swallows.
                int index = (int)this.nudClass.Value - 1;
                this.cbxClass.SelectedIndex = index;
            }
            catch { }

            // Reattached after the catch so the link is restored even when the selection failed.
            this.cbxClass.SelectedIndexChanged += cbxClass_SelectedIndexChanged;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbxClass control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detached for the same reason as in nudClass_ValueChanged, in the other direction.
            this.nudClass.ValueChanged -= this.nudClass_ValueChanged;
            try
            {
                // With no selection the index is -1, giving 0, which is below the spinner's
                // minimum of 1; the exception is swallowed and the spinner keeps its value.
                int index = this.cbxClass.SelectedIndex + 1;
                this.nudClass.Value = index;
            }
            catch { }

            this.nudClass.ValueChanged += this.nudClass_ValueChanged;
        }

        /// <summary>
        /// Event when OK button is clicked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // no model
            if (this.m_model == null)
            {
                // Without a model Compute does nothing.
                return;
            }

            // execute
            if (!this.is_computing && !this.m_bgw.IsBusy)
            {
                // gather the task options
                MassBalanceOption model_option = this.PreComputeMassBalance();

                // no model option
                if (model_option == null)
                {
                    // Null means no constituent is selected; nothing has been changed yet, so
                    // there is nothing to undo.
                    return;
                }

                // Set before starting the worker so a second click takes the stop branch; Close
                // stays disabled until RunWorkerCompleted re-enables it.
                this.is_computing = true;
                this.btnOK.Text = "Stop";
                this.btnCancel.Enabled = false;

                // run in the background thread
                this.m_bgw.RunWorkerAsync(model_option);
            }
            else // stop
            {
                // stop the execution
                this.is_computing = false;
                // The button stays disabled until RunWorkerCompleted. CancelAsync only sets
                // CancellationPending; the computation sees it through the worker and event args
                // handed to it in ComputeMassBalance.
                this.btnOK.Enabled = false;
                this.btnOK.Text = "Stopping...";
                this.toolStripStatusLabel1.Text = "Stopping...";
                this.m_bgw.CancelAsync();
            }
        }

        /// <summary>
        /// Event when Cancel button is clicked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // no model
            if (this.m_model == null)
            {
                return;
            }

            // Close only acts when boundary-condition output is ready.
            if (!this.m_model.Results.IsOutputBcReady)
            {
                return;
            }

            // close this form
            this.Close();
        }

        /// <summary>
        /// Shows the unit options.
        /// </summary>
        /// <param name="parId">The constitutent identifier.</param>
        private void ShowUnitOptions(Parameters parId)
        {
            // Water is the one constituent bound in BindConstituent that is absent from the list
            // below, so the unit options hide for it.
            bool visible = false;

            switch (parId)
            {
                case Parameters.Salinity:
                case Parameters.Temperature:
                case Parameters.TRC:
                case Parameters.SEDBEDO:
                case Parameters.COH:
                case Parameters.NCO:
                case Parameters.TOX:
                case Parameters.WQ:
                case Parameters.WQ_DOX:
                case Parameters.WQ_POC:
                case Parameters.WQ_PON:
                case Parameters.WQ_POP:
                case Parameters.OMTPRM_POS:
                case Parameters.OMTPRM_POSI:
                case Parameters.WQ_DOC:
                case Parameters.WQ_DON:
                case Parameters.WQ_DOP:
                case Parameters.OMTPRM_POM1:
                case Parameters.OMTPRM_POM2:
                case Parameters.OMTPRM_POM3:
                case Parameters.OMTPRM_POP4:
                case Parameters.OMTPRM_POP5:
                case Parameters.OMTPRM_POP6:
                case Parameters.OMTPRM_POC1:
                case Parameters.OMTPRM_POC2:
                case Parameters.OMTPRM_POC3:
                case Parameters.OMTPRM_GPP:
                case Parameters.OMTPRM_PR:
                case Parameters.OMTPRM_RESP:
                    visible = true;
                    break;
            }

            // Hiding does not reset unitOpts; the last chosen unit index is still passed to the
            // computation.
            this.cbxUnitOpts.Visible = visible;
            this.lblUnitOpts.Visible = visible;
        }

        /// <summary>
        /// precomputes the mass balance.
        /// </summary>
        /// <returns>The precomputed result</returns>
        private MassBalanceOption PreComputeMassBalance()
        {
            // constituent
            ComboboxItem item = (ComboboxItem)this.cbxParam.SelectedItem;

            // Returns before the wait cursor is set, so a missing selection leaves no state to
            // restore.
            if (item == null)
            {
                return null;
            }

            Parameters parId = (Parameters)item.Value;

            // cursor
            this.Cursor = Cursors.WaitCursor;

            // times
            double beginTime = this.m_model.JsonInputData.RunControl.Timing.StartTime;
            // Run control times are the fallback when a text box does not parse.
            double endTime = this.m_model.JsonInputData.RunControl.Timing.EndTime;

            // read from ui
            double v;
            // TryParse uses the current culture; unparseable text silently keeps the run control
            // value.
            if (double.TryParse(this.txtTimeBegin.Text, out v)) beginTime = v;
            if (double.TryParse(this.txtTimeEnd.Text, out v)) endTime = v;

            // other options
            bool plot = this.chkPlotTS.Checked;
            // 1-based class number from the spinner, passed even for constituents without classes.
            int classId = (int)this.nudClass.Value;

            // create full path to folder if it does not exist
            FolderEE.CheckFolder(this.m_model.AnalysisPath, string.Empty, true);

            // filename
            this.FileName = Path.Combine(this.m_model.AnalysisPath, "Mass_Balance.htm");

            // graphics plot options
            this.m_frm = null;
            // Cleared on each run so a plot from an earlier run is not reused; m_frm being
            // non-null later signals that a plot was requested.
            this.m_chart = null;
            if (plot)
            {
                // The parent is cast with "as" and used directly, so plotting needs the parent to
                // be a frmMain.
                this.m_frm = new EVRALIX.frmPlotTS(this.m_parent, this.m_model);
                (this.m_parent as frmMain).SetEventPlotEEChart(this.m_frm);
                this.m_chart = this.m_frm.EFDC_Chart as EVRALIX.EE.EFDCChart;

                // bottom axis is date
                this.m_chart.BottomAxis = new ChartAxis(this.m_chart, DockStyle.Bottom, true, "Time", new EVRALIX.Common.UnitConversion.Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), new EVRALIX.Common.UnitConversion.UnitTimeDay() });

                // Kept hidden while computing; RunWorkerCompleted shows it after the report is
                // written.
                this.m_frm.Visible = false;
                this.m_model.AddObject(this.m_frm);
            }

            // special case query ChemFate Param
            if (parId == Parameters.WQ)
            {
                // For eutrophication the class combo holds Parameter objects, so the chosen
                // quantity's id replaces WQ as ParId.
                Parameter eutroPar = (Parameter)this.cbxClass.SelectedItem;
                parId = eutroPar.ID;
            }

            // progres bar
            this.toolStripProgressBar1.Value = 0;
            // Hidden again in RunWorkerCompleted whatever the outcome.
            this.toolStripProgressBar1.Visible = true;

            // return the model option
            return new MassBalanceOption
            {
                Model = this.m_model,
                BeginTime = beginTime,
                EndTime = endTime,
                ParId = parId,
                ClassId = classId,
                Chart = this.m_chart,
                ShowPlot = plot
            };
        }

        /// <summary>
        /// Post computes the mass balance.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="showPlot">if set to <c>true</c> [show plot].</param>
        private void PostComputeMassBalance(string report, bool showPlot)
        {
            // display
            if (showPlot)
            {
                // The plot form becomes an MDI child of the parent, so the parent must be an MDI
                // container here.
                this.m_frm.UpdateAxis(true, false, false);
                this.m_frm.MdiParent = this.m_parent;
                this.m_frm.EFDC_Chart.MainTitle.Text = this.m_model.Title;
                this.m_frm.EFDC_Chart.SubTitle.Visible = false;
                this.m_frm.Show();
            }

            try
            {
                // Writing and opening the report share one try block, so a failure in either is
                // reported through ShowReadWriteFileError.
                using (StreamWriter sw = new StreamWriter(this.FileName))
                {
                    // write report
                    sw.Write(report);

                    // show report
                    var frm = new EVRALIX.Controls.frmReport($"Mass Balance ({this.m_model})", report, string.Empty);
                    // The report window opens at a fixed size.
                    frm.Size = new System.Drawing.Size(649, 610);

                    this.m_model.AddObject(frm);

                    // position control
                    EVRALIX.Common.Utilities.SetControlCenter(this, frm);
                    // Shown non-modally with this form as owner.
                    frm.Show(this);

                    // Reached only on success; RunWorkerCompleted restores the cursor in every
                    // case anyway.
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(this.FileName, ex, true);
            }
        }

        #endregion

        #region Background Worker

        /// <summary>
        /// Computes the mass balance
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ComputeMassBalance(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it touches no controls; unitOpts is read at this
            // moment.
            BackgroundWorker worker = sender as BackgroundWorker;

            // compute mass balance
            e.Result = MassBalance.ComputeMassBalance((MassBalanceOption)e.Argument, this.unitOpts, worker, e);
        }

        /// <summary>
        /// Initialize the background worker
        /// </summary>
        private void SetupBackgroundWorker()
        {
            // setup
            this.m_bgw.WorkerReportsProgress = true;
            // Both flags are required: ReportProgress throws without WorkerReportsProgress, and
            // CancelAsync throws without WorkerSupportsCancellation.
            this.m_bgw.WorkerSupportsCancellation = true;

            // event
            this.m_bgw.DoWork += this.ComputeMassBalance;
            // Progress and completion are raised on the UI thread, so these handlers may update
            // controls.
            this.m_bgw.ProgressChanged += this.bgw_ProgressChanged;
            this.m_bgw.RunWorkerCompleted += this.bgw_RunWorkerCompleted;
        }

        /// <summary>
        /// Reports progress changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Clamped to 0..100 because the progress bar rejects values outside its range; e.g.
            // 120 becomes 100 and -5 becomes 0.
            int progressPercentage = Math.Min(100, Math.Max(0, e.ProgressPercentage));
            this.toolStripProgressBar1.Value = progressPercentage;

            // track info from background worker
            if (e.UserState is string) // if can be converted
            {
                // A string passed as user state becomes the status text.
                this.toolStripStatusLabel1.Text = (string)e.UserState;
            }
        }

        /// <summary>
        /// Reports progress work completed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // cancelled
            if (e.Cancelled)
            {
                // Cancelled and Error are tested before Result because reading Result throws when
                // either is set.
                this.toolStripStatusLabel1.Text = "Computing Mass Balance Canceled!";
            }
            else if (e.Error != null) // error
            {
                // display
                this.toolStripStatusLabel1.Text = "Error: " + e.Error.Message;
            }
            else if (e.Result == null)
            {
                // no data available
                this.toolStripStatusLabel1.Text = "No output available for this parameter";
            }
            else // result
            {
                // Whether to show a plot follows m_frm, set in PreComputeMassBalance, rather than
                // the checkbox's current state.
                bool showPlot = this.m_frm != null;
                // The result's string form is the report text written to Mass_Balance.htm.
                string timeseries = e.Result.ToString();

                this.toolStripProgressBar1.Value = 100;
                this.PostComputeMassBalance(timeseries, showPlot);
                this.toolStripStatusLabel1.Text = "Complete Computing Mass Balance";

                if (this.m_frm != null)
                {
                    // The plot form hidden during computation is revealed only on success.
                    this.m_frm.Visible = true;
                }
            }

            // Reset for every outcome so the form is ready for another run.
            this.toolStripProgressBar1.Visible = false;
            this.is_computing = false;
            this.btnOK.Text = "Compute";
            this.btnOK.Enabled = true;
            this.btnCancel.Enabled = true;
            this.Cursor = Cursors.Default;
        }
        #endregion

        /// <summary>
        /// handles form closing
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void frmMassBalance_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only requests cancellation; closing is not held back while the worker finishes.
            if (this.m_bgw.IsBusy)
            {
                this.m_bgw.CancelAsync();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:UnitOptsChanged" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cbxUnitOpts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index follows the designer's item order: 0 metric tones, 1 kilograms, 2 grams.
            this.unitOpts = this.cbxUnitOpts.SelectedIndex;
        }

        /// <summary>
        /// Handles the Load event of the frmMassBalance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void frmMassBalance_Load(object sender, EventArgs e)
        {
            // Sizes the status bar panel from the form's font height.
            EVRALIX.Common.CommonLib.SetStatusBarSize(this.panel1, this.statusStrip, FontHeight);
        }
    }
}
