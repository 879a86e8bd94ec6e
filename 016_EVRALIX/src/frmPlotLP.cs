/*
 * Shows a longitudinal profile: the value of one or more model parameters at a chain of grid
 * cells, plotted against each cell's distance along the chain, for one time step.
 * LongitudinalProfiles builds or reuses one chart series per valid profile and sets its axes,
 * units and titles. After that, TSUpdateTime only refills the points for a new time. The time
 * control drives redraws through TimeScroll or UpdateTimeInput, then UpdateTime, then
 * TSUpdateTime, with the bloading flag and m_timeId blocking re-entry and repeat draws.
 * ReadIniFile rebuilds profiles and the selected-cell list from a layout file and then draws;
 * WriteIniFile writes the same keys back, and btnGraphics_Click exports an image with an optional
 * layout and data file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using EVRALIX.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.OpenGL;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX
{
    /// <summary>
    /// Longitudinal-profile form built on the time-series plot form; it reuses the inherited chart
    /// EEChart1, the legend box and the time control, and implements the time-update interface so a
    /// shared time source can move it.
    /// </summary>
    public class frmPlotLP : frmPlotTS, IFormTimeUpdater
    {
        /// <summary>
        /// Cells whose values are extracted. ReadIniFile fills it in the order of the first
        /// profile's cell profiles and skips cells that are null, so entry k of the extracted data
        /// belongs to the k-th non-null cell.
        /// </summary>
        private List<Cell> m_selcells = null;  

        #region Public Properties
        /// <summary>
        /// Hands out and replaces the list itself, not a copy; a new list is what the next
        /// extraction in LongitudinalProfiles or TSUpdateTime uses.
        /// </summary>
        public List<Cell> Selcells
        {
            get { return m_selcells; }
            set { m_selcells = value; }
        }
        #endregion

        #region Public Fields
        public bool showLPOpt = false;
        #endregion

        #region Private Fields
        /// <summary>
        /// Index of the last time step drawn from a scroll; it starts at -1 so the first scroll to
        /// any index redraws, and UpdateTime resyncs it after moving the control.
        /// </summary>
        private int m_timeId = -1;
        /// <summary>
        /// Step indices passed to BuildTimeSeries by LongitudinalProfiles (m_nextTime by ref);
        /// TSUpdateTime declares locals with the same names, so it leaves these fields alone.
        /// </summary>
        private int m_time, m_nextTime;
        /// <summary>
        /// True only while UpdateTime moves the time control, so a TimeScroll raised by that move
        /// returns at once instead of calling UpdateTime again.
        /// </summary>
        public bool bloading = false;
        #endregion

        #region Protected Fields
        /// <summary>
        /// Diagnostics singleton linked to this form's status label and progress bar; scroll-driven
        /// redraws pass it on so progress text shows here.
        /// </summary>
        protected IODiagnostic m_diag;
        #endregion

        #region Public Events
        public event EventHandler OnPlotLProfiles = null;
        #endregion

        #region Public Constructors
        /// <summary>
        /// The manager is stored here because the base constructor only takes the parent and the
        /// model. Chart type, layout filter, default data file name and an empty time-frame list
        /// are set before the diagnostics are linked.
        /// </summary>
        public frmPlotLP(Form parent, EFDC.Model model, ModelManager manager)
                : base(parent, model)
        {
            this.m_manager = manager;
            this.m_type = ChartType.LongitudinalProfile;
            this.LayoutFilter = "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
            this.EEChart1.ChartType = (int)this.m_type;
            this.EEChart1.FileName = "LP_Data.dat";
            TimeFrames = new List<TimeFrame>();

            this.EEChart1.ChartType = (int)this.m_type;
            this.EEChart1.Invalidate();

            // Linking the singleton to this form's status strip makes its SetText and Done calls
            // report on this window.
            m_diag = IODiagnostic.Instance; m_diag.LinkToForm(this, statusStrip1, tsslStatus, toolStripProgressBar1.ProgressBar);
            // Caption comes from ToString, which adds the run ID only when a model is present.
            this.Text = this.ToString();
            this.LayoutFilter = "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";

            // Any failure while building the icon path or reading the icon is swallowed, so the
            // form keeps its default icon.
            try
            {
                string icoPath = System.IO.Path.Combine(Application.StartupPath + string.Format(@"/Images/{0}.ico", 201));
                if (System.IO.File.Exists(icoPath))
                {
                    this.Icon = new System.Drawing.Icon(icoPath);
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Replaces the base prefix with the fixed text LP_.
        /// </summary>
        protected override string ExportNamePrefix
        {
            get
            {
                return "LP_";
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The time control is made visible before the base load runs. It is then bound to the
        /// manager's time array at index 0 and given the model's base date. TimeScroll and the
        /// chart key handler are hooked only after that setup.
        /// </summary>
        protected override void frm_PlotTimeSeries_Load(object sender, EventArgs e)
        {
            this.timeControl1.Visible = true;
            base.frm_PlotTimeSeries_Load(sender, e);
            this.timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray, 0);

            if (this.m_model != null)
            {
                this.timeControl1.BaseDate = this.m_model.Timing.DateBase;
            }
            this.timeControl1.TimeScroll += new EventHandler(timeControl1_TimeScroll);
            this.EEChart1.PreviewKeyDown += new PreviewKeyDownEventHandler(EEChart1_PreviewKeyDown);
        }

        /// <summary>
        /// Overrides the base close handler with an empty body, so nothing the base handler does on
        /// close runs for this form.
        /// </summary>
        protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Only repaints the legend box; the base paint handler is not called from here.
        /// </summary>
        public override void EEChart1_Paint(object sender, PaintEventArgs e)
        {
            this.picLegend.Invalidate();
        }

        #region Public Methods
        /// <summary>
        /// Entry point for a shared time change: global is passed as true, so UpdateTime ignores
        /// the call unless the control is in global mode. The play flag goes into UpdateTime's
        /// third parameter.
        /// </summary>
        public void UpdateTimeInput(DateTime tDatetime, bool play)
        {
            UpdateTime(true, tDatetime, play);
        }

        #endregion

        #region Private Events

        #endregion
        #region Public Methods

        #region IFormTimeUpdater members
        /// <summary>
        /// show=true gives a fixed dialog border with the time control and status strip visible;
        /// show=false removes the border and hides both.
        /// </summary>
        public void ChangeFormStyle(bool show)
        {
            this.FormBorderStyle = show ? System.Windows.Forms.FormBorderStyle.FixedDialog : System.Windows.Forms.FormBorderStyle.None;
            this.timeControl1.Visible = show;
            this.statusStrip1.Visible = show;
        }
        /// <summary>
        /// In global mode the control is rebound to the manager's shared array at the manager's
        /// current index; otherwise CloneTimeArray gets the same manager, array and index, so local
        /// stepping starts where the shared time stands.
        /// </summary>
        public void timeControl1_GlobalCheck(object sender, EventArgs e)
        {
            if (this.timeControl1.UseGlobal)
            {
                int tindex = this.m_manager.TimeIndex;
                this.timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray, tindex);
            }
            else
            {
                if (this.m_manager != null)
                {
                    int tIndex = m_manager.TimeIndex;
                    this.timeControl1.CloneTimeArray(this.m_manager, this.m_manager.TimeArray, tIndex);
                }
            }
        }

        /// <summary>
        /// Local scroll handler: ignored while UpdateTime itself moves the control, and it redraws
        /// only when the index differs from the last drawn step. It passes global=false so
        /// UpdateTime's global-mode check cannot stop it.
        /// </summary>
        public override void timeControl1_TimeScroll(object sender, EventArgs e)
        {
            if (!this.bloading)
            {
                DateTime dtm = this.timeControl1.Value;
                if (this.timeControl1.Index != m_timeId)
                {
                    m_timeId = this.timeControl1.Index;
                    UpdateTime(false, dtm, false, m_diag);
                }
            }
        }
        #endregion

        #region Specific Methods for LP
        /// <summary>
        /// Opens the longitudinal-profile shortcut help page; any error is written to the console
        /// with the model error prefix instead of being raised.
        /// </summary>
        protected override void LoadShortcutKey()
        {
            try
            {
                string headerText = "Shortcut keys in Longitudinal Profile";
                EVRALIX.Controls.frmReport.ShowShortcutKeys(m_parent, @"HelpLP.htm", headerText);
            }
            catch (Exception Ex)
            {
                Console.WriteLine(EFDC.Constants.ErrorPrefix + Ex.Message);
            }
        }
        /// <summary>
        /// Moves the form to a date and redraws. A global call is dropped when the control is not
        /// in global mode, and nothing happens without a model. The date becomes days since the
        /// model base date, e.g. base plus 2.5 days gives 2.5.
        /// </summary>
        public void UpdateTime(bool global, DateTime timeValue, bool UpdateAxis = false, IODiagnostic diag = null)
        {
            if ((global && !timeControl1.UseGlobal) || this.m_model == null)
            {
                return;
            }
            double time = timeValue.Subtract(this.m_model.Timing.DateBase).TotalDays;

            double tolerance = m_model.Manager.TimeArray.Tolerance;
            // The comparer uses the manager's time tolerance, so times within that tolerance of
            // each other count as equal.
            Common.TimeSeries.TimeComparer comparer = new Common.TimeSeries.TimeComparer(tolerance);

            // Compare returning -1 is taken as earlier-than. A request before the first result
            // time or after the last is ignored, e.g. results spanning days 0 to 10 and a request
            // for 10.5. With no result times this check is skipped.
            if (this.m_model.Results.Times != null)
            {
                if (comparer.Compare(time, this.m_model.Results.Times[0]) == -1 || comparer.Compare(this.m_model.Results.Times[this.m_model.Results.Times.Length - 1], time) == -1)
                {
                    return;
                }
            }
            // Set before SetTime so the TimeScroll that the move can raise is ignored.
            this.bloading = true;

            if (this.timeControl1.UseGlobal)
            {
                this.timeControl1.SetTime(timeValue);
            }
            m_timeId = timeControl1.TimeArray.Index;
            // The day value is read back from the control, so the drawn step is the control's own
            // step and not the raw request.
            time = this.timeControl1.GetTime(this.m_model.Timing.DateBase);

            // Cleared before drawing so later user scrolls are handled again.
            this.bloading = false;

            // Time frames are updated before the chart so both show the same time.
            UpdateTimeFrames(global, time);

            // Callers that give no diagnostics get the singleton, relinked to this form.
            if (diag == null)
            {
                diag = IODiagnostic.Instance; diag.LinkToForm(this, statusStrip1, tsslStatus, toolStripProgressBar1.ProgressBar);
            }

            // Update chart
            TSUpdateTime(time, diag);
        }//UpdateTime()

        /// <summary>
        /// Builds the chart from scratch, or reuses series while a layout is loading, with one
        /// series per valid profile. It sets series titles, Y axes and units, fills points from
        /// extracted data, and sets the legend subtitle from iOpt: 1 column, 2 row, anything else
        /// specified IJ.
        /// </summary>
        public void LongitudinalProfiles(EFDC.Model model, EE.EFDCChart chart
                                         , List<Cell> m_selcells, double time, int iOpt, int ij, IODiagnostic diag = null)
        {
            if (chart.ValidProfiles == null) return;

            bool bProfilesLoaded = false;
            chart.BottomAxis.Title.Text = "Distance";
            // Start value only; each profile overwrites m_time with the index that GetTimes finds
            // for its own parameter.
            m_time = this.m_manager.TimeIndex;
            m_nextTime = m_time;

            string lyrDesc = "";

            if (diag != null) diag.SetText("Loading data...");
            ChartAxis XAxis = chart.PrimaryXAxis();
            // Distances start at zero; the first valid cell also gets an extra point at 0.0 below.
            XAxis.MinView = 0.0;

            EFDC_Layer refProfile = null;
            bool isDifferentUnitSystem = false;

            Units[] unit_option = null;
            Units[] unit_option_first = null;
            Units unit_viewLayer_first = new UnitDimensionless();
            Units unit_viewLayer = new UnitDimensionless();

            const int TOXIC_WC = (int)EVRALIX.Common.Enums.Parameters.TOX1;//# (1009)
            const int TOXIC_BED = (int)EVRALIX.Common.Enums.Parameters.TOX1_BED;//# (1317)
            EFDC.Parameter.Parameter param = null;
            #region with ViewLayer
            // Setting YAxis and YQuantity
            if (chart.Profiles != null && chart.Profiles.Count > 1)
            {

                // With more than one profile, the first profile's parameter and unit are the
                // reference that every other profile is compared with.
                refProfile = chart.Profiles[0].ViewLayer as EFDC_Layer;
                param = refProfile.Parameter;

                // Starts from the parameter's own units; the toxic, biota and biota-density
                // branches replace the array through their out argument with units for the chosen
                // option.
                unit_option_first = param.Units;

                if ((int)param.ID == TOXIC_WC)
                {
                    lyrDesc = EFDC.Parameter.ToxicWC.GetToxOpt(refProfile.ToxicOption, out unit_option_first);
                }
                else if ((int)param.ID == TOXIC_BED)
                {
                    lyrDesc = EFDC.Parameter.ToxicBed.GetToxOpt(refProfile.ToxicOption, out unit_option_first);
                }
                else if ((int)param.ID == (int)Parameters.WC_BIOTA)
                {
                    EFDC.Parameter.WaterQuality.Biota.GetUnits((WQBioUnitOptions)refProfile.WQOption, out unit_option_first);

                }
                else if ((int)param.ID == (int)Parameters.WC_BIO_AVAIL)
                {
                    EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((WQBioUnitOptions)refProfile.WQOption, out unit_option_first);

                }
                // A unit is picked by the parameter's UnitSystem index only when the array has
                // more than one entry, e.g. two entries and UnitSystem 1 give the second. A null
                // or single-entry array gives null, and the abbreviation check then does not
                // apply.
                unit_viewLayer_first = unit_option_first != null && unit_option_first.Length > 1 ? unit_option_first[(int)param.UnitSystem] : null;

                foreach (ChartProfile prInfo in chart.Profiles)
                {
                    EFDC_Layer viewLayerTemp = (EFDC_Layer)prInfo.ViewLayer;
                    // 1830 : WC_BIOTA, 1768 : WC_BIO_AVAIL
                    if ((int)viewLayerTemp.Parameter.ID == TOXIC_WC)
                    {
                        EVRALIX.EFDC.Parameter.ToxicWC.GetToxOpt(viewLayerTemp.ToxicOption, out unit_option);
                    }
                    else if ((int)viewLayerTemp.Parameter.ID == TOXIC_BED)
                    {
                        EVRALIX.EFDC.Parameter.ToxicBed.GetToxOpt(viewLayerTemp.ToxicOption, out unit_option);
                    }
                    else if ((int)viewLayerTemp.Parameter.ID == (int)Parameters.WC_BIOTA)
                    {
                        EFDC.Parameter.WaterQuality.Biota.GetUnits((WQBioUnitOptions)viewLayerTemp.WQOption, out unit_option);
                    }
                    else if ((int)viewLayerTemp.Parameter.ID == (int)Parameters.WC_BIO_AVAIL)
                    {
                        EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((WQBioUnitOptions)viewLayerTemp.WQOption, out unit_option);
                    }
                    else
                    {
                        unit_option = viewLayerTemp.Parameter.Units;
                    }
                    unit_viewLayer = unit_option != null && unit_option.Length > 1 ? unit_option[(int)viewLayerTemp.Parameter.UnitSystem] : null;

                    // The first profile with a different parameter ID, or with both units known
                    // and different abbreviations, sets the flag and ends the scan; these profiles
                    // later get right-hand axes.
                    if (viewLayerTemp.Parameter.ID != param.ID
                        || (unit_viewLayer_first != null && unit_viewLayer != null && unit_viewLayer.Abbr != unit_viewLayer_first.Abbr))
                    {
                        isDifferentUnitSystem = true;
                        break;
                    }

                }
            }
            #endregion
            // Wait cursor from here until the default cursor is restored at the end of the method.
            Cursor = Cursors.WaitCursor;
            // ReadIniFile sets IsSettingLoaded around its call. A fresh draw clears every series
            // and makes new ones, while a layout load looks up the existing series by profile ID
            // and makes a new one only when none is found.
            bool isLoaded = chart.IsSettingLoaded;
            if (!isLoaded)
            {
                chart.Series.Clear();
            }

            ChartProfile profile = null;
            EFDCSeries es = null;
            bool is_new_series = false;

            #region for ValidProfiles
            foreach (ChartProfile cp in chart.ValidProfiles)
            {
                profile = cp;
                is_new_series = false;

                if (!isLoaded)
                {
                    es = new EFDCSeries(chart);
                    es.LayerIdx = profile.ID;
                    is_new_series = true;
                }
                else
                {
                    es = FindSeries(profile.ID);
                }

                if (es == null)
                {
                    es = new EFDCSeries(chart);
                    es.LayerIdx = profile.ID;
                    is_new_series = true;
                }
                // Old points are dropped so a reused series is refilled rather than extended.
                if (es.Points != null) { es.Points.Clear(); }

                #region for new EFDCSeries
                EFDC_Layer layer = profile.ViewLayer as EFDC_Layer;
                es.layer = layer;

                // The layer first takes the profile's text as its name. The series title follows
                // it on a fresh draw, or during a load when entry 4 of the chart's load options is
                // false.
                layer.Name = profile.ToString();

                if (!isLoaded)
                {
                    es.Title = layer.Name;

                }
                else if (isLoaded && chart.LoadLayoutOpts != null && !chart.LoadLayoutOpts[4])
                {
                    es.Title = layer.Name;
                }

                if (diag != null) diag.SetText("Loading Time data...");

                // GetTimes returns the parameter's result times and, through its out argument, the
                // step for the requested time; a negative step becomes 0. Start and next index are
                // equal here, and only data[idx][0][0] of each cell is plotted.
                double[] tt = model.GetTimes(layer.Parameter.ID, time, out m_time);
                m_time = m_time < 0 ? 0 : m_time;
                m_nextTime = m_time;

                float[][][] data = new float[m_selcells.Count][][];
                if (diag != null) diag.isWriteLog = false;
                if (diag != null) diag.SetText(String.Format("Extracting data at {0}...", time));

                #region LOAD DATA
                data = EVRALIX.EEChart.ChartFieldExtraction.BuildTimeSeries(layer.Model, layer, layer.Parameter.ID, m_selcells, tt,
                                                  m_time, ref m_nextTime);
                #endregion
                #region ADD SERIES

                // idx counts only cells that are not null and indexes the extracted data in
                // m_selcells order; idC counts every cell profile. Example with three profiles
                // where the second has no cell: the first gives (0.0, v0) and (RM0, v0), the
                // second adds nothing, the third gives (RM2, v1).
                int idx = 0;
                int idC = 0;
                foreach (CellProfile cInfo in profile.CellProfiles)
                {
                    if (cInfo.cell != null)
                    {
                        Cell c0 = null;
                        c0 = model.Grid.Cell(cInfo.cell.Col, cInfo.cell.Row);
                        double val = 0.0;
                        // With no extracted data, every point gets 0.0.
                        if (data == null || data[0] == null)
                        {
                            val = 0.0;
                        }
                        else
                        {
                            val = (double)data[idx][0][0];
                        }
                        // A cell missing from the grid first gets a point flagged invalid at its
                        // distance; the regular point at the same distance still follows.
                        if (c0 == null)
                        {
                            es.Add((double)((float)cInfo.RM), es.InvalidFlag);
                        }
                        else
                        {
                            if (idC == 0)
                            {
                                es.Add(0.0, val);
                            }
                        }

                        es.Add(cInfo.RM, val);
                        // Declared outside the profile loop, so after the first plotted point,
                        // later profiles also take the labelling branch even when they add no
                        // points.
                        if (!bProfilesLoaded)
                        {
                            bProfilesLoaded = true;
                        }
                        idx++;
                    }
                    idC++;
                }
                #endregion

                // Description and units are rebuilt from this profile's layer, since the reference
                // block above may have left the description of the first profile.
                lyrDesc = "";
                string lyrTime = "";

                #region checkingbProfilesLoaded

                // Description and unit array depend on the parameter type: toxic options, the
                // biota helpers, zooplankton, or by default the parameter description plus " with
                // Ice" when the layer uses ice.
                if (bProfilesLoaded)
                {
                    if ((int)layer.Parameter.ID == TOXIC_WC)
                    {
                        lyrDesc = EFDC.Parameter.ToxicWC.GetToxOpt(layer.ToxicOption, out unit_option);

                    }
                    else if ((int)layer.Parameter.ID == TOXIC_BED)
                    {
                        lyrDesc = EFDC.Parameter.ToxicBed.GetToxOpt(layer.ToxicOption, out unit_option);

                    }
                    else if ((int)layer.Parameter.ID == (int)Parameters.WC_BIOTA)
                    {

                        var info = layer.Request;
                        lyrDesc = EFDC.Parameter.WaterQuality.Biota.GetLyrName(m_model, info);
                        EFDC.Parameter.WaterQuality.Biota.GetUnits((WQBioUnitOptions)layer.WQOption, out unit_option);
                    }
                    else if ((int)layer.Parameter.ID == (int)Parameters.WC_BIO_GFAC)
                    {
                        var info = layer.Request;
                        lyrDesc = EFDC.Parameter.WaterQuality.BiotaGrowthFactor.GetLyrName(m_model, info, true, false, false);
                        unit_option = layer.Parameter.Units;
                    }
                    else if ((int)layer.Parameter.ID == (int)Parameters.WC_BIO_AVAIL)
                    {
                        // 1768
                        lyrDesc = EFDC.Parameter.WaterQuality.BiotaDensity.GetLyrName(m_model, layer.ClassOption);
                        EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((WQBioUnitOptions)layer.WQOption, out unit_option);
                    }
                    else if ((int)layer.Parameter.ID == (int)Parameters.WC_ZOO_PL) // 1010
                    {
                        var info = layer.Request;
                        lyrDesc = EFDC.Parameter.WaterQuality.ZooPL.GetLyrName(m_model, info);
                        unit_option = layer.Parameter.Units;
                    }
                    else
                    {
                        lyrDesc = layer.Parameter.Desc;
                        unit_option = layer.Parameter.Units;
                        lyrDesc = lyrDesc + (layer.UseIce ? " with Ice" : "");
                    }
                    // Same index rule as the reference unit: picked by UnitSystem only when the
                    // array has more than one entry.
                    Units unit_yAxis = unit_option != null && unit_option.Length > 1 ? unit_option[(int)layer.Parameter.UnitSystem] : null;
                    // Axes and units are set on a fresh draw, or during a load when entry 4 of the
                    // load options is false; otherwise the axes read from the layout are kept.
                    bool canChange = !isLoaded || (isLoaded && chart.LoadLayoutOpts != null && !chart.LoadLayoutOpts[4]);

                    if (canChange)
                    {

                        // With mixed units, a series whose parameter object differs from the
                        // reference, or whose known unit abbreviation differs, gets a new
                        // right-hand axis titled with its description. Series that match keep the
                        // Y axis they already have.
                        if (isDifferentUnitSystem && param != null)
                        {
                            if (param != layer.Parameter || (unit_yAxis != null && unit_viewLayer_first != null && unit_yAxis.Abbr != unit_viewLayer_first.Abbr))
                            {
                                es.YDockType = DockStyle.Right;
                                es.YAxis = new ChartAxis(chart, DockStyle.Right, true, lyrDesc);
                                if (!chart.RightAxis.Visible)
                                {
                                    chart.RightAxis.Visible = true;
                                }
                            }
                        }
                        else
                        {
                            // With a single unit, each series gets its own new left-hand axis, and
                            // the chart's left axis is made visible.
                            es.YDockType = DockStyle.Left;
                            es.YAxis = new ChartAxis(chart, DockStyle.Left, true, lyrDesc);
                            if (!chart.LeftAxis.Visible)
                            {
                                chart.LeftAxis.Visible = true;
                            }
                        }

                        es.YQuantity = layer.Parameter;
                        // Two-entry unit pair: entry 0 from unit_option[0], and entry 1 from
                        // unit_option[1], or again from [0] when the array has only one entry.
                        Units[] eSeriesUnits = new Units[] { new UnitLengthMeter(), new UnitLengthMeter() };
                        eSeriesUnits[0].GetUnits(unit_option[0]);
                        eSeriesUnits[1].GetUnits(unit_option[unit_option.Length > 1 ? 1 : 0]);
                        es.YAxis.Units = eSeriesUnits;
                        // Each series gets a bottom axis titled Distance, with a unit pair filled
                        // the same way from unit_option and its quantity set to the model's PX
                        // parameter.
                        es.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Distance");
                        Units[] XAxisUnits = new Units[] { new UnitLengthMeter(), new UnitLengthMeter() };
                        XAxisUnits[0].GetUnits(unit_option[0]);
                        XAxisUnits[1].GetUnits(unit_option[unit_option.Length > 1 ? 1 : 0]);
                        es.XAxis.Units = XAxisUnits;

                        es.XQuantity = model.GetParameter(EVRALIX.Common.Enums.Parameters.PX);
                    }

                    // Only new series are added; a reused series from a loaded layout is already
                    // in the chart.
                    if (!isLoaded | is_new_series)
                    {
                        chart.Add(es);
                    }
                    // The final title and layer name replace the profile text set earlier.
                    lyrDesc = lyrDesc + " (" + lyrTime + ")";
                    layer.Name = lyrDesc;
                    es.Title = lyrDesc;
                }
                else if (is_new_series)
                {
                    chart.Add(es);
                }

                #endregion
                #endregion

            }
            #endregion
            if (diag != null) diag.Done();

            // The auto-export file name is refreshed only when at least one point was plotted.
            if (bProfilesLoaded)
            {
                RefreshAutoExportFileName();
            }

            // A fresh draw rescales the axes and applies the longitudinal-profile chart
            // properties; a layout load does so only when load option 4 is false, passing option 6
            // on.
            if (!isLoaded)
            {
                UpdateAxis(true);
                chart.Set_Properties(TS_General.ChartLP, false, false, false, false, true);
            }
            else if (chart.LoadLayoutOpts != null
                && !chart.LoadLayoutOpts[4])
            {
                UpdateAxis(true, false, chart.LoadLayoutOpts[6]);
            }

            // A time control with no times yet is bound to the manager's array at step 0 and shows
            // its global toggle.
            if (timeControl1.Times == null)
            {
                this.timeControl1.Visible = true;
                this.timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray, 0);
                timeControl1.ShowGlobal = true;
            }

            // The legend subtitle combines the profile kind and the control's time text, e.g. iOpt
            // 2 with IJin 12 gives "Row: J = 12, Time: …".
            string timeStyle = "Time: " + this.timeControl1.ToString();
            chart.Legend.Title.Text = "Legend";
            if (iOpt == 1)
            {
                chart.Legend.SubTitle.Text = String.Format("Col: I = {0}, {1}", model.IJin, timeStyle);
            }
            else if (iOpt == 2)
            {
                chart.Legend.SubTitle.Text = String.Format("Row: J = {0}, {1}", model.IJin, timeStyle);
            }
            else
            {
                chart.Legend.SubTitle.Text = String.Format("Specified IJ, {0}", timeStyle);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns the view layer of the first chart profile whose settings all match the series'
        /// layer: parameter, class, type, WQ and toxic options, DO cutoff, time option and length,
        /// layer option and level. Composite layers must also point at the same base and secondary
        /// models. A null series or no match returns null.
        /// </summary>
        private object ValidLayer(EFDCSeries series)
        {
            bool isValid = false;
            if (series == null) return null;

            for (int i = 0; i < this.EEChart1.Profiles.Count; i++)
            {
                EFDC_Layer viewLayer = (EFDC_Layer)this.EEChart1.Profiles[i].ViewLayer;
                EFDC_Layer layer = series.layer as EFDC_Layer;

                isValid = layer != null
                          && viewLayer.Parameter == layer.Parameter
                          && viewLayer.ClassOption == layer.ClassOption
                          && viewLayer.Type == layer.Type
                          && viewLayer.WQOption == layer.WQOption
                          && viewLayer.ToxicOption == layer.ToxicOption
                          && viewLayer.DOCutoff == layer.DOCutoff
                          && viewLayer.TimeOption == layer.TimeOption
                          && viewLayer.TimeLen == layer.TimeLen
                          && viewLayer.LayerOption == layer.LayerOption
                          && Equals(viewLayer.Level, layer.Level);

                // The level is compared with Equals, so two null levels count as a match.
                if (isValid && viewLayer is CompositeLayer && layer is CompositeLayer)
                {
                    CompositeLayer clayerV = (CompositeLayer)this.EEChart1.Profiles[i].ViewLayer;
                    CompositeLayer clayerM = (CompositeLayer)series.layer;

                    isValid = clayerV.BaseLayer.Model == clayerM.BaseLayer.Model
                              && clayerV.SecondaryLayer.Model == clayerM.SecondaryLayer.Model;
                }

                // The match may come from a different profile with identical settings;
                // TSUpdateTime then uses that profile's composite models.
                if (isValid) return this.EEChart1.Profiles[i].ViewLayer;
            }
            return null;
        }

        /// <summary>
        /// Refreshes the points of the existing series for a new time without rebuilding series,
        /// axes or titles. Profiles with no series or no matching layer are skipped.
        /// </summary>
        public void TSUpdateTime(double time, IODiagnostic diag = null)
        {
            int nc;
            int nSeries = 0;
            if (diag != null) diag.isWriteLog = false;
            if (diag != null) diag.SetText("Loading data...");

            this.m_series = EEChart1.Series;
            if (this.m_series == null) return;
            float[][][] data;

            // Locals that hide the fields of the same name; this redraw leaves the field values
            // alone.
            int m_time = 0; int m_nextTime = 0;
            nSeries = 0;
            foreach (ChartProfile prInfo in EEChart1.ValidProfiles)
            {
                EFDCSeries es = FindSeries(prInfo.ID);

                EFDC_Layer viewLayer = prInfo.ViewLayer as EFDC_Layer;

                if (es != null || viewLayer != null)
                {
                    EFDC.Parameter.Parameter param = viewLayer.Parameter;

                    double[] times = m_model.GetTimes(param.ID);
                    // The step is found with the manager's tolerance, or is 0 when the parameter
                    // has no times; the end index adds the layer's time length, e.g. step 40 with
                    // TimeLen 3 gives 43.
                    m_time = (times == null) ? 0:  m_model.Results.FindTime(times, time, this.m_manager.TimeArray.Tolerance);
                    m_nextTime = m_time + (int)viewLayer.TimeLen;

                    var validLayer = ValidLayer(es);
                    if (validLayer != null)
                    {
                        // Composite layers extract the same cells from the base model and the
                        // secondary model and join them with AssignData3D. Both calls share
                        // m_nextTime by ref, so the second call starts with the value the first
                        // one left.
                        if (viewLayer.Type == EVRALIX.Common.ViewLayers.LayerType.Composite)
                        {
                            CompositeLayer clayer = (CompositeLayer)validLayer;

                            float[][][] data1 = EVRALIX.EEChart.ChartFieldExtraction.BuildTimeSeries(clayer.BaseLayer.Model, viewLayer, viewLayer.Parameter.ID, m_selcells, times
                                                , m_time, ref m_nextTime);
                            float[][][] data2 = EVRALIX.EEChart.ChartFieldExtraction.BuildTimeSeries(clayer.SecondaryLayer.Model, viewLayer, viewLayer.Parameter.ID, m_selcells, times
                                                , m_time, ref m_nextTime);

                            data = clayer.AssignData3D(data1, data2);

                        }
                        else
                        {
                            data = EVRALIX.EEChart.ChartFieldExtraction.BuildTimeSeries(viewLayer.Model, viewLayer, param.ID, m_selcells, times
                                , m_time, ref m_nextTime);
                        }
                        nc = -1;
                        Cell c0 = null;
                        es.Points.Clear();

                        int idC = 0;
                        // Every series walks the first profile's cell list. nc counts only cells
                        // that are not null, and a cell beyond the data length, or any cell when
                        // the data are empty, adds no point rather than 0.0.
                        foreach (CellProfile cInfo in EEChart1.Profiles[0].CellProfiles)
                        {
                            if (cInfo.cell != null)
                            {
                                nc++;
                                if (data != null && nc < data.Length && data[0] != null)
                                {
                                    c0 = m_model.Grid.Cell(cInfo.cell.Col, cInfo.cell.Row);
                                    if (c0 == null)
                                    {
                                        es.Add((double)((float)cInfo.RM), es.InvalidFlag);
                                    }
                                    else if (idC == 0)
                                    {
                                        es.Add(0.0, (double)data[nc][0][0]);
                                    }
                                    es.Add(cInfo.RM, (double)data[nc][0][0]);
                                }
                            }
                            idC++;
                        }
                        // Counts refilled series; the export name is refreshed only when at least
                        // one was redrawn.
                        nSeries++;
                    }
                }
            }
            if (diag != null) diag.SetText("Ready");
            // Log writing is turned back on after the redraw.
            if (diag != null) diag.isWriteLog = true;
            UpdateAxis();
            if (nSeries > 0)
            {
                RefreshAutoExportFileName();
            }

            string timeStyle = "Time: " + this.timeControl1.ToString();
            // Subtitle follows the chart's own LPOpt and IJin (0 or other values give the
            // specified-IJ text), so it matches what a loaded layout set.
            if (this.EEChart1.LPOpt == 1)
            {
                this.EEChart1.Legend.SubTitle.Text = String.Format("Col: I = {0}, {1}", EEChart1.IJin, timeStyle);
            }
            else if (this.EEChart1.LPOpt == 2)
            {
                this.EEChart1.Legend.SubTitle.Text = String.Format("Row: J = {0}, {1}", EEChart1.IJin, timeStyle);
            }
            else
            {
                this.EEChart1.Legend.SubTitle.Text = String.Format("Specified IJ, {0}", timeStyle);
            }
            picLegend.Invalidate();
            this.EEChart1.Invalidate();
            // Lets pending paint messages run, so the chart repaints while the time control is
            // dragged or played.
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the series editor on the chart's series and legend. On OK it refreshes the export
        /// name, copies the dialog's legend settings, matches the legend box visibility, rescales
        /// the axes and repaints.
        /// </summary>
        public override void dataSeriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmEFDCSeries frm = new frmEFDCSeries(EEChart1.Series, this.EEChart1.Legend, (int)m_type, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                RefreshAutoExportFileName();
                EEChart1.Legend.SetProperties(frm.m_legend_org, true);
                this.picLegend.Visible = EEChart1.Legend.Visible;
                UpdateAxis(true);
                this.EEChart1.Invalidate();
                this.picLegend.Invalidate();
            }
        }
        #endregion
        #endregion

        #region Public Overrides
        /// <summary>
        /// Restores a layout section. Option 0 rebuilds profiles and cells from the file, option 4
        /// decides whether axes and titles are recomputed, and option 8 is passed to control
        /// reading. The chart's IsSettingLoaded flag is true while profiles are drawn, so series
        /// are reused.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, bool[] layoutOpts, IODiagnostic diag = null)
        {
            int iLayers;
            int profileCount;
            int w = base.Width;
            int h = base.Height;

            // load options
            bool loadMesh = layoutOpts[0];
            bool loadOptionTrimMinusSign = layoutOpts[4];
            bool isLPBAT = layoutOpts[8];

            fi.ReadControl(this, Section, "Form.CTL", true, isLPBAT);
            Dictionary<string, string> para = new Dictionary<string, string>();
            string cSection = "Form";

            #region if loadMesh
            EFDC.Model model = null;
            model = m_model;

            if (loadMesh && model != null && model != m_model)
            {
                this.m_model = model;
                this.timeControl1.SetBaseDate(this.m_model.Timing.DateBase, m_model.Timing.TBEGIN);
                this.Text = this.ToString();
            }

            // IJ "I" gives column mode 1 and anything else row mode 2; UserLine=True overrides
            // both with 0. E.g. IJ=J and UserLine=False give 2. The values are copied to the model
            // as well.
            if (loadMesh)
            {
                this.EEChart1.IJin = fi.ReadInteger(Section, "RC", 1);
                this.EEChart1.LPOpt = fi.ReadString(Section, "IJ", "I") == "I" ? 1 : 2;
                bool UserLine = fi.ReadBoolean(Section, "UserLine", false);
                this.EEChart1.LPOpt = UserLine ? 0 : this.EEChart1.LPOpt;
                this.EEChart1.DrapeFile = fi.ReadString(Section, "Polyline", "");

                m_model.IJin = EEChart1.IJin;
                m_model.LPOpt = EEChart1.LPOpt;
                m_model.DrapeFile = EEChart1.DrapeFile;
            }

            EFDCChart efdcChart = new EFDCChart();

            para = fi.ReadSection(Section);
            // An empty section falls back to Section_1, e.g. LProfile to LProfile_1; with neither
            // present the user is told the format is invalid and nothing more is read.
            if (para.Count <= 0)
            {
                para = fi.ReadSection(String.Format("{0}_{1}", Section, 1));
                if (para.Count > 0)
                {
                    Section = String.Format("{0}_{1}", Section, 1);
                }
                else
                {
                    DialogService.Show("Invalid file format!", "Layout");
                    return;
                }
            }
            else
            {
                fi.ReadControl(this, Section, cSection + ".CTL", true, isLPBAT);
                // A filled section with nGroups above 0 moves to Section_1 when that section has
                // keys.
                int nGroups = fi.ReadInteger(Section, "nGroups", 0);
                if (nGroups > 0)
                {
                    para = fi.ReadSection(String.Format("{0}_{1}", Section, 1));
                    if (para.Count > 0)
                    {
                        Section = String.Format("{0}_{1}", Section, 1);
                    }
                }
            }

            iLayers = fi.ReadInteger(Section, "nLayers", 0);
            this.EEChart1.ReadIniFile(fi, Section, layoutOpts);
            // Stays true until after the draw below, so LongitudinalProfiles looks series up by ID
            // instead of clearing them.
            this.EEChart1.IsSettingLoaded = true;
            if (loadMesh)
            {
                // One profile per nLayers entry, numbered from 0; GetCellProfiles then fills their
                // cell profiles through the ref list.
                this.EEChart1.Profiles.Clear();
                for (int n = 0; n < iLayers; n++)
                {
                    this.EEChart1.Profiles.Add(new ChartProfile(this.EEChart1, n, m_model));
                }
                profileCount = this.EEChart1.Profiles.Count;

                if (iLayers > profileCount)
                {
                    for (int n = 0; n < iLayers - profileCount; n++)
                    {
                        this.EEChart1.Profiles.Add(new ChartProfile(EEChart1, n, m_model));
                    }
                }

                List<ChartProfile> profiles = this.EEChart1.Profiles;
                ChartProfile.GetCellProfiles(this, m_model, this.EEChart1, ref profiles);

                iLayers = 0;
                // Profiles read subsections Layer_01, Layer_02 and so on, numbered from 1 with two
                // digits. A composite layer gets models found by its base and second paths only
                // when both folders exist.
                foreach (ChartProfile pr in this.EEChart1.Profiles)
                {
                    iLayers++;
                    pr.ReadIniFile(fi, Section, "Layer_" + iLayers.ToString("D2"), layoutOpts);
                    if (pr.ViewLayer is CompositeLayer)
                    {
                        CompositeLayer clayer = (CompositeLayer)pr.ViewLayer;
                        if (Directory.Exists(clayer.BasePath) && Directory.Exists(clayer.SecondPath))
                        {
                            clayer.BaseLayer = new EE_Surface(0);
                            clayer.BaseLayer.Model = m_manager.FindModel(clayer.BasePath);
                            clayer.SecondaryLayer = new EE_Surface(0);
                            clayer.SecondaryLayer.Model = m_manager.FindModel(clayer.SecondPath);
                            pr.ViewLayer = clayer;
                        }
                    }
                }

                timeControl1.TimeArray.ReadIniFile(fi, Section + ".TimeFormat", "");

                // The selected cells are rebuilt from the first profile. Null cells are marked
                // invisible and left out, which keeps the data index order used by both drawing
                // methods.
                if (this.EEChart1.Profiles.Count > 0)
                {
                    m_selcells = new List<Cell>();
                    foreach (CellProfile cp in this.EEChart1.Profiles[0].CellProfiles)
                    {
                        cp.visible = (cp.cell == null) ? false : true;
                        if (cp.visible)
                        {
                            m_selcells.Add(cp.cell);
                        }
                    }
                }

                // The time is read with the model's base date before SetBaseDate resets the
                // control, and then the full profile build runs.
                double time = timeControl1.GetTime(m_model.Timing.DateBase);
                this.timeControl1.SetBaseDate(this.m_model.Timing.DateBase, this.m_model.Timing.TBEGIN);
                LongitudinalProfiles(this.m_model, this.EEChart1, m_selcells, time, this.EEChart1.LPOpt, this.EEChart1.IJin, diag);

                // When option 4 is false, non-empty model and run titles replace the chart's main
                // title and subtitle.
                if (!loadOptionTrimMinusSign)
                {
                    if (!String.IsNullOrEmpty(m_model.Title))
                    {
                        this.EEChart1.MainTitle.Text = m_model.Title;
                    }
                    if (!String.IsNullOrEmpty(m_model.RunTitle))
                    {
                        this.EEChart1.SubTitle.Text = m_model.RunTitle;
                    }
                }

                // Extra data files are listed as FilePath_1, FilePath_2 and so on, with series
                // names under SeriesIdx1, SeriesIdx2 and so on (no underscore); each file is
                // imported in turn.
                int fileDatas = fi.ReadInteger(Section, "nFileDataPaths", 0);
                if (fileDatas > 0 & loadMesh)
                {
                    string filePath = "";
                    string seriesIDX = "";

                    EEChart1.FilePaths = new List<string>();
                    EEChart1.SeriesIdx = new List<string>();

                    for (int n = 0; n < fileDatas; n++)
                    {
                        filePath = fi.ReadString(Section, String.Format("FilePath_{0}", n + 1), "");
                        seriesIDX = fi.ReadString(Section, String.Format("SeriesIdx{0}", n + 1), "");
                        EEChart1.SeriesIdx.Add(seriesIDX);
                        ImportFromFile(filePath, -1d, -1d, false, seriesIDX);
                    }

                    EFDC_Chart.isClearData = false;
                }

                // Axes are rescaled with option 6 unless the load options keep the layout's axes.
                if (!EEChart1.LoadLayoutOpts[4])
                {
                    UpdateAxis(true, false, EEChart1.LoadLayoutOpts[6]);
                }
                else
                {
                    UpdateAxis(false);
                }
            }
            else
            {
                // Without rebuilding, existing profiles are kept and only their layer settings and
                // the time format are read, after the axes are rescaled.
                UpdateAxis(true);
                iLayers = 0;
                foreach (ChartProfile pr in this.EEChart1.Profiles)
                {
                    iLayers++;
                    pr.ReadIniFile(fi, Section, "Layer_" + iLayers.ToString("D2"), layoutOpts);
                }
                timeControl1.TimeArray.ReadIniFile(fi, Section + ".TimeFormat", "");
            }

            // Time frames are read in both branches, and the loading flag is cleared before the
            // legend repaints.
            LoadIniTimeFrame(fi, Section);
            this.EEChart1.IsSettingLoaded = false;
            picLegend.Invalidate();

            // When reading the controls left the form size unchanged, the chart is sized by
            // UpdateSize; otherwise the chart's stored width and height are set to its current
            // size.
            if (w == base.Width && h == this.Height)
            {
                UpdateSize(this.EEChart1);
            }
            else
            {
                this.Size = new System.Drawing.Size(Width, Height);
                EEChart1.cWidth = EEChart1.Width;
                EEChart1.cHeight = EEChart1.Height;
            }
            #endregion

            Application.DoEvents();
            this.EEChart1.Invalidate();
        }
        /// <summary>
        /// Image export: the current export name keeps its extension only for emf, png, jpg, bmp or
        /// gif, otherwise .png is used, e.g. LP_Data.dat becomes LP_Data.png. The default folder is
        /// #analysis under the model's work path.
        /// </summary>
        public override void btnGraphics_Click(object sender, EventArgs e)
        {
            try
            {
                string FileType = "";
                string ext = System.IO.Path.GetExtension(EFDC_Chart.FileExport).ToLower();
                if (ext == ".emf" || ext == ".png" || ext == ".jpg" || ext == ".bmp" || ext == ".gif")
                {
                    FileType = ext;
                }
                else
                {
                    FileType = ".png";
                }

                string layoutFilter = this.LayoutFilter;
                string cPath = m_model != null ? FolderEE.CheckFolder(m_model.WorkPath, @"#analysis\", true) : "";
                string filename = System.IO.Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport) + FileType;
                filename = System.IO.Path.Combine(cPath, filename);
                Size sz = new System.Drawing.Size(this.EEChart1.Size.Width, EEChart1.Size.Height);
                int bTemp = 0;
                int bBitmap = 0;
                string fTag = "";
                // The form's layout filter decides the layout extension: project settings give eep
                // and mark both dialog flags -1, and the longitudinal-profile filter gives lpl.
                if (layoutFilter == "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*")
                {
                    bTemp = -1;
                    bBitmap = -1;
                    fTag = "eep";
                }
                else if (layoutFilter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                {
                    fTag = "lpl";
                }

                Common.Graphics.Settings.frmGraphicsExport gexport = new Common.Graphics.Settings.frmGraphicsExport(filename, this.EFDC_Chart, bBitmap, bTemp, true);
                gexport.Text = "Export Graphic to File";

                if (gexport.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    EFDC_Chart.FileName = gexport.FileName;
                    ExportImage(gexport.FileName, gexport.BitmapSize, true, false);
                    FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, PlotType.LP, Path.GetDirectoryName(gexport.FileName));
                    // The chosen file name without its extension becomes the base for the layout
                    // and data files written next to the image.
                    filename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(gexport.FileName), System.IO.Path.GetFileNameWithoutExtension(gexport.FileName));

                    if (gexport.bSaveLayout == true)
                    {
                        string s = filename + "." + fTag;
                        // The layout is written as Unicode text and the file is closed by the
                        // using block even if writing fails.
                        using (StreamWriter fo = new StreamWriter(s, false, System.Text.Encoding.Unicode))
                        {
                            if (layoutFilter == "Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*")
                            {
                                FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, PlotType.chartLayout, s);
                                WriteIniFile(fo, "LProfile");
                            }
                            else if (m_parent is frmPlotEEChart)
                            {
                                string headerStyle = "ChartLayout";

                                string extTemp = System.IO.Path.GetExtension(gexport.FileName);

                                if (extTemp.ToLower() == ".lpl")
                                {
                                    headerStyle = "LProfile";
                                }

                                FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, PlotType.chartLayout, s);
                                WriteIniFile(fo, headerStyle);
                            }
                        }
                    }
                    // Plot data go to the same base name with a .dat extension.
                    if (gexport.bSaveData == true)
                    {
                        this.ExportToFile(filename + ".dat");
                    }
                }
            }
            catch (Exception Ex)
            {
                DialogService.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            IniWriter.WriteControl(fo, "Form", this);
            fo.WriteLine("UserLine={0}", this.EEChart1.LPOpt == 0);
            fo.WriteLine("Polyline={0}", this.EEChart1.DrapeFile);
            fo.WriteLine("RC={0}", this.EEChart1.IJin);
            fo.WriteLine("IJ={0}", this.EEChart1.LPOpt == 1 ? "I" : "J");
            fo.WriteLine("TimeFrameCount={0}", this.TimeFrames.Count);
            fo.WriteLine("nLayers={0}", this.EEChart1.Profiles.Count);
            int i = 0;
            foreach (ChartProfile prInfo in EEChart1.Profiles)
            {
                i++;
                prInfo.WriteIniFile(fo, "Layer_" + i.ToString("D2"));
            }
            this.EEChart1.WriteIniFile(fo, Section, false);
            i = 0;

            foreach (ChartProfile prInfo in this.EEChart1.Profiles)
            {
                i++;
                if (prInfo.ViewLayer is CompositeLayer)
                {
                    ((CompositeLayer)prInfo.ViewLayer).WriteIniFile(fo, Section + String.Format(".Layer_" + i.ToString("D2") + ".ViewLayer"));
                }
                else if (prInfo.ViewLayer is EFDC_Layer)
                {
                    ((EFDC_Layer)prInfo.ViewLayer).WriteIniFile(fo, Section + String.Format(".Layer_" + i.ToString("D2") + ".ViewLayer"));
                }
            }
            i = 0;
            // Each time frame is written as Section.TimeFrame_n numbered from 1, followed by its
            // control settings.
            for (int n = 0; n < TimeFrames.Count; n++)
            {
                this.TimeFrames[n].WriteIniFile(fo, Section + String.Format(".TimeFrame_{0}", n + 1));
                IniWriter.WriteControl(fo, "", this.TimeFrames[n]);
            }

            // The time format is written last under Section.TimeFormat, the subsection that
            // ReadIniFile reads into the time array.
            timeControl1.TimeArray.WriteIniFile(fo, Section + ".TimeFormat");
        }

        /// <summary>
        /// Caption text, e.g. "Longitudinal Profile (" plus the run ID plus ")" when a model is
        /// present, and plain "Longitudinal Profile" otherwise.
        /// </summary>
        public override string ToString()
        {
            return "Longitudinal Profile" + (m_model != null ? " (" + m_model.RunID + ")" : "");
        }
        #endregion

        /// <summary>
        /// Designer layout: sets the chart bitmap from resources, places the chart below the top
        /// strip, sizes the legend box and the client area, and suspends layout around these
        /// changes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPlotLP));
            this.EEChart1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // EEChart1
            // 
            this.EEChart1.Bitmap = (System.Drawing.Bitmap)resources.GetObject("EEChart1.Bitmap");
            this.EEChart1.cHeight = 417;
            this.EEChart1.cWidth = 1223;
            this.EEChart1.Location = new System.Drawing.Point(0, 35);
            this.EEChart1.Size = new System.Drawing.Size(1223, 417);
            // 
            // picLegend
            // 
            this.picLegend.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.picLegend.Size = new System.Drawing.Size(124, 26);
            // 
            // frmPlotLP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1223, 526);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmPlotLP";
            this.EEChart1.ResumeLayout(false);
            this.EEChart1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLegend)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
