/*
 * Dialog that edits a model's run timing: reference date, start and end date/times, start offset
 * in days, reference-period length in hours, number of periods, time step in seconds, and the
 * options of whichever dynamic time-step panel the hydro module selects. SetControls copies the
 * model's Timing values into the text boxes, converting stored seconds to hours and
 * steps-per-period to seconds per step. The Leave and Enter-key handlers then keep the date boxes
 * and numeric boxes consistent with each other, parsing dates with m_format in the invariant
 * culture. Nothing reaches the model until OK, when btnOK_Click parses the boxes back, converts
 * units, tells the main form if the base date changed and pushes the new timing to any wind,
 * atmospheric and ice maps. SetControls must have received a non-null model before the
 * recalculation handlers or Initialize run, because they read m_model directly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.EFDC;
using DataTable = System.Data.DataTable;
using EVRALIX.Common;
using Cell = EVRALIX.EFDC.Cell;
using System.Globalization;

namespace EVRALIX.EE
{
    /// <summary>
    /// Form for editing the simulation timing options of the model.
    /// </summary>
    public class frmTime : frmBase
    {
        /// <summary>
        /// Stays null until SetControls receives a non-null model; btnOK_Click writes back only
        /// when it is set.
        /// </summary>
        private EVRALIX.EFDC.Model m_model = null;
        /// <summary>
        /// Cast to frmMain in btnOK_Click so ChangeBaseDate can be called on it when the reference
        /// date changes.
        /// </summary>
        protected Form m_frmMain;
        /// <summary>
        /// Used both to display dates and, with the invariant culture, to parse them in the
        /// recalculation handlers, so typed dates must match this format exactly there.
        /// </summary>
        private String m_format = EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public frmTime()
        {
            // Builds the controls; the model constructor chains here so they exist before
            // SetControls fills them.
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="frmMain">Main form of the application</param>
        /// <param name="model">Model whose timing is edited</param>
        public frmTime(Form frmMain, EVRALIX.EFDC.Model model) : this()
        {
            // Runs after this() has created the controls that SetControls writes into.
            this.SetControls(model);
            m_frmMain = frmMain;
        }

        #endregion

        /// <summary>
        /// Set properties on this form using an existing and properly configured model
        /// </summary>
        /// <param name="model">Model with directory properties configured</param>
        public void SetControls(EVRALIX.EFDC.Model model)
        {
            // A null model leaves m_model as it was and the boxes at their designer defaults.
            if (model == null)
                return;
            // Must be stored before ShowDateTimes, which reads m_model.Timing.NTSPTC.
            this.m_model = model;

            // BASETIME, when present, is appended after a space so ShowDateTimes parses one
            // combined date-and-time string.
            string strBaseDate = m_model.Timing.BASEDATE;
            if (!string.IsNullOrWhiteSpace(m_model.Timing.BASETIME))
                strBaseDate += " " + m_model.Timing.BASETIME;
            
            ShowDateTimes(strBaseDate, m_model.Timing.TBEGIN, m_model.Timing.TREF, m_model.Timing.NTC);

            //if prior simulation is dynamic, show the dynamic ISTOPT 2 panel otherwise, the ISTOPT3 panel
            grbDynamic3TL.Location = grbDynamic2TL.Location;
            // The panels sit at different designer positions; moving grbDynamic3TL onto
            // grbDynamic2TL's spot and showing only one lets them share the space. btnOK_Click
            // repeats this IS2TIM test to choose which panel's boxes it reads back.
            if (m_model.HydroModule.IS2TIM > 0)
            {
                grbDynamic2TL.Visible = true;
                grbDynamic3TL.Visible = false;
                //for dynamic step
                txtRampupLoop.Text = m_model.Timing.NRAMPUP.ToString();
                txtDTSSFAC.Text = m_model.Timing.DTSSFAC.ToString();
                txtDTSSDHDT.Text = m_model.Timing.DTSSDHDT.ToString();
                txtGrowthStep.Text = m_model.Timing.NUPSTEP.ToString();
                txtMaxStep.Text = m_model.Timing.DTMAX.ToString();
            }
            else
            {
                grbDynamic2TL.Visible = false;
                grbDynamic3TL.Visible = true;
                //for dynamic 3time level schemes
                txtThreshold.Text = m_model.Timing.VARYTHRESH.ToString();
                txtVaryInc.Text = m_model.Timing.VARYINC.ToString();
            }
        }

        /// <summary>
        /// Start is base plus TBEGIN days and end is start plus NTC periods, with TREF taken in
        /// seconds as stored in the model.
        /// </summary>
        private void ShowDateTimes(string strBaseTime, double TBEGIN, double TREF, int NTC)
        {
            DateTime dtRef;
            // Text that does not parse falls back to 1 January of the current year.
            if (!DateTime.TryParse(strBaseTime, out dtRef))
                dtRef = new DateTime(DateTime.Now.Year, 1, 1);
            DateTime dtStart = dtRef.AddDays(TBEGIN);

            // NTC*TREF/86400 converts seconds to days; e.g. NTC 10 and TREF 86400 put the end 10
            // days after the start.
            DateTime dtEnd = dtStart.AddDays(NTC * TREF / 86400.0);

            txtBASEDATE.Text = dtRef.ToString(m_format);
            txtStartTime.Text = dtStart.ToString(m_format);
            txtEndTime.Text = dtEnd.ToString(m_format);

            txtTBEGIN.Text = TBEGIN.ToString();
            // Shown in hours; btnOK_Click multiplies back by 3600.
            txtTREF.Text = string.Format("{0}", TREF / 3600);
            txtNTC.Text = NTC.ToString();
            // Values below 0.0001 are shown unchanged instead of being divided into TREF;
            // otherwise the step in seconds is TREF/NTSPTC, e.g. 86400/8640 gives 10.
            if (m_model.Timing.NTSPTC < .0001)
                txtTimeStep.Text = m_model.Timing.NTSPTC.ToString();
            else
            {
                double TS = TREF / m_model.Timing.NTSPTC;
                txtTimeStep.Text = string.Format("{0}", TS);
            }
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_model != null)
            {
                DateTime dtBase;
                // Uses current-culture TryParse rather than the exact format, then rewrites
                // BASEDATE in m_format.
                if (!DateTime.TryParse(txtBASEDATE.Text, out dtBase))
                    dtBase = new DateTime(DateTime.Now.Year, 1, 1);
                // Compared with DateBase before BASEDATE is overwritten on the next line.
                bool bDifferent = dtBase != m_model.Timing.DateBase;
                m_model.Timing.BASEDATE = dtBase.ToString(m_format);//store proper base calendar date

                // TryParse sets its out argument to 0 on failure, so unparsable TBEGIN or TREF
                // text stores 0.
                double.TryParse(txtTBEGIN.Text, out m_model.Timing.TBEGIN);
                double.TryParse(txtTREF.Text, out m_model.Timing.TREF);
                m_model.Timing.TREF = m_model.Timing.TREF * 3600.0;                   // user input Hours, internally stored as seconds
                double dNTC;
                // An unparsable count keeps the previous NTC; fractional counts from GetDuration
                // are rounded, e.g. 2.6 becomes 3, and clamped to the int range.
                if (double.TryParse(txtNTC.Text, out dNTC))
                    m_model.Timing.NTC = Convert.ToInt32(Math.Clamp(Math.Round(dNTC), Int32.MinValue, Int32.MaxValue));

                double dTimeStep = 0;
                double.TryParse(txtTimeStep.Text, out dTimeStep);
                // TREF is already in seconds here; e.g. 86400 s with a 10 s step gives NTSPTC
                // 8640. A zero, negative or unparsable step sets NTSPTC equal to TREF, i.e.
                // one-second steps.
                if (dTimeStep > 0)
                    m_model.Timing.NTSPTC = Convert.ToInt32(Math.Clamp((m_model.Timing.TREF / dTimeStep),Int32.MinValue,  Int32.MaxValue));
                else
                    m_model.Timing.NTSPTC = Convert.ToInt32(Math.Clamp((m_model.Timing.TREF ), Int32.MinValue, Int32.MaxValue));


                // Runs after TBEGIN, TREF, NTC and NTSPTC are updated, so the main form sees the
                // new values.
                if (bDifferent)
                    ((frmMain)m_frmMain).ChangeBaseDate();

                // Only the visible panel's boxes are read; a failed int.TryParse stores 0.
                if (m_model.HydroModule.IS2TIM > 0)    // user specified dynamic 2 time level with 2 variants
                {
                    double.TryParse(txtDTSSFAC.Text, out m_model.Timing.DTSSFAC);
                    double.TryParse(txtDTSSDHDT.Text, out m_model.Timing.DTSSDHDT);
                    int.TryParse(txtRampupLoop.Text, out m_model.Timing.NRAMPUP);
                    int.TryParse(txtGrowthStep.Text, out m_model.Timing.NUPSTEP);
                    double.TryParse(txtMaxStep.Text, out m_model.Timing.DTMAX);
                }
                else                                        // user specified dynamic 3 time level (default) with 2 variants
                {
                    double.TryParse(txtThreshold.Text, out m_model.Timing.VARYTHRESH);
                    double.TryParse(txtVaryInc.Text, out m_model.Timing.VARYINC);
                }

                // Each map that exists receives the updated Timing; modules without a map are
                // skipped.
                if (m_model.WindModule.WindMap != null)
                    m_model.WindModule.WindMap.UpdateTimes(m_model.Timing);

                if (m_model.AtmModule.AtmMap != null)
                    m_model.AtmModule.AtmMap.UpdateTimes(m_model.Timing);

                if (m_model.IceModule.IceMap != null)
                    m_model.IceModule.IceMap.UpdateTimes(m_model.Timing);
            }
        }

        private void btnUpdateAll_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Recomputes start and end from base date, TBEGIN, TREF in hours and NTC; the model values
        /// are replaced by the out arguments, and the date boxes change only if all four parse.
        /// E.g. TBEGIN 1.5, NTC 3 and TREF 24 put the start 36 hours after base and the end 72
        /// hours after start.
        /// </summary>
        private void ChangeBaseDate()
        {
            DateTime dtRef = m_model.Timing.DateBase;
            double TBEGIN = m_model.Timing.TBEGIN;
            double NTC = m_model.Timing.NTC;
            double TREF = m_model.Timing.TREF;


            if(DateTime.TryParseExact(txtBASEDATE.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtRef) && double.TryParse(txtTBEGIN.Text, out TBEGIN) && double.TryParse(txtTREF.Text, out TREF) && double.TryParse(txtNTC.Text, out NTC))
            {
                DateTime dtStart = dtRef.AddDays(TBEGIN);
                // TREF comes from the text box in hours, hence AddHours, unlike ShowDateTimes
                // which works from stored seconds.
                DateTime dtEnd = dtStart.AddHours(NTC * TREF);

                txtStartTime.Text = dtStart.ToString(m_format);
                txtEndTime.Text = dtEnd.ToString(m_format);

            }
        }

        private void txtBASEDATE_Leave(object sender, System.EventArgs e)
        {
            ChangeBaseDate();
        }

        private void txtBASEDATE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeBaseDate();
        }

        /// <summary>
        /// Sets TBEGIN to the days between base and start, e.g. a start 36 hours after base gives
        /// 1.5, then recomputes NTC with the end time held fixed.
        /// </summary>
        private void ChangeStartTime()
        {
            DateTime dtRef = m_model.Timing.DateBase;
            DateTime dtStartTime = m_model.Timing.DateBegin;
            if (DateTime.TryParseExact(txtBASEDATE.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtRef) && DateTime.TryParseExact(txtStartTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtStartTime))    
            {
                var dTimeOfStart = dtStartTime.Subtract(dtRef).TotalDays;

                txtTBEGIN.Text = dTimeOfStart.ToString();
            }
            // Runs whether or not the dates parsed; GetDuration does its own parsing.
            GetDuration();
        }

        private void txtStartTime_Leave(object sender, System.EventArgs e)
        {
            ChangeStartTime();
        }

        private void txtStartTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeStartTime();
        }

        /// <summary>
        /// The parsed values are not used; the parses only gate the call to GetDuration, which
        /// parses the same boxes again.
        /// </summary>
        private void ChangeEndTime()
        {
            DateTime dtStartTime = m_model.Timing.DateBegin;
            DateTime dtEndtTime = m_model.Timing.DateEnd;
            double TREF = m_model.Timing.TREF;
            if (DateTime.TryParseExact(txtStartTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtStartTime) && DateTime.TryParseExact(txtEndTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtEndtTime) && double.TryParse(txtTREF.Text, out TREF))
                GetDuration();
        }

        private void txtEndTime_Leave(object sender, System.EventArgs e)
        {
            ChangeEndTime();
        }

        private void txtEndTime_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeEndTime();
        }

        /// <summary>
        /// Moves the start to base plus TBEGIN days, then ChangeStartTime re-derives TBEGIN from
        /// the formatted start text, so it ends up at the precision m_format shows, and recomputes
        /// NTC against the unchanged end.
        /// </summary>
        private void ChangeTimeBegin()
        {
            double TBEGIN = m_model.Timing.TBEGIN;
            DateTime dtRef = m_model.Timing.DateBase;
            if (DateTime.TryParseExact(txtBASEDATE.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtRef) && double.TryParse(txtTBEGIN.Text, out TBEGIN))
            {
                DateTime dtStart = dtRef.AddDays(TBEGIN);
                txtStartTime.Text = dtStart.ToString(m_format);
                ChangeStartTime();
            }
        }

        private void txtTBEGIN_Leave(object sender, System.EventArgs e)
        {
            ChangeTimeBegin();
        }

        private void txtTBEGIN_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeTimeBegin();
        }


        /// <summary>
        /// NTC becomes hours from start to end divided by TREF hours, e.g. 72/24 gives 3; results
        /// can be fractional or negative, and a TREF of zero or less leaves NTC untouched.
        /// </summary>
        private void GetDuration()
        {
            DateTime dtStartTime;
            double NTC, TREF;
            DateTime dtEndtTime;
            if (DateTime.TryParseExact(txtStartTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtStartTime) && double.TryParse(txtTREF.Text, out TREF) && DateTime.TryParseExact(txtEndTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtEndtTime))
            {
                if (TREF > 0)
                {
                    var NTCH = dtEndtTime.Subtract(dtStartTime).TotalHours;
                    txtNTC.Text = $"{NTCH / TREF}";
                }
            }
        }

        /// <summary>
        /// End becomes start plus NTC*TREF hours; used for both NTC and TREF edits, so changing the
        /// period length keeps the count and moves the end.
        /// </summary>
        private void ChangeNTC()
        {
            double NTCH, TREF;
            DateTime dtStartTime;
            if (DateTime.TryParseExact(txtStartTime.Text, m_format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtStartTime) &&double.TryParse(txtNTC.Text, out NTCH) && double.TryParse(txtTREF.Text, out TREF))
            {
                DateTime dtEnd = dtStartTime.AddHours(NTCH * TREF);
                txtEndTime.Text = dtEnd.ToString(m_format);
            }
        }

        private void txtNTC_Leave(object sender, System.EventArgs e)
        {
            ChangeNTC();
        }

        private void txtNTC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeNTC();
        }

        private void frmTime_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmTime_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marks the request handled so it does not also pass to the parent control.
            hlpevent.Handled = true;
        }

        private void btnInitialize_Click(object sender, EventArgs e)
        {
            // If no cell has positive depth CFL_Min returns double.MaxValue, and that value is
            // written to the box.
            var Dt5 =CFL_Min();
            txtTimeStep.Text = Dt5.ToString("F3");
          
        }

        /// <summary>
        /// For each non-null cell with positive depth, computes HV = 2*sqrt(g*Depth) and a step of
        /// 1/sqrt(1/DX²+1/DY²)/HV, returning the smallest. E.g. DX = DY = 100 and Depth 10 give
        /// 70.71/19.81, about 3.57 s.
        /// </summary>
        private double CFL_Min()
        {
            float g = 9.8071f;
            double MinDt = double.MaxValue;
            // Wait cursor covers the loop over every cell and is reset before returning.
            Cursor.Current = Cursors.WaitCursor;

            // Indices 0 to LC-1 of Grid.Cells; null entries and dry cells do not affect the
            // minimum.
            for (int j = 0; j < m_model.Grid.LC; j++)
            {
                Cell cl = m_model.Grid.Cells[j];
                if (cl != null)
                {
                    if (cl.Depth > 0)
                    {
                        double HV = 2 * Math.Sqrt(g * cl.Depth);
                        double Dt5 = (1/Math.Sqrt(1/Math.Pow(cl.DX,2)+1/Math.Pow(cl.DY,2)))/ HV;
                        MinDt = Math.Min(MinDt, Dt5);
                    }
                }
            }
            Cursor.Current = Cursors.Default;
            return MinDt;
        }


        #region--------------------------

        private void frmTime_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// A TREF edit keeps NTC and moves the end time through ChangeNTC.
        /// </summary>
        private void txtTREF_Leave(object sender, System.EventArgs e)
        {
            ChangeNTC();
        }

        private void txtTREF_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ChangeNTC();
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtBASEDATE;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtStartTime;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtEndTime;
        private System.Windows.Forms.Button btnUpdateAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTipTiming;
        private System.Windows.Forms.GroupBox grbTiming;
        private System.Windows.Forms.Button btnInitialize;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Holds seconds per step; btnOK_Click converts it to steps per reference period, and
        /// Initialize overwrites it with CFL_Min.
        /// </summary>
        private System.Windows.Forms.TextBox txtTimeStep;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtTREF;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtNTC;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtTBEGIN;
        /// <summary>
        /// Placed at (519, 293) in the designer, mostly outside the 542-pixel-wide client area,
        /// until SetControls moves it to grbDynamic2TL's location.
        /// </summary>
        private System.Windows.Forms.GroupBox grbDynamic3TL;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtVaryInc;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtThreshold;
        private System.Windows.Forms.GroupBox grbDynamic2TL;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtMaxStep;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtGrowthStep;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtDTSSDHDT;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtRampupLoop;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtDTSSFAC;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip; it is released only on explicit disposal, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }






        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBASEDATE = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtStartTime = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtEndTime = new System.Windows.Forms.TextBox();
            this.btnUpdateAll = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTipTiming = new System.Windows.Forms.ToolTip(this.components);
            this.txtTimeStep = new System.Windows.Forms.TextBox();
            this.txtTREF = new System.Windows.Forms.TextBox();
            this.txtNTC = new System.Windows.Forms.TextBox();
            this.txtTBEGIN = new System.Windows.Forms.TextBox();
            this.txtMaxStep = new System.Windows.Forms.TextBox();
            this.txtGrowthStep = new System.Windows.Forms.TextBox();
            this.txtDTSSDHDT = new System.Windows.Forms.TextBox();
            this.txtRampupLoop = new System.Windows.Forms.TextBox();
            this.txtDTSSFAC = new System.Windows.Forms.TextBox();
            this.grbTiming = new System.Windows.Forms.GroupBox();
            this.btnInitialize = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.grbDynamic3TL = new System.Windows.Forms.GroupBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtVaryInc = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.grbDynamic2TL = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.grbTiming.SuspendLayout();
            this.grbDynamic3TL.SuspendLayout();
            this.grbDynamic2TL.SuspendLayout();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(61, 23);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(172, 20);
            this.label8.TabIndex = 0;
            this.label8.Text = "Reference Date/Time:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBASEDATE
            // 
            this.txtBASEDATE.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtBASEDATE.Location = new System.Drawing.Point(237, 23);
            this.txtBASEDATE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBASEDATE.Name = "txtBASEDATE";
            this.txtBASEDATE.Size = new System.Drawing.Size(167, 23);
            this.txtBASEDATE.TabIndex = 1;
            this.txtBASEDATE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtBASEDATE, "Base Date/Time corresponding to Day 0 in Julian days");
            this.txtBASEDATE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBASEDATE_KeyDown);
            this.txtBASEDATE.Leave += new System.EventHandler(this.txtBASEDATE_Leave);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(103, 52);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 20);
            this.label9.TabIndex = 3;
            this.label9.Text = "Start Date/Time:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStartTime
            // 
            this.txtStartTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtStartTime.Location = new System.Drawing.Point(237, 52);
            this.txtStartTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtStartTime.Name = "txtStartTime";
            this.txtStartTime.Size = new System.Drawing.Size(167, 23);
            this.txtStartTime.TabIndex = 4;
            this.txtStartTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtStartTime, "Date/Time to start a model run (updates Model Run Timing)");
            this.txtStartTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtStartTime_KeyDown);
            this.txtStartTime.Leave += new System.EventHandler(this.txtStartTime_Leave);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(108, 82);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 20);
            this.label10.TabIndex = 5;
            this.label10.Text = "End Date/Time:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEndTime
            // 
            this.txtEndTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtEndTime.Location = new System.Drawing.Point(237, 82);
            this.txtEndTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.Size = new System.Drawing.Size(167, 23);
            this.txtEndTime.TabIndex = 6;
            this.txtEndTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipTiming.SetToolTip(this.txtEndTime, "Date/Time to end a model run (updates Model Run Timing)");
            this.txtEndTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEndTime_KeyDown);
            this.txtEndTime.Leave += new System.EventHandler(this.txtEndTime_Leave);
            // 
            // btnUpdateAll
            // 
            this.btnUpdateAll.Enabled = false;
            this.btnUpdateAll.Location = new System.Drawing.Point(412, 20);
            this.btnUpdateAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUpdateAll.Name = "btnUpdateAll";
            this.btnUpdateAll.Size = new System.Drawing.Size(88, 27);
            this.btnUpdateAll.TabIndex = 2;
            this.btnUpdateAll.Text = "Update All";
            this.btnUpdateAll.UseVisualStyleBackColor = true;
            this.btnUpdateAll.Click += new System.EventHandler(this.btnUpdateAll_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(412, 512);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(224, 512);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtTimeStep
            // 
            this.txtTimeStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTimeStep.Location = new System.Drawing.Point(310, 123);
            this.txtTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeStep.Name = "txtTimeStep";
            this.txtTimeStep.Size = new System.Drawing.Size(62, 23);
            this.txtTimeStep.TabIndex = 51;
            this.txtTimeStep.Text = "1.0";
            this.txtTimeStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtTimeStep, "Model simulation time step or initial time step for dynamic time stepping option")
                    ;
            // 
            // txtTREF
            // 
            this.txtTREF.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTREF.Location = new System.Drawing.Point(310, 91);
            this.txtTREF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTREF.Name = "txtTREF";
            this.txtTREF.Size = new System.Drawing.Size(62, 23);
            this.txtTREF.TabIndex = 49;
            this.txtTREF.Text = "24";
            this.txtTREF.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtTREF, "Duration of each reference time period");
            this.txtTREF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTREF_KeyDown);
            this.txtTREF.Leave += new System.EventHandler(this.txtTREF_Leave);
            // 
            // txtNTC
            // 
            this.txtNTC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtNTC.Location = new System.Drawing.Point(310, 60);
            this.txtNTC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNTC.Name = "txtNTC";
            this.txtNTC.Size = new System.Drawing.Size(62, 23);
            this.txtNTC.TabIndex = 47;
            this.txtNTC.Text = "1";
            this.txtNTC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtNTC, "Number of reference time periods to be used for the model run");
            this.txtNTC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNTC_KeyDown);
            this.txtNTC.Leave += new System.EventHandler(this.txtNTC_Leave);
            // 
            // txtTBEGIN
            // 
            this.txtTBEGIN.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTBEGIN.Location = new System.Drawing.Point(310, 29);
            this.txtTBEGIN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTBEGIN.Name = "txtTBEGIN";
            this.txtTBEGIN.Size = new System.Drawing.Size(62, 23);
            this.txtTBEGIN.TabIndex = 45;
            this.txtTBEGIN.Text = "0";
            this.txtTBEGIN.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtTBEGIN, "Number of Julian days after the base date to start the model run");
            this.txtTBEGIN.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTBEGIN_KeyDown);
            this.txtTBEGIN.Leave += new System.EventHandler(this.txtTBEGIN_Leave);
            // 
            // txtMaxStep
            // 
            this.txtMaxStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtMaxStep.Location = new System.Drawing.Point(310, 152);
            this.txtMaxStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxStep.Name = "txtMaxStep";
            this.txtMaxStep.Size = new System.Drawing.Size(62, 23);
            this.txtMaxStep.TabIndex = 54;
            this.txtMaxStep.Text = "0";
            this.txtMaxStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtMaxStep, "Maximum Time Step (seconds)");
            // 
            // txtGrowthStep
            // 
            this.txtGrowthStep.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtGrowthStep.Location = new System.Drawing.Point(310, 121);
            this.txtGrowthStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGrowthStep.Name = "txtGrowthStep";
            this.txtGrowthStep.Size = new System.Drawing.Size(62, 23);
            this.txtGrowthStep.TabIndex = 52;
            this.txtGrowthStep.Text = "0";
            this.txtGrowthStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtGrowthStep, "Minimum number of iterations to hold the time step constant as time steps increase")
                    ;
            // 
            // txtDTSSDHDT
            // 
            this.txtDTSSDHDT.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDTSSDHDT.Location = new System.Drawing.Point(310, 90);
            this.txtDTSSDHDT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSDHDT.Name = "txtDTSSDHDT";
            this.txtDTSSDHDT.Size = new System.Drawing.Size(62, 23);
            this.txtDTSSDHDT.TabIndex = 50;
            this.txtDTSSDHDT.Text = "0";
            this.txtDTSSDHDT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtDTSSDHDT, "Maximum rate of change for water depths (Set to 0 to ignore)")
                    ;
            // 
            // txtRampupLoop
            // 
            this.txtRampupLoop.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtRampupLoop.Location = new System.Drawing.Point(310, 59);
            this.txtRampupLoop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRampupLoop.Name = "txtRampupLoop";
            this.txtRampupLoop.Size = new System.Drawing.Size(62, 23);
            this.txtRampupLoop.TabIndex = 48;
            this.txtRampupLoop.Text = "1000";
            this.txtRampupLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtRampupLoop, "Number of iterations to hold the initial time step constant during ramp-up");
            // 
            // txtDTSSFAC
            // 
            this.txtDTSSFAC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDTSSFAC.Location = new System.Drawing.Point(310, 28);
            this.txtDTSSFAC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSFAC.Name = "txtDTSSFAC";
            this.txtDTSSFAC.Size = new System.Drawing.Size(62, 23);
            this.txtDTSSFAC.TabIndex = 46;
            this.txtDTSSFAC.Text = "0";
            this.txtDTSSFAC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipTiming.SetToolTip(this.txtDTSSFAC, "A safety factor applied to a minimum required time step (Dimensionless between 0 a" +
                    "nd 1. Typically 0.3)");
            // 
            // grbTiming
            // 
            this.grbTiming.Controls.Add(this.btnInitialize);
            this.grbTiming.Controls.Add(this.label14);
            this.grbTiming.Controls.Add(this.txtTimeStep);
            this.grbTiming.Controls.Add(this.label15);
            this.grbTiming.Controls.Add(this.txtTREF);
            this.grbTiming.Controls.Add(this.label16);
            this.grbTiming.Controls.Add(this.txtNTC);
            this.grbTiming.Controls.Add(this.label17);
            this.grbTiming.Controls.Add(this.txtTBEGIN);
            this.grbTiming.Location = new System.Drawing.Point(31, 125);
            this.grbTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Name = "grbTiming";
            this.grbTiming.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Size = new System.Drawing.Size(481, 160);
            this.grbTiming.TabIndex = 49;
            this.grbTiming.TabStop = false;
            this.grbTiming.Text = "Model Run Timing";
            // 
            // btnInitialize
            // 
            this.btnInitialize.Location = new System.Drawing.Point(380, 120);
            this.btnInitialize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitialize.Name = "btnInitialize";
            this.btnInitialize.Size = new System.Drawing.Size(88, 27);
            this.btnInitialize.TabIndex = 52;
            this.btnInitialize.Text = "Initialize";
            this.btnInitialize.UseVisualStyleBackColor = true;
            this.btnInitialize.Click += new System.EventHandler(this.btnInitialize_Click);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(69, 123);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(238, 21);
            this.label14.TabIndex = 50;
            this.label14.Text = "Time Step (seconds):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 91);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(298, 21);
            this.label15.TabIndex = 48;
            this.label15.Text = "Duration of Reference Period (hours):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(56, 60);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(251, 21);
            this.label16.TabIndex = 46;
            this.label16.Text = "Number of Reference Periods:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(56, 28);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(251, 22);
            this.label17.TabIndex = 44;
            this.label17.Text = "Time of Start (days):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbDynamic3TL
            // 
            this.grbDynamic3TL.Controls.Add(this.label29);
            this.grbDynamic3TL.Controls.Add(this.txtVaryInc);
            this.grbDynamic3TL.Controls.Add(this.label30);
            this.grbDynamic3TL.Controls.Add(this.txtThreshold);
            this.grbDynamic3TL.Location = new System.Drawing.Point(519, 293);
            this.grbDynamic3TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Name = "grbDynamic3TL";
            this.grbDynamic3TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Size = new System.Drawing.Size(481, 95);
            this.grbDynamic3TL.TabIndex = 48;
            this.grbDynamic3TL.TabStop = false;
            this.grbDynamic3TL.Text = "Dynamic Time Step Adjustment Options";
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(82, 62);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(224, 23);
            this.label29.TabIndex = 47;
            this.label29.Text = "Time Increment (seconds):";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVaryInc
            // 
            this.txtVaryInc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtVaryInc.Location = new System.Drawing.Point(310, 62);
            this.txtVaryInc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtVaryInc.Name = "txtVaryInc";
            this.txtVaryInc.Size = new System.Drawing.Size(62, 20);
            this.txtVaryInc.TabIndex = 48;
            this.txtVaryInc.Text = "1.0";
            this.txtVaryInc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(7, 32);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(299, 23);
            this.label30.TabIndex = 45;
            this.label30.Text = "Adjustment Factor per Time Step Increment (1/s):";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtThreshold
            // 
            this.txtThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtThreshold.Location = new System.Drawing.Point(310, 32);
            this.txtThreshold.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(62, 20);
            this.txtThreshold.TabIndex = 46;
            this.txtThreshold.Text = "0";
            this.txtThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // grbDynamic2TL
            // 
            this.grbDynamic2TL.Controls.Add(this.label19);
            this.grbDynamic2TL.Controls.Add(this.txtMaxStep);
            this.grbDynamic2TL.Controls.Add(this.label18);
            this.grbDynamic2TL.Controls.Add(this.txtGrowthStep);
            this.grbDynamic2TL.Controls.Add(this.label11);
            this.grbDynamic2TL.Controls.Add(this.txtDTSSDHDT);
            this.grbDynamic2TL.Controls.Add(this.label12);
            this.grbDynamic2TL.Controls.Add(this.txtRampupLoop);
            this.grbDynamic2TL.Controls.Add(this.label13);
            this.grbDynamic2TL.Controls.Add(this.txtDTSSFAC);
            this.grbDynamic2TL.Location = new System.Drawing.Point(31, 307);
            this.grbDynamic2TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Name = "grbDynamic2TL";
            this.grbDynamic2TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Size = new System.Drawing.Size(481, 187);
            this.grbDynamic2TL.TabIndex = 47;
            this.grbDynamic2TL.TabStop = false;
            this.grbDynamic2TL.Text = "Dynamic Time Step Options";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(30, 151);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(278, 23);
            this.label19.TabIndex = 53;
            this.label19.Text = "Maximum Time Step (seconds):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(84, 120);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(224, 23);
            this.label18.TabIndex = 51;
            this.label18.Text = "Growth Step:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(84, 89);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(224, 23);
            this.label11.TabIndex = 49;
            this.label11.Text = "Maximum dH/dT:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(84, 58);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(224, 23);
            this.label12.TabIndex = 47;
            this.label12.Text = "# Ramp-up Loops:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(84, 27);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(224, 23);
            this.label13.TabIndex = 45;
            this.label13.Text = "Safety Factor:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(542, 558);
            this.Controls.Add(this.grbTiming);
            this.Controls.Add(this.grbDynamic3TL);
            this.Controls.Add(this.grbDynamic2TL);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnUpdateAll);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtEndTime);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtStartTime);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtBASEDATE);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTime";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240418965";
            this.Text = "Simulation Timing Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmTime_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmTime_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmTime_HelpRequested);
            this.grbTiming.ResumeLayout(false);
            this.grbTiming.PerformLayout();
            this.grbDynamic3TL.ResumeLayout(false);
            this.grbDynamic3TL.PerformLayout();
            this.grbDynamic2TL.ResumeLayout(false);
            this.grbDynamic2TL.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
