/*
 * Lets the user pick a constituent, an optional class, a time window and a mass unit, then
 * computes a mass balance on a background worker and shows the resulting report, plus an optional
 * time series plot. The constructor fills the constituent list, shows the time range of each model
 * output stream through SetValues, and wires the worker once. The Compute button runs
 * PreComputeMassBalance to build a MassBalanceOption. The worker passes it to
 * MassBalance.ComputeMassBalance, and the completion handler hands the returned report to
 * PostComputeMassBalance. The state shared across these steps is is_computing, unitOpts, FileName
 * and the plot form m_frm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmMassBalance : frmBase
    {
        /// <summary>
        /// PreComputeMassBalance casts this to frmMain, and PostComputeMassBalance uses it as the
        /// plot's MdiParent, so the constructor must receive the main form.
        /// </summary>
        protected Form m_parent = null;
        protected EFDC.Model m_model = null;
        protected IODiagnostic m_diag = null;

        /// <summary>
        /// A new plot form is made for each run when the plot box is checked, and set to null
        /// otherwise. The completion handler treats a non-null value as "show the plot".
        /// </summary>
        private frmPlotTS m_frm;
        private EFDCChart m_chart = null;

        /// <summary>
        /// Together with m_bgw.IsBusy, this decides whether the Compute button starts a run or asks
        /// the current run to stop.
        /// </summary>
        private bool is_computing = false;
        /// <summary>
        /// Holds the selected index of cbxUnitOpts, 0 to 2 for the three designer items. It is read
        /// when the worker starts.
        /// </summary>
        private int unitOpts = 0;
        /// <summary>
        /// Set by each run to Mass_Balance.htm under the model's analysis path, so every run
        /// overwrites the previous report file.
        /// </summary>
        public string FileName = "";

        /// <summary>
        /// One worker is reused for every run. Its handlers are attached only once, in
        /// SetupBackgroundWorker.
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_bgw = new BackgroundWorker();

        /// <summary>
        /// The order here matters. BindConstituent must fill cbxParam before SetValues selects its
        /// first item, and SetValues triggers the handlers that set up the class and unit controls.
        /// </summary>
        public frmMassBalance(System.Windows.Forms.Form parent, EFDC.Model model)
        {
            InitializeComponent();

            m_parent = parent;
            m_model = model;

            BindConstituent(model);
            m_diag = new IODiagnostic(
                (object)statusStrip,
                (object)toolStripStatusLabel1,
                (object)toolStripProgressBar1.ProgressBar,
                "");

            this.Text += string.Format(" ({0})", model.ToString());

            SetValues();
            SetupBackgroundWorker();
        }


        /// <summary>
        /// Builds the constituent list as ComboboxItem pairs of display text and Parameters value;
        /// that value is read back later by the selection handler and PreComputeMassBalance.
        /// Nothing is listed unless both water-surface and velocity outputs are ready, which leaves
        /// the combo empty. Each constituent after Water appears only when its module is switched
        /// on in the model.
        /// </summary>
        private void BindConstituent(EFDC.Model model)
        {
            List<ComboboxItem> list = new List<ComboboxItem>();
            if (model != null)
            {
                if (model.Results.IsOutputWSReady && model.Results.IsOutputVelReady)
                {
                    list.Add(new ComboboxItem("Water", Common.Enums.Parameters.WATERVOLUME));
                    if (model.IsSalinityOn) list.Add(new ComboboxItem("Salinity", Common.Enums.Parameters.SALT));
                    if (model.IsTemperatureOn) list.Add(new ComboboxItem("Temperature", Common.Enums.Parameters.TEMP));
                    if (model.IsDyeOn) list.Add(new ComboboxItem("Dye", Common.Enums.Parameters.DYE));
                    if (model.IsSedimentOn) list.Add(new ComboboxItem("Total Suspended Sediments", Common.Enums.Parameters.SEDIMENT));

                    if (model.IsCohesiveOn) list.Add(new ComboboxItem("Cohesive Sediments", Common.Enums.Parameters.SED));
                    if (model.IsNoncohesiveOn) list.Add(new ComboboxItem("Non-cohesive Sediments", Common.Enums.Parameters.SND));
                    if (model.IsToxicsOn) list.Add(new ComboboxItem("Chemical Fate and Transport", Common.Enums.Parameters.TOX));
                    if (model.IsWaterQualityOn) list.Add(new ComboboxItem("Water Quality", Common.Enums.Parameters.WQ));
                }
            }
            this.cbxParam.DataSource = list;
        }

        /// <summary>
        /// Reads the output's times on first use and stores them on the output object, so later
        /// calls reuse them. Returns false for a null output, null times or an empty time array.
        /// The caller uses true as a guarantee that Times[0] and Times[Length - 1] exist.
        /// </summary>
        private bool GetTimes<T>(ref T output) where T : EVRALIX.EFDC.Output
        {
            if (output == null) return false;

            if (output.Times == null) output.Times = output.ReadTimes(true, null);
            return (output.Times != null && output.Times.Length > 0);
        }

        /// <summary>
        /// Every result box is reset to "N/A" first, so a stream with no times keeps showing N/A.
        /// Each stream that has times shows its first time, last time and count. The model window
        /// is narrowed to lie inside that stream's range; for example, TBEGIN 0 and TEND 365 with
        /// water-surface times from 1 to 360 give 1 and 360.
        /// </summary>
        private void SetValues()
        {
            // reset
            foreach (Control ctrl in groupBox2.Controls)
            {
                if (ctrl is TextBox) (ctrl as TextBox).Text = "N/A";
            }

            EFDC_Results results;
            double tmin, tmax, timeBegin, timeEnd;

            if (m_model != null)
            {
                timeBegin = m_model.Timing.TBEGIN;
                timeEnd = m_model.Timing.TEND;

                results = m_model.Results;

                if (GetTimes(ref results.OutputWS))
                {
                    tmin = results.OutputWS.Times[0];
                    tmax = results.OutputWS.Times[results.OutputWS.Times.Length - 1];
                    if (timeBegin < tmin) timeBegin = tmin;
                    if (timeEnd > tmax) timeEnd = tmax;
                    txtWS1.Text = string.Format("{0}", tmin);
                    txtWS2.Text = string.Format("{0}", tmax);
                    txtWSN.Text = string.Format("{0}", results.OutputWS.Times.Length);
                }

                // These boxes are written right after the water-surface stream, so only that
                // stream's range clips the values shown.
                txtTimeBegin.Text = string.Format("{0:F4}", timeBegin);
                txtTimeEnd.Text = string.Format("{0:F4}", timeEnd);

                // When escape is set, the method returns here. The later streams stay at N/A, and
                // no constituent or unit is selected.
                if (EVRALIX.Common.Utilities.isEscape) return;

                if (GetTimes(ref results.OutputWC))
                {
                    tmin = results.OutputWC.Times[0];
                    tmax = results.OutputWC.Times[results.OutputWC.Times.Length - 1];
                    if (timeBegin < tmin) timeBegin = tmin;
                    if (timeEnd > tmax) timeEnd = tmax;
                    txtWC1.Text = string.Format("{0}", tmin);
                    txtWC2.Text = string.Format("{0}", tmax);
                    txtWCN.Text = string.Format("{0}", results.OutputWC.Times.Length);
                }

                if (EVRALIX.Common.Utilities.isEscape) return;

                if (GetTimes(ref results.OutputWQ))
                {
                    tmin = results.OutputWQ.Times[0];
                    tmax = results.OutputWQ.Times[results.OutputWQ.Times.Length - 1];
                    if (timeBegin < tmin) timeBegin = tmin;
                    if (timeEnd > tmax) timeEnd = tmax;
                    txtWQ1.Text = string.Format("{0}", tmin);
                    txtWQ2.Text = string.Format("{0}", tmax);
                    txtWQN.Text = string.Format("{0}", results.OutputWQ.Times.Length);
                }

                if (EVRALIX.Common.Utilities.isEscape) return;

                if (GetTimes(ref results.OutputVel))
                {
                    tmin = results.OutputVel.Times[0];
                    tmax = results.OutputVel.Times[results.OutputVel.Times.Length - 1];
                    if (timeBegin < tmin) timeBegin = tmin;
                    if (timeEnd > tmax) timeEnd = tmax;
                    txtVel1.Text = string.Format("{0}", tmin);
                    txtVel2.Text = string.Format("{0}", tmax);
                    txtVelN.Text = string.Format("{0}", results.OutputVel.Times.Length);
                }

                if (EVRALIX.Common.Utilities.isEscape) return;

                if (GetTimes(ref results.OutputBedORG))
                {
                    tmin = results.OutputBedORG.Times[0];
                    tmax = results.OutputBedORG.Times[results.OutputBedORG.Times.Length - 1];
                    if (timeBegin < tmin) timeBegin = tmin;
                    if (timeEnd > tmax) timeEnd = tmax;
                    txtBed1.Text = string.Format("{0}", tmin);
                    txtBed2.Text = string.Format("{0}", tmax);
                    txtBedN.Text = string.Format("{0}", results.OutputBedORG.Times.Length);
                }

                // Selecting the first constituent raises cbxParam_SelectedIndexChanged, which sets
                // up the class picker and the unit options for it.
                if (cbxParam.Items.Count > 0)
                    cbxParam.SelectedIndex = 0;

                // This raises cbxUnitOpts_SelectedIndexChanged, which sets unitOpts to 0.
                cbxUnitOpts.SelectedIndex = 0;
            }
        }



        /// <summary>
        /// The number of classes for the chosen constituent, held in count, decides whether the
        /// class picker is shown and sets its range. Constituents without classes leave count at 0,
        /// which hides the picker.
        /// </summary>
        private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            Common.Enums.Parameters parId = (Common.Enums.Parameters)((cbxParam.SelectedItem as ComboboxItem)).Value;

            int count = 0;
            switch(parId)
            {
                case Parameters.DYE:
                    count = m_model.NDYE;
                    cbxClass.DataSource = (new BindingSource(m_model.DyeModule.Classes, null));
                    break;
                case Parameters.SED:
                    count = m_model.NSED;
                    // Sediment classes hold the cohesive ones first. For example, with NSED 2 and
                    // NSND 3, Take(2) gives classes 0 and 1 here, and Skip(2) below gives classes
                    // 2 to 4.
                    cbxClass.DataSource = (new BindingSource(m_model.SedimentModule.Classes.Take(m_model.NSED), null));
                    break;
                case Parameters.SND:
                    count = m_model.NSND;
                    cbxClass.DataSource = (new BindingSource(m_model.SedimentModule.Classes.Skip(m_model.NSED), null));
                    break;
                case Parameters.TOX:
                    count = m_model.NTOX;
                    cbxClass.DataSource = (new BindingSource(m_model.ToxicModule.Classes, null));
                    break;
                case Parameters.WQ:
                    // For water quality, the first 19 parameters are kept, and later ones only if
                    // they are pH, alkalinity or ATMPHF. For example, 25 parameters with pH at
                    // position 22 give 20 entries.
                    List<EFDC.Parameter.Parameter> list = m_model.Parameters.GetQuatities(Group.WQ, EFDC.Parameter.Parameter.VIEW_2DH, false, false, false);
                    List <EFDC.Parameter.Parameter> newList = new();
                    int i = 0;
                    foreach(EFDC.Parameter.Parameter item in list)
                    {
                        if (i < 19)
                            newList.Add(item);
                        else if (item.ID == Parameters.WC_PH || item.ID == Parameters.WC_ALK || item.ID == Parameters.ATMPHF)
                            newList.Add(item);

                        i++;
                    }

                    // For water quality the class combo holds Parameter objects rather than
                    // classes. PreComputeMassBalance uses the ID of the selected one as the
                    // constituent to compute.
                    cbxClass.DataSource = newList;
                    count = newList.Count;
                    break;
                default:
                    break;
            }

            if (count > 0)
            {
                // Value is set to 1 before the range is changed. Since count is at least 1 in this
                // branch, 1 stays valid under the new Minimum and Maximum. The change raises
                // nudClass_ValueChanged, which selects the first class.
                label4.Visible = true;
                nudClass.Visible = true;
                nudClass.Value = 1;
                nudClass.Minimum = 1;
                nudClass.Maximum = count;
                label13.Text = string.Format("/{0}", count);
                label13.Visible = true;
                cbxClass.Visible = true;
            }
            else
            {
                cbxClass.Visible = false;
                label13.Visible = false;
                label4.Visible = false;
                nudClass.Visible = false;
            }

            ShowUnitOptions(parId);
        }

        /// <summary>
        /// The spinner is 1-based and the combo is 0-based, so 3 in the spinner selects combo index
        /// 2. The combo's handler is detached during the update so the two handlers do not call
        /// each other. An index that is out of range is swallowed, and the handler is always
        /// reattached afterwards.
        /// </summary>
        private void nudClass_ValueChanged(object sender, EventArgs e)
        {
            cbxClass.SelectedIndexChanged -= cbxClass_SelectedIndexChanged;
            try
            {
                int val = (int)(nudClass.Value) - 1;
                cbxClass.SelectedIndex = (val);
            }
            catch
            { }
            cbxClass.SelectedIndexChanged += cbxClass_SelectedIndexChanged;
        }

        /// <summary>
        /// This is the mirror of nudClass_ValueChanged. A combo index of -1 gives 0, which is below
        /// the spinner's Minimum of 1, and that error is swallowed by the catch.
        /// </summary>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            nudClass.ValueChanged -= nudClass_ValueChanged;
            try
            {
                int val = cbxClass.SelectedIndex + 1;
                nudClass.Value = val;
            }
            catch { }
            nudClass.ValueChanged += nudClass_ValueChanged;
        }


        /// <summary>
        /// The same button starts and stops a run. Starting needs a selected constituent, because
        /// PreComputeMassBalance returns null without one. Until the completion handler runs, the
        /// button reads "Stop" and Close is disabled. Stopping only sets the worker's cancellation
        /// flag, which the mass balance computation receives through the worker it is given.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_model == null) return;

            if (!is_computing && !m_bgw.IsBusy)
            {
                MassBalanceOption opt = PreComputeMassBalance();
                if (opt == null) return;

                is_computing = true;
                btnOK.Text = "Stop";
                btnCancel.Enabled = false;
                m_bgw.RunWorkerAsync(opt);
            }
            else
            {
                is_computing = false;
                m_bgw.CancelAsync();
            }

        }

        /// <summary>
        /// The form closes only when the model's boundary output is ready; otherwise this handler
        /// does nothing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_model == null) return;
            if (m_model.Results.IsOutputBcReady == false) return;
            this.Close();

        }

        /// <summary>
        /// Shows the unit choice for every listed constituent and water quality parameter. Water
        /// volume and the mass balance quantities keep isShow false, so the choice is hidden for
        /// them.
        /// </summary>
        private void ShowUnitOptions(Parameters parId)
        {
            bool isShow = false;
            switch (parId)
            {
                case Parameters.SALT:
                case Parameters.TEMP:
                case Parameters.DYE:
                case Parameters.SEDIMENT:

                case Parameters.SED:
                case Parameters.SND:
                case Parameters.TOX:

                case Parameters.WQ:
                case Parameters.WC_NH3_W:
                case Parameters.WC_H2PO4_W:
                case Parameters.WC_NO2_W:
                case Parameters.WC_NO3_W:
                    case Parameters.WC_nh3:
                    case Parameters.WC_po4:
                    case Parameters.WC_no2:
                    case Parameters.WC_no3:


                case Parameters.WC_ROOC:
                case Parameters.WC_LOOC:
                case Parameters.WC_COD:
                case Parameters.WC_DO:
                case Parameters.WC_TAM:
                case Parameters.WC_FCB:
                case Parameters.WC_PO4t:
                case Parameters.WC_NH4:
                case Parameters.WC_T1P:
                case Parameters.WC_NO3:
                case Parameters.WC_T2P:
                case Parameters.WC_TIN:
                case Parameters.WC_T3P:
                case Parameters.WC_HS:
                case Parameters.WC_T4P:
                case Parameters.WC_CHL:
                case Parameters.WC_TOC:
                    case Parameters.WC_PO4d:
                        case Parameters.WC_PON:
                        case Parameters.WC_POC_r:
                        case Parameters.WC_POC_l:
                        case Parameters.WC_DON:
                        case Parameters.WC_DOC:
                case Parameters.WC_PH:
                case Parameters.WC_ALK:
                case Parameters.ATMPHF:

                            isShow = true;
                    break;


                case Parameters.MASSBALANCE_QUALITY:
                case Parameters.MASSBALANCE_VELOCITY:
                case Parameters.MASSBALANCE_VOLUME_NET:
                case Parameters.MASSBALANCE_VOLUME_SOURCE:
                case Parameters.MASSBALANCE_VOLUME_IN:
                case Parameters.MASSBALANCE_VOLUME_OUT:


                    break;

            }

            cbxUnitOpts.Visible = isShow;
            lblUnitOpts.Visible = isShow;
        }


        /// <summary>
        /// Gathers the inputs on the UI thread, because the worker must not read controls. It also
        /// creates the hidden plot form, shows the progress bar and returns the option object the
        /// worker uses. It returns null only when no constituent is selected.
        /// </summary>
        private MassBalanceOption PreComputeMassBalance()
        {
            ComboboxItem item = (ComboboxItem)cbxParam.SelectedItem;
            if (item == null) return null;

            Common.Enums.Parameters parId = (Common.Enums.Parameters)item.Value;

            // The default cursor is restored in PostComputeMassBalance after the report form is
            // shown.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            double timeBegin = m_model.Timing.TBEGIN;
            double timeEnd = m_model.Timing.TEND;

            // Text that is not a number keeps the model time.
            double v;
            if (double.TryParse(this.txtTimeBegin.Text, out v)) timeBegin = v;
            if (double.TryParse(this.txtTimeEnd.Text, out v)) timeEnd = v;

            bool showPlot = this.chkPlotTS.Checked;
            // This is read even when the spinner is hidden, so it then carries whatever value the
            // spinner last held.
            int classId = (int)nudClass.Value;
            EFDC.FolderEE.CheckFolder(m_model.AnalysisPath, "", true);

            // Stored in the field so PostComputeMassBalance writes the report to the same path.
            FileName = Path.Combine(m_model.AnalysisPath, "Mass_Balance.htm");

            if (showPlot)
            {
                // The plot form stays hidden while the worker fills m_chart with data. It is
                // registered with the model and is shown only after a successful run.
                m_frm = new frmPlotTS(m_parent, m_model);
                (m_parent as frmMain).SetEventPlotEEChart(m_frm);
                // show chart
                m_chart = m_frm.EFDC_Chart;
                m_chart.BottomAxis = new EVRALIX.ChartAxis(
                    m_chart,                // parent
                    DockStyle.Bottom,       // position on the chart
                    true,                   // show
                    "Time",               // title
                    new EVRALIX.Common.UnitConversion.UnitTimeDay(),
                    new EVRALIX.Common.UnitConversion.UnitTimeDay());
                m_frm.Visible = false;
                m_model.AddObject(m_frm);
            }
            else
            {
                m_frm = null;
                m_chart = null;
            }

            // Replaces the water quality group with the specific water quality parameter chosen in
            // the class combo.
            if (parId == Parameters.WQ)
                parId = ((EFDC.Parameter.Parameter)cbxClass.SelectedItem).ID;

            toolStripProgressBar1.Visible = true;
            ((frmMain)m_parent).ShowProgress(true);

            MassBalanceOption opt =  new MassBalanceOption()
            {
                Model = m_model,
                BeginTime = timeBegin,
                EndTime = timeEnd,
                ParId = parId,
                ClassId = classId,
                Chart = m_chart,
                ShowPlot = showPlot
            };
            return opt;
        }

        /// <summary>
        /// Runs on the UI thread from the completion handler. It shows the plot form when one was
        /// made, then writes the report text to FileName and opens a report window with the same
        /// text, centered on this form. If writing the file fails, the error is shown and no report
        /// window opens.
        /// </summary>
        private void PostComputeMassBalance(string report, bool showPlot)
        {
            if (showPlot)
            {
                m_frm.UpdateAxis(true, false, false);
                m_frm.MdiParent = m_parent;
                m_frm.EFDC_Chart.MainTitle.Text = m_model.Title;
                m_frm.EFDC_Chart.SubTitle.Visible = false;
                m_frm.Show();
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(FileName))
                {
                    sw.Write(report);

                    EVRALIX.Controls.frmReport frm = new EVRALIX.Controls.frmReport(
                        string.Format("Mass Balance ({0})", m_model.ToString()), report, "");
                    frm.Size = new System.Drawing.Size(649, 610);
                    m_model.AddObject(frm);
                    EVRALIX.Common.Utilities.SetControlCenter(this, frm);
                    frm.Show(this);

                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            catch (Exception x)
            {
                CommonLib.ShowReadWriteFileError(FileName, x, true);
            }
        }

        /// <summary>
        /// Runs on the worker thread, so it reads only the option object and unitOpts, never the
        /// controls. Passing e lets the computation mark the run as cancelled. The returned object
        /// becomes e.Result, which the completion handler turns into the report text with ToString.
        /// </summary>
        private void ComputeMassBalance(Object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = MassBalance.ComputeMassBalance(
                (MassBalanceOption)e.Argument, unitOpts, worker, e);
        }

        //*****************************************
        // initialize the background worker object
        //
        private void SetupBackgroundWorker()
        {
            // Background worker that ReportsProgress &
            // SupportsCancellation
            // Hook up the event handlers
            m_bgw.WorkerReportsProgress = true;
            // This is required for m_bgw.CancelAsync in btnOK_Click and in the form closing
            // handler.
            m_bgw.WorkerSupportsCancellation = true;
            m_bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ComputeMassBalance);
            m_bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_ProgressChanged);
            m_bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);
        }


        //***************************
        // background worker progress
        //

        private void bgw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The status text is used as a format string, with the percentage as {0}. For example,
            // "Computing {0}%" with 40 gives "Computing 40%". The percentage must stay within the
            // progress bar's range.
            string status = (string)e.UserState;
            int percent = e.ProgressPercentage;
            this.toolStripProgressBar1.Value = percent;
            toolStripStatusLabel1.Text = string.Format(status, percent);
        }

        /// <summary>
        /// Runs on the UI thread once the worker ends, whether it was cancelled, failed or
        /// succeeded. A report is produced only on success. The progress bar, the button text and
        /// the Close button are restored in every case.
        /// </summary>
        private void bgw_RunWorkerCompleted
            (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                toolStripStatusLabel1.Text = "Computing Mass Balance Canceled!";
            }
            else if (e.Error != null)
            {
                toolStripStatusLabel1.Text = "Error: " + e.Error.Message;
            }
            else
            {
                // m_frm is null when the plot box was unchecked at the start of the run, so this
                // reflects the checkbox as it was then, not as it is now.
                bool showPlot = m_frm != null;
                string report = e.Result.ToString();

                PostComputeMassBalance(report, showPlot);

                toolStripStatusLabel1.Text = "Complete Computing Mass Balance";

                if (m_frm != null)
                    m_frm.Visible = true;
            }
            this.toolStripProgressBar1.Visible = false;

            this.is_computing = false;
            this.btnOK.Text = "Compute";
            this.btnCancel.Enabled = true;
        }

        private void frmMassBalance_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only requests cancellation, without waiting for the worker to end.
            if (m_bgw.IsBusy) m_bgw.CancelAsync();
        }

        private void cbxUnitOpts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new unit takes effect on the next run, because a running worker has already
            // received its value.
            this.unitOpts = cbxUnitOpts.SelectedIndex;
        }

        private void frmMassBalance_Load(object sender, EventArgs e)
        {
            // Sizes the status bar panel from the form's font height once the form is loaded.
            EVRALIX.Common.CommonLib.SetStatusBarSize(panel1, statusStrip, this.FontHeight);
        }

    }
}
