/*
 * Runs a mass-loading calculation for one model constituent in the background, then saves the
 * returned report to Mass_Loading.htm in the model's analysis folder and opens it in a report
 * window. The constructor fills the constituent list from the model's enabled modules and fills
 * the time boxes from the run control. Picking a constituent rebinds the class list and shows or
 * hides the class and unit controls. btnOK.Tag holds the state: 0 means idle, so a click starts
 * the worker, and 1 means running, so a click stops it. The class spinner and class combo mirror
 * each other, and each unhooks the other's handler while it writes.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmMassLoading : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        public string FileName = "";
        /// <summary>
        /// Worker that runs MassLoading.ComputeMassLoading off the UI thread; it is set up once in
        /// the constructor and reused for each run.
        /// </summary>
        private BackgroundWorker m_bw = new BackgroundWorker();
        /// <summary>
        /// True from the start of a run until completion or Stop; together with m_bw.IsBusy it
        /// blocks a second start.
        /// </summary>
        private bool is_computing;
        /// <summary>
        /// Selected index of cbxUnitOpts (0 metric tonnes, 1 kilograms, 2 grams) in designer order;
        /// it is passed with every run, even when the unit controls are hidden.
        /// </summary>
        private int unitOpts;
        /// <summary>
        /// Chart of the plot window made for the latest run; it travels to the computation in
        /// MassLoadingArgument.Chart.
        /// </summary>
        private EFDCChart m_chart;
        private frmPlotTS m_frm;

        /// <summary>
        /// BindConstituent must run before SetValues, because SetValues selects the first
        /// constituent and that selection needs bound items.
        /// </summary>
        public frmMassLoading(Form parent, Model model) 
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;

            this.BindConstituent(model);
            this.SetValues();

            // Tag 0 puts btnOK_Click in its start branch.
            this.btnOK.Tag = 0;

            m_bw.WorkerReportsProgress = true;
            m_bw.WorkerSupportsCancellation = true;
            m_bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            m_bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            m_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // The model's string form is added to the title so windows for different models can be
            // told apart.
            Text += string.Format(" ({0})", model);
        }

        /// <summary>
        /// The unit choice is shown only for the mass constituents listed in the first group. Water
        /// (VelFlow) and every other case hide it.
        /// </summary>
        private void ShowUnitOptions(Parameters parId)
        {
            bool show = false;

            switch (parId)
            {
                case Parameters.Salinity:
                case Parameters.Temperature:
                case Parameters.Dye:
                case Parameters.TSS:
                case Parameters.SED:
                case Parameters.SND:
                case Parameters.Toxics:

                case Parameters.WaterQuality:
                case Parameters.NH4:
                case Parameters.NO2:
                case Parameters.NO3:
                case Parameters.HST2:
                case Parameters.PO4:
                case Parameters.H2PO4:
                case Parameters.HPO4:
                case Parameters.PO4Ti:
                case Parameters.SUU:
                case Parameters.SAA:
                case Parameters.SBA:
                case Parameters.SUUSI:
                case Parameters.SUUN:
                case Parameters.SUUP:
                case Parameters.SAAN:
                case Parameters.SAAP:
                case Parameters.SBAN:
                case Parameters.SBAP:
                case Parameters.NCBN:
                case Parameters.COD:
                case Parameters.COMBSED:
                    show = true;
                    break;
                case Parameters.VelFlow:
                    break;
                case Parameters.PMC:
                    break;
                case Parameters.CHL:
                    break;
                case Parameters.BODC:
                    break;
                case Parameters.BODN:
                    break;
                case Parameters.BODP:
                    break;
                case Parameters.BODS:
                    break;
                case Parameters.POBS:
                    break;
                case Parameters.PON:
                    break;
                case Parameters.POC:
                    break;

                default:
                    break;
            }

            cbxUnitOpts.Visible = show;
            lblUnitOpts.Visible = show;
        }

        /// <summary>
        /// When the model is non-null, Water is always first, so index 0 selects it; each other
        /// entry appears only if its module is on. A null model leaves the list empty.
        /// </summary>
        private void BindConstituent(Model model)
        {
            List<ComboboxItem> list = new List<ComboboxItem>();

            if (model != null)
            {
                list.Add(new ComboboxItem("Water", Parameters.VelFlow));
                if (model.IsSalinityOn)
                    list.Add(new ComboboxItem("Salinity", Parameters.Salinity));
                if (model.IsTemperatureOn)
                    list.Add(new ComboboxItem("Temperature", Parameters.Temperature));
                if (model.TracerModule.Enabled)
                    list.Add(new ComboboxItem("Tracer", Parameters.Dye));
                if (model.IsSedimentOn)
                    list.Add(new ComboboxItem("Total Suspended Sediments", Parameters.TSS));
                // Cohesive sediments are listed when either the SedZLJ or the cohesive part of
                // SedOrg is enabled.
                if ((model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled))
                    list.Add(new ComboboxItem("Cohesive Sediments", Parameters.SED));
                if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
                    list.Add(new ComboboxItem("Non-cohesive Sediments", Parameters.SND));
                if (model.ChemFate.Enabled)
                    list.Add(new ComboboxItem("Chemical Fate and Transport", Parameters.Toxics));
                if (model.IsWaterQualityOn)
                    list.Add(new ComboboxItem("Eutrophication", Parameters.WaterQuality));
            }

            cbxParam.DataSource = list;
        }

        /// <summary>
        /// The time boxes get the run's start and end times with four decimals, and the user may
        /// then narrow them.
        /// </summary>
        private void SetValues()
        {
            if (m_model != null)
            {
                double t1 = m_model.JsonInputData.RunControl.Timing.StartTime;
                double t2 = m_model.JsonInputData.RunControl.Timing.EndTime;

                txtTimeBegin.Text = string.Format("{0:F4}", t1);
                txtTimeEnd.Text = string.Format("{0:F4}", t2);

                if (cbxParam.Items.Count > 0)
                    cbxParam.SelectedIndex = 0;

                cbxUnitOpts.SelectedIndex = 0; //MT
            }
        }

        /// <summary>
        /// Rebinds the class list for the chosen constituent, and count becomes the upper bound of
        /// the class spinner. Water, Salinity, Temperature and TSS have no classes, so count stays
        /// 0.
        /// </summary>
        private void cbxParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem item = (ComboboxItem)cbxParam.SelectedItem;
            Parameters parId = (Parameters)item.Value;
            int count = 0;

            switch (parId)
            {
                case Parameters.Dye:
                    count = m_model.TracerModule.ClassCount;
                    cbxClass.DataSource = new BindingSource(m_model.TracerModule.Classes, null);
                    break;

                case Parameters.SED:
                    count = m_model.NSED;
                    // The sediment classes hold cohesive classes first, then non-cohesive ones.
                    // With NSED 2 and NSND 3, Take(2) gives classes 0 and 1 here and Skip(2) gives
                    // classes 2 to 4 below.
                    cbxClass.DataSource = new BindingSource(m_model.SedimentModule.Classes.Take(m_model.NSED), null);
                    break;

                case Parameters.SND:
                    count = m_model.NSND;
                    cbxClass.DataSource = new BindingSource(m_model.SedimentModule.Classes.Skip(m_model.NSED), null);
                    break;

                case Parameters.Toxics:
                    count = m_model.ChemFate.ClassCount;
                    cbxClass.DataSource = new BindingSource(m_model.ChemFate.Classes, null);
                    break;

                case Parameters.WaterQuality:
                    // For eutrophication, the class list holds the water-quality parameters
                    // themselves rather than numbered classes.
                    var pars = m_model.Parameters.GetQuatities(Group.Eutrophication, Parameter.VIEW_2DH);
                    List<Parameter> filtered = new List<Parameter>();
                    int i = 0;
                    foreach (var p in pars) { 
                        if (i < 19)  //skip duplicate Class 1 values for NH4 to TSSED
                            filtered.Add(p);
                        else if ((p.ID == Parameters.PO4Ti) || (p.ID == Parameters.COD) || (p.ID == Parameters.COMBSED))
                            filtered.Add(p);
                        i++;
                    };
                    // count comes from the filtered list, so the spinner maximum matches the combo
                    // items.
                    cbxClass.DataSource = filtered;
                    count = filtered.Count;
                    break;

                default:
                    break;
            }

            // Setting Value to 1 fires nudClass_ValueChanged, which selects the first class item.
            // The label then shows the total, such as "/5".
            if (count > 0)
            {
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
                // The spinner keeps its old value while hidden, and btnOK_Click still reads it as
                // the class id.
                cbxClass.Visible = false;
                label13.Visible = false;
                label4.Visible = false;
                nudClass.Visible = false;
            }

            ShowUnitOptions(parId);
        }

        /// <summary>
        /// Turns the 1-based spinner value into a 0-based combo index. The combo handler is
        /// detached so that the combo does not write back to the spinner, and an index the combo
        /// rejects is ignored.
        /// </summary>
        private void nudClass_ValueChanged(object sender, EventArgs e)
        {
            cbxClass.SelectedIndexChanged -= cbxClass_SelectedIndexChanged;
            try
            {
                int i = (int)nudClass.Value - 1;
                cbxClass.SelectedIndex = i;
            }
            catch { }

            cbxClass.SelectedIndexChanged += cbxClass_SelectedIndexChanged;
        }

        /// <summary>
        /// Turns the combo index back into the spinner value. With no selection the index is -1, so
        /// the value would be 0, below the minimum of 1; the resulting exception is caught and the
        /// spinner keeps its value.
        /// </summary>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            nudClass.ValueChanged -= nudClass_ValueChanged;

            try
            {
                int i = cbxClass.SelectedIndex + 1;
                nudClass.Value = i;
            }
            catch { }

            nudClass.ValueChanged += nudClass_ValueChanged;
        }

        /// <summary>
        /// UserState is used as a format string with the percentage as {0}. For example "Loading
        /// {0}%" with 40 gives "Loading 40%", and a null state clears the label.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string str = (string)e.UserState;
            int pn = e.ProgressPercentage;

            toolStripProgressBar1.Value = pn;
            toolStripStatusLabel1.Text = str == null ? "" : String.Format(str, pn);
        }

        /// <summary>
        /// Cancellation is checked first, then an error; only a run that finished normally has its
        /// report saved and shown. In every case the form then goes back to idle, as the Stop
        /// branch does.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                toolStripStatusLabel1.Text = "Computing Mass Loading Canceled!";
            }
            else if (e.Error != null)
            {
                toolStripStatusLabel1.Text = "Error: " + e.Error.Message;
            }
            else if (e.Result != null)
            {
                var tag = e.Result.ToString();

                PostComputeMassLoading(tag);

                toolStripStatusLabel1.Text = "Complete Computing Mass Balance";
            }
            else
            {
                toolStripStatusLabel1.Text = "";
            }

            is_computing = false;
            btnOK.Text = "Compute";
            btnCancel.Enabled = true;
            m_bw.CancelAsync();
            btnOK.Tag = 0;
            toolStripProgressBar1.Visible = false;
            Cursor = DefaultCursor;
        }

        /// <summary>
        /// Writes the report to FileName, which btnOK_Click set before the run, and opens it as a
        /// child window of the main form, registered with the model. A failure to write or to show
        /// is reported with the file name.
        /// </summary>
        private void PostComputeMassLoading(string report)
        { 
            try
            {
                using (var str = new StreamWriter(FileName))
                {
                    str.Write(report);
                    var frm = new frmReport(string.Format("Mass Loading ({0})", m_model), report, "");
                    frm.Size = new Size(649, 610);
                    frm.MdiParent = m_parent;
                    m_model.AddObject(frm);
                    this.Cursor = this.DefaultCursor;
                    Utilities.SetControlCenter(this, frm);
                    frm.Show();
                }   
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The worker and the DoWork arguments are passed to the
        /// computation, and the report string it returns becomes e.Result for
        /// bw_RunWorkerCompleted.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var ag = (MassLoadingArgument)e.Argument;
            string rpt = MassLoading.ComputeMassLoading(ag.Model, ag, m_bw, e);
            e.Result = rpt;
        }

        /// <summary>
        /// Tag 0 starts a run and Tag 1 stops it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //Start summary and plot of extracted results
            if ((int)btnOK.Tag == 0)
            {
                if (m_model == null) return;

                ComboboxItem item = (ComboboxItem)cbxParam.SelectedItem;
                if (item == null) return;

                Parameters parId = (Parameters)item.Value;

                this.Cursor = Cursors.WaitCursor;

                // The run-control times are the defaults, and a box's text replaces one only if it
                // parses. Text such as "abc" in the begin box keeps StartTime.
                double t1 = m_model.JsonInputData.RunControl.Timing.StartTime;
                double t2 = m_model.JsonInputData.RunControl.Timing.EndTime;

                double v;
                if (double.TryParse(txtTimeBegin.Text, out v)) t1 = v;
                if (double.TryParse(txtTimeEnd.Text, out v)) t2 = v;

                // Each run makes a new plot window and chart, kept hidden and registered with the
                // model.
                m_frm = new frmPlotTS(m_parent, m_model);
                m_chart = m_frm.EFDC_Chart;

                //remember this to allow later zoom using the Zoom UI
                var parentFrm = m_parent as frmMain;
                parentFrm.SetEventPlotEEChart(m_frm);

                // The bottom axis shows time in days.
                var bottomAxis = new ChartAxis(m_chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
                m_chart.BottomAxis = bottomAxis;

                m_frm.Visible = false;
                m_model.AddObject(m_frm);

                int classId = (int)nudClass.Value;

                // For eutrophication, the chosen list item gives the real parameter id and the
                // class id becomes 0. Other constituents pass the spinner's 1-based class.
                if (parId == Parameters.WaterQuality)
                {
                    parId = ((Parameter)cbxClass.SelectedItem).ID;
                    classId = 0;
                }

                MassLoadingArgument ag = new MassLoadingArgument
                {
                    Model = m_model,
                    ParId = parId,
                    ClassId = classId,   
                    Time1 = t1,
                    Time2 = t2,
                    UnitOpts = unitOpts,
                    Chart = m_chart,
                };

                // Tag becomes 1 before the busy check below. If the worker is still busy, no run
                // starts, yet the next click takes the Stop branch.
                btnOK.Tag = 1;
                toolStripProgressBar1.Visible = true;

                // Makes sure the analysis folder exists before the report file is written there.
                FolderEE.CheckFolder(m_model.AnalysisPath, "", true);

                // The file name is fixed, so each run overwrites the previous report.
                FileName = Path.Combine(m_model.AnalysisPath, "Mass_Loading.htm");

                if (!is_computing && !m_bw.IsBusy)
                {
                    is_computing = true;
                    btnOK.Text = "Stop";
                    btnCancel.Enabled = false;
                    m_bw.RunWorkerAsync(ag);
                }
            }
            else
            {
                // CancelAsync only asks the worker to stop. bw_RunWorkerCompleted still runs
                // afterwards and resets the same controls again.
                is_computing = false;
                m_bw.CancelAsync();
                btnOK.Tag = 0;
                btnOK.Text = "Compute";
                toolStripProgressBar1.Visible = false;
                Cursor = DefaultCursor;
            }
        }

        /// <summary>
        /// Only requests cancellation and does not wait, so closing goes on while the worker winds
        /// down.
        /// </summary>
        private void frmMassLoading_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bw.IsBusy)
            {
                m_bw.CancelAsync();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cbxUnitOpts_SelectedIndexChanged(object sender, EventArgs e)
        {
            unitOpts = cbxUnitOpts.SelectedIndex;
        }

        /// <summary>
        /// Sizes the status bar panel to the form's font height.
        /// </summary>
        private void frmMassLoading_Load(object sender, EventArgs e)
        {
            CommonLib.SetStatusBarSize(panel1, statusStrip, FontHeight);
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The items typed into cbxParam here are replaced when BindConstituent
        /// sets DataSource. The order of the cbxUnitOpts items decides what each unitOpts index
        /// means.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.groupBox1 = new GroupBox();
            this.cbxUnitOpts = new ComboBox();
            this.lblUnitOpts = new Label();
            this.cbxClass = new ComboBox();
            this.label13 = new Label();
            this.nudClass = new NumericUpDown();
            this.cbxParam = new ComboBox();
            this.txtTimeEnd = new TextBox();
            this.label4 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtTimeBegin = new TextBox();
            this.label1 = new Label();
            this.statusStrip = new StatusStrip();
            this.toolStripStatusLabel = new ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.panel1 = new Panel();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.nudClass)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(449, 177);
            this.btnCancel.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 27);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(336, 177);
            this.btnOK.Margin = new Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(88, 27);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "Compute";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxUnitOpts);
            this.groupBox1.Controls.Add(this.lblUnitOpts);
            this.groupBox1.Controls.Add(this.cbxClass);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.nudClass);
            this.groupBox1.Controls.Add(this.cbxParam);
            this.groupBox1.Controls.Add(this.txtTimeEnd);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtTimeBegin);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(12, 13);
            this.groupBox1.Margin = new Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4, 3, 4, 3);
            this.groupBox1.Size = new Size(525, 157);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Flow Boundaries Mass Loading";
            // 
            // cbxUnitOpts
            // 
            this.cbxUnitOpts.FormattingEnabled = true;
            this.cbxUnitOpts.Items.AddRange(new object[] {
            "Metric Tonnes (MT)",
            "Kilograms (kg)",
            "Grams (g)"});
            this.cbxUnitOpts.Location = new Point(159, 119);
            this.cbxUnitOpts.Margin = new Padding(2);
            this.cbxUnitOpts.Name = "cbxUnitOpts";
            this.cbxUnitOpts.Size = new Size(129, 23);
            this.cbxUnitOpts.TabIndex = 15;
            this.cbxUnitOpts.SelectedIndexChanged += new EventHandler(this.cbxUnitOpts_SelectedIndexChanged);
            // 
            // lblUnitOpts
            // 
            this.lblUnitOpts.Location = new Point(14, 119);
            this.lblUnitOpts.Margin = new Padding(2, 0, 2, 0);
            this.lblUnitOpts.Name = "lblUnitOpts";
            this.lblUnitOpts.Size = new Size(140, 23);
            this.lblUnitOpts.TabIndex = 14;
            this.lblUnitOpts.Text = "Unit Options:";
            this.lblUnitOpts.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new Point(350, 83);
            this.cbxClass.Margin = new Padding(2);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new Size(168, 23);
            this.cbxClass.TabIndex = 13;
            this.cbxClass.SelectedIndexChanged += new EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.Location = new Point(270, 83);
            this.label13.Margin = new Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new Size(76, 23);
            this.label13.TabIndex = 12;
            this.label13.Text = "label13";
            this.label13.TextAlign = ContentAlignment.MiddleRight;
            // 
            // nudClass
            // 
            this.nudClass.Location = new Point(159, 84);
            this.nudClass.Margin = new Padding(2);
            this.nudClass.Name = "nudClass";
            this.nudClass.Size = new Size(49, 23);
            this.nudClass.TabIndex = 11;
            this.nudClass.ValueChanged += new EventHandler(this.nudClass_ValueChanged);
            // 
            // cbxParam
            // 
            this.cbxParam.FormattingEnabled = true;
            this.cbxParam.Items.AddRange(new object[] {
            "Water",
            "Salinity",
            "Temperature",
            "Tracer",
            "Total Sediments",
            "Cohesive Sediments",
            "Non-cohesive Sediments",
            "Chemical Fate and Transport",
            "Eutrophication"});
            this.cbxParam.Location = new Point(159, 53);
            this.cbxParam.Margin = new Padding(2);
            this.cbxParam.Name = "cbxParam";
            this.cbxParam.Size = new Size(360, 23);
            this.cbxParam.TabIndex = 10;
            this.cbxParam.SelectedIndexChanged += new EventHandler(this.cbxParam_SelectedIndexChanged);
            // 
            // txtTimeEnd
            // 
            this.txtTimeEnd.Location = new Point(430, 24);
            this.txtTimeEnd.Margin = new Padding(4, 3, 4, 3);
            this.txtTimeEnd.Name = "txtTimeEnd";
            this.txtTimeEnd.Size = new Size(88, 23);
            this.txtTimeEnd.TabIndex = 7;
            this.txtTimeEnd.Text = "0";
            // 
            // label4
            // 
            this.label4.Location = new Point(80, 84);
            this.label4.Margin = new Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(75, 23);
            this.label4.TabIndex = 4;
            this.label4.Text = "Class:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new Point(42, 53);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(113, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Constituent:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new Point(254, 24);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(173, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "End Time (days):";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTimeBegin
            // 
            this.txtTimeBegin.Location = new Point(159, 24);
            this.txtTimeBegin.Margin = new Padding(4, 3, 4, 3);
            this.txtTimeBegin.Name = "txtTimeBegin";
            this.txtTimeBegin.Size = new Size(88, 23);
            this.txtTimeBegin.TabIndex = 3;
            this.txtTimeBegin.Text = "0";
            // 
            // label1
            // 
            this.label1.Location = new Point(10, 24);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(145, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Begin Time (days):";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new Size(20, 20);
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new Point(0, 2);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new Padding(1, 0, 16, 0);
            this.statusStrip.Size = new Size(551, 26);
            this.statusStrip.TabIndex = 59;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new Size(42, 21);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(280, 21);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(210, 20);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 210);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(551, 28);
            this.panel1.TabIndex = 60;
            // 
            // frmMassLoading
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(551, 238);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMassLoading";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Mass Loading";
            this.FormClosing += new FormClosingEventHandler(this.frmMassLoading_FormClosing);
            this.Load += new EventHandler(this.frmMassLoading_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.nudClass)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox1;
        private ComboBox cbxClass;
        /// <summary>
        /// Shows the class total as "/count" next to the class combo, and is hidden when the
        /// constituent has no classes.
        /// </summary>
        private Label label13;
        private NumericUpDown nudClass;
        private ComboBox cbxParam;
        private TextBox txtTimeEnd;
        private Label label4;
        private Label label2;
        private Label label3;
        private TextBox txtTimeBegin;
        private Label label1;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        /// <summary>
        /// Status text set by progress, completion and errors.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ComboBox cbxUnitOpts;
        private Label lblUnitOpts;
        private Panel panel1;
    }
}
