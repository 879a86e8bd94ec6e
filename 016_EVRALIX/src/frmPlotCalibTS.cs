/*
 * Shows calibration time series in a chart form built on frmPlotTS, with paging over stations
 * (Groups, indexed by GroupIdx) and over interval pages (SeriesIdx out of nSeries). Each station
 * keeps its own chart layout in CalTS, and all interval pages share one layout in m_CalTSInterval.
 * Before a station step, the chart's settings are copied into CalTS[GroupIdx]. Then the index
 * changes, a navigation event lets the owner load data for the new index, and UpdateCurStation
 * runs. Loading, saving, applying and resetting layouts are also handed to the owner through
 * events, and saving all layouts is done here.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX
{
    /// <summary>
    /// Most handlers index CalTS with the inherited GroupIdx, and several of them check first that
    /// it lies inside CalTS. The chart is read with Set_Properties(EEChart1, ...) to store a
    /// layout, and written with EEChart1.Set_Properties(layout, ...) to restore one.
    /// </summary>
    public class frmPlotCalibTS : frmPlotTS
    {
        /// <summary>
        /// Every navigation event is raised after GroupIdx or SeriesIdx has already changed, so
        /// handlers must read the new index. OnPlotNext is also raised after a page is typed and
        /// after a layout reset.
        /// </summary>
        public event EventHandler OnPlotPrev;
        public event EventHandler OnPlotNext;
        /// <summary>
        /// OnPlotLoad is raised before the comments are rebuilt. OnPlotSave is raised from the save
        /// menu and on close, in both cases after the current layout has been stored.
        /// </summary>
        public event EventHandler OnPlotLoad;
        public event EventHandler OnPlotSave;
        /// <summary>
        /// OnApply is raised only on the apply path of the layout settings dialog, and only after
        /// ApplySetting is set to true. OnReset is raised after every CalTS entry has been reset.
        /// </summary>
        public event EventHandler OnApply;
        public event EventHandler OnReset;
        public event EventHandler OnClose;

        /// <summary>
        /// When false, btnApplyStyle_Click does nothing.
        /// </summary>
        public bool ShowPage;
        /// <summary>The layout read for all stations at once, when the layout file holds one.</summary>
        public EE.EFDCChart SharedLayout;

        private List<List<EE.EFDCSeries>> listseries;
        /// <summary>
        /// btnSaveAllLayout_Click indexes CalTS by every Groups index, so it needs at least
        /// Groups.Count entries.
        /// </summary>
        public List<EE.EFDCChart> CalTS = new List<EE.EFDCChart>();
        /// <summary>
        /// Every Set_Properties call here passes true as its third argument only when this is
        /// ComparisonType.Flow.
        /// </summary>
        public ComparisonType Calitype = ComparisonType.All;            // Type of calibration series (Data series or Flow series)

        /// <summary>
        /// Each interval step stores the chart here. After the owner redraws, only the bottom axis
        /// is taken from the new plot, and the rest of the stored layout is put back on the chart.
        /// </summary>
        private EE.EFDCChart m_CalTSInterval = new EE.EFDCChart();   // purpose for combining the data in same page
        /// <summary>
        /// Taken from IODiagnostic.Instance and linked to this form's status strip, label and
        /// progress bar in each constructor.
        /// </summary>
        private Common.IODiagnostic m_diag;
        public List<Station> Stations;
        /// <summary>
        /// Copied from the layout settings dialog. A value of zero or more applies the chart's
        /// layout to the current station; a negative value resets every station to
        /// TS_General.ChartTS.
        /// </summary>
        public int SettingOpt;

        /// <summary>
        /// Zero-based interval page. The title shows SeriesIdx + 1 of nSeries, so SeriesIdx 0 with
        /// nSeries 3 reads "Interval: 1/3".
        /// </summary>
        public int SeriesIdx;
        public int nSeries;

        /// <summary>
        /// Without a ModelManager the previous/next series buttons are hidden, so this form offers
        /// no station stepping through them.
        /// </summary>
        public frmPlotCalibTS(Form parent, Model model)
            : base(parent, model)
        {            
            btnPreviousSeries.Visible = false;
            btnNextSeries.Visible = false;
			
            this.btnAnimation.Visible = false;
            this.Text = this.ToString();
            m_diag = IODiagnostic.Instance; m_diag.LinkToForm(this, this.statusStrip1, this.tsslStatus, this.toolStripProgressBar1.ProgressBar);
            try
            {
                // Path.Combine with one argument returns it unchanged, so the path comes from
                // plain string concatenation. Any failure while loading the icon is swallowed and
                // the form keeps its default icon.
                string imgfile = System.IO.Path.Combine(Application.StartupPath + string.Format("/Images/{0}.ico", 79));
                if (File.Exists(imgfile))
                {
                    this.Icon = new Icon(imgfile);
                }
            }
            catch { }
        }
        /// <summary>
        /// Unlike the other constructor, this one shows the previous/next series buttons.
        /// </summary>
        public frmPlotCalibTS(Form parent, Model model, ModelManager manager, IODiagnostic diag = null)
            : base(parent, model, manager)
        {
            btnPreviousSeries.Visible = true;
            btnNextSeries.Visible = true;
            this.btnAnimation.Visible = false;
            this.Text = this.ToString();
            m_diag = IODiagnostic.Instance; m_diag.LinkToForm(this, this.statusStrip1, this.tsslStatus, this.toolStripProgressBar1.ProgressBar);
            try
            {
                string imgfile = System.IO.Path.Combine(Application.StartupPath + string.Format("/Images/{0}.ico", 79));
                if (File.Exists(imgfile))
                {
                    this.Icon = new Icon(imgfile);
                }
            }
            catch { }
        }
        protected override void frm_PlotTimeSeries_Load(object sender, EventArgs e)
        {
            base.frm_PlotTimeSeries_Load(sender, e);
            // The interval controls appear only when there is more than one interval; previous is
            // disabled on the first page.
            if (this.nSeries > 1)
            {
                this.btnPreviousInterval.Visible = true;
                this.btnPreviousInterval.Enabled = this.SeriesIdx > 0;
                this.btnNextInterval.Visible = true;
                this.txtCurPage.Visible = true;
            }
        }
        protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The chart is stored into the current station before the prompt, so a save handler
            // raised below writes the latest settings.
            if (CalTS.Count > 0 && EVRALIX.Common.Utilities.IsBetween(GroupIdx, 0, CalTS.Count - 1))
            {
                CalTS[GroupIdx].Set_Properties(this.EEChart1, true, this.Calitype == ComparisonType.Flow, true, false, true);
                CalTS[GroupIdx].IsSettingLoaded = true;
            }
            isClosing = true;
            // The user is asked to save only when the model uses layouts and the chart was
            // changed.
            if (m_model != null && m_model.Calibration.isUseLayout && EEChart1.IsChanged)
            {                
                DialogResult dr = Common.SystemHelpers.DialogService.Show("The Plot settings will be lost before closing window. Do you want to save these settings to file?", "", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    if (OnPlotSave != null)
                    {
                        OnPlotSave(this, e);
                    }
                }
            }
        }
        public override void btnApplyStyle_Click(object sender, EventArgs e)
        {
            if (this.ShowPage)
            { 
                int nSeries = 0;    
                // ApplySetting becomes true only on the apply path, so both cancel and reset leave
                // it false.
                ApplySetting = false;
                frmLayoutSettingCalib frmsettingcalib = new frmLayoutSettingCalib();
                Utilities.SetControlCenter(this, frmsettingcalib);
                if (frmsettingcalib.ShowDialog(this) == DialogResult.OK)
                {
                    this.SettingOpt = frmsettingcalib.SettingOpt;            
                    EEChart1.IsChanged = true;
                    if (frmsettingcalib.SettingOpt >= 0)
                    {
                        // The entry is rebuilt with one empty series per chart series, so that
                        // Set_Properties has a target for each; a chart with 4 series gives 4 new
                        // EFDCSeries.
                        CalTS[GroupIdx].Series.Clear();
                        nSeries = EEChart1.Series.Count;                       
                        for (int i = 0; i < nSeries; i++)
                        {
                            CalTS[GroupIdx].Series.Add(new EFDCSeries());
                        }                        

                        CalTS[GroupIdx].Set_Properties(this.EFDC_Chart, true, this.Calitype == ComparisonType.Flow, true, false, true);
                        CalTS[GroupIdx].IsSettingLoaded = true;

                        ApplySetting = true;
                        if (OnApply != null)
                        {
                            OnApply(this, e);                                                           
                        }
                    }
                    else
                    {
                        // This loop runs over the stations that have an entry in CalTS, which may
                        // hold fewer entries than Groups.
                        for (int j = 0; j < Groups.Count && j < CalTS.Count; j++)
                        {
                            CalTS[j].Series.Clear();
                            nSeries = EEChart1.Series.Count;
                            for (int i = 0; i < nSeries; i++)
                            {
                                CalTS[j].Series.Add(new EFDCSeries());
                            }
                            CalTS[j].Set_Properties(TS_General.ChartTS, true, this.Calitype == ComparisonType.Flow, false, false, true);
                            CalTS[j].IsSettingLoaded = false;
                        }                                       
                        // The chart on screen takes the same default layout, so the change is
                        // visible before the stations are redrawn.
                        this.EFDC_Chart.Set_Properties(TS_General.ChartTS, true, this.Calitype == ComparisonType.Flow, false, false, true);
                        if (OnReset != null)
                        {
                            OnReset(this, e);
                        }
                        // The default chart holds no series: the station on screen is drawn
                        // again, as showing a station draws it, and then the chart and its legend.
                        OnPlotNext?.Invoke(this, e);
                        EFDC_Chart.Invalidate();
                        picLegend.Invalidate();
                    }                    
                }
            }
        }
        public override void btnSetting_Click(object sender, EventArgs e)
        {
            // The base settings dialog runs first. The current station's entry is then rebuilt
            // from the chart, unless GroupIdx lies outside CalTS.
            base.btnSetting_Click(sender, e);
            if (GroupIdx < 0 || GroupIdx >= CalTS.Count) return;

            CalTS[GroupIdx].Series.Clear();
            int nSeries = EEChart1.Series.Count;
            for (int i = 0; i < nSeries; i++)
            {
                CalTS[GroupIdx].Series.Add(new EFDCSeries());
            }

            CalTS[GroupIdx].Set_Properties(this.EFDC_Chart, true, this.Calitype == ComparisonType.Flow, true, false, true);
        }

        /// <summary>
        /// Overridden to false for this form; frmPlotTS decides what that changes.
        /// </summary>
        protected override bool UseSeriesDerivedExportName => false;

        public override void dataSeriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits EEChart1.Series and its legend directly; the current station's
            // entry is updated from them only on OK.
            frmEFDCSeries frmSers = new frmEFDCSeries(EEChart1.Series, EEChart1.Legend, (int)this.Type, false);
            if (this.Type == ChartType.VerticalProfile || this.Type == ChartType.LongitudinalProfile)
            {
                frmSers.Text = "Line Settings";
            }
            else
            {
                frmSers.Text = "Data Series";
            }
            frmSers.isCalibrationTool = true;
            Utilities.SetControlCenter(this, frmSers);
            if (frmSers.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                picLegend.Visible = EEChart1.Legend.Visible;
                UpdateAxis(true, false, false);
                if (GroupIdx >= 0 && GroupIdx < CalTS.Count)
                {
                    // Only indices present in both lists are copied. An entry with 5 series and a
                    // chart with 3 updates the first 3 and leaves the other 2 as they were.
                    for (int i = 0; i < CalTS[GroupIdx].Series.Count; i++)
                    {
                        if (i < EEChart1.Series.Count && i < EEChart1.Series.Count)
                        {
                            CalTS[GroupIdx].Series[i].Set_Properties(EEChart1.Series[i], true, false);
                        }
                    }
                }

                EEChart1.Invalidate();
                picLegend.Invalidate();

                EEChart1.IsChanged = true;
            }
        }

        public override void btnPreviousSeries_Click(object sender, EventArgs e)
        {
            // The layout is stored before GroupIdx moves, or it would be saved under the station
            // being opened.
            UpdateCurrentLayout();
            GroupIdx--;
            // Going back from the first station asks whether to wrap to the last one; otherwise
            // the form stays at station 0.
            if (GroupIdx < 0)
            {
                DialogResult dr = Common.SystemHelpers.DialogService.Show("This is the first ploting series.\nDo you want to plot the last series?", "Time-series Plotting", MessageBoxButtons.YesNo);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                    GroupIdx = Groups.Count - 1;
                else
                    GroupIdx = 0;
            }

            if (OnPlotPrev != null)
            {
                OnPlotPrev(this, e);
            }
            UpdateCurStation(GroupIdx);
        }
        /// <summary>
        /// Pads the entry with empty series until it matches the chart's count; series are only
        /// ever added, never removed. An entry with 2 series and a chart with 5 gains 3. It then
        /// copies the chart into the entry and marks it loaded with LayoutOpts Yes, and it does
        /// nothing to CalTS when GroupIdx &gt;= CalTS.Count.
        /// </summary>
        private void UpdateCurrentLayout()
        {
            EEChart1.DateBase = m_model.Timing.DateBase;
            if (GroupIdx < CalTS.Count)
            {                
                bool isflow = Calitype == ComparisonType.Flow;
                if (CalTS[GroupIdx].Series.Count < EEChart1.Series.Count)
                {
                    int nSeries = EEChart1.Series.Count - CalTS[GroupIdx].Series.Count;
                    for (int i = 0; i < nSeries; i++)
                    {
                        CalTS[GroupIdx].Series.Add(new EVRALIX.EE.EFDCSeries());
                    }
                }
                CalTS[GroupIdx].Set_Properties(EEChart1, true, isflow, true, false, true);
                CalTS[GroupIdx].IsSettingLoaded = true;
                CalTS[GroupIdx].LayoutOpts = ApplyLayoutOption.Yes;
            }
        }
        /// <summary>
        /// Jumps straight to the first station rather than one step back; btnNextStation_Click
        /// likewise jumps to the last one.
        /// </summary>
        public override void btnPreviousStation_Click(object sender, EventArgs e)
        {
            UpdateCurrentLayout();
            GroupIdx = 0;
            if (OnPlotPrev != null)
            {
                OnPlotPrev(this, e);
            }
            UpdateCurStation(GroupIdx);
        }
        public override void btnNextStation_Click(object sender, EventArgs e)
        {
            UpdateCurrentLayout();
            GroupIdx = Groups.Count - 1;
            if (OnPlotNext != null)
            {
                OnPlotNext(this, e);
            }
            UpdateCurStation(GroupIdx);
        }
        public override void btnPreviousInterval_Click(object sender, EventArgs e)
        {
            EEChart1.DateBase = m_model.Timing.DateBase;
            // The interval layout is padded and filled from the chart in the same way
            // UpdateCurrentLayout fills a station's entry.
            if (m_CalTSInterval.Series.Count < EEChart1.Series.Count)
            {
                int nAdd = EEChart1.Series.Count - m_CalTSInterval.Series.Count;
                for (int i = 0; i < nAdd; i++)
                {
                    m_CalTSInterval.Series.Add(new EVRALIX.EE.EFDCSeries());
                }
            }
            m_CalTSInterval.Set_Properties(EEChart1, true, Calitype == ComparisonType.Flow, true, false, true);
            m_CalTSInterval.LayoutOpts = ApplyLayoutOption.Yes;
            m_CalTSInterval.IsSettingLoaded = true;

            // On the first page nothing is redrawn and only the buttons' enabled states are
            // refreshed.
            if (SeriesIdx > 0)
            {
                SeriesIdx--;
                if (OnPlotPrev != null)
                {
                    OnPlotPrev(this, e);
                }

                // The new plot's bottom axis is kept, because it spans the new interval, and the
                // rest of the stored style is restored over the freshly drawn chart.
                m_CalTSInterval.BottomAxis.SetProperties(EEChart1.BottomAxis, true, false, false);
                this.EEChart1.Set_Properties(m_CalTSInterval, true, Calitype == ComparisonType.Flow, false, false, true);
                this.EEChart1.Invalidate();
                this.picLegend.Invalidate();

                this.Text = this.ToString();
                // SeriesIdx + 1 goes in so that UpdateCurPage writes the same SeriesIdx back and
                // shows the one-based page.
                UpdateCurPage(SeriesIdx + 1);
            }
            this.btnPreviousInterval.Enabled = this.SeriesIdx > 0;
            this.btnNextInterval.Enabled = this.SeriesIdx < nSeries;
        }
        public override void btnNextInterval_Click(object sender, EventArgs e)
        {
            EEChart1.DateBase = m_model.Timing.DateBase;
            if (m_CalTSInterval.Series.Count < EEChart1.Series.Count)
            {
                int nAdd = EEChart1.Series.Count - m_CalTSInterval.Series.Count;
                for (int i = 0; i < nAdd; i++)
                {
                    m_CalTSInterval.Series.Add(new EVRALIX.EE.EFDCSeries());
                }
            }            
            m_CalTSInterval.Set_Properties(EEChart1, true, Calitype == ComparisonType.Flow, true, false, true);
            // Unlike the previous-interval handler, this step does not set LayoutOpts on the
            // interval layout.
            m_CalTSInterval.IsSettingLoaded = true;
            // With nSeries 3, "next" advances only while SeriesIdx is 0 or 1.
            if (SeriesIdx < nSeries - 1)
            {
                SeriesIdx++;
                if (OnPlotNext != null)
                {
                    OnPlotNext(this, e);
                }

                // Keeps the bottom axis of the newly drawn interval and restores the rest of the
                // stored style, as the previous step does.
                m_CalTSInterval.BottomAxis.SetProperties(EEChart1.BottomAxis, true, false, false);
                this.EEChart1.Set_Properties(m_CalTSInterval, true, Calitype == ComparisonType.Flow, false, false, true);                
                this.EEChart1.Invalidate();
                this.picLegend.Invalidate();
                
                this.Text = this.ToString();
                UpdateCurPage(SeriesIdx + 1);
            }
            this.btnNextInterval.Enabled = this.SeriesIdx < nSeries;
            this.btnPreviousInterval.Enabled = this.SeriesIdx > 0;
        }                
        public void UpdateCurPage(int seriesIdx)
        {
            // The argument is the one-based page shown in the text; SeriesIdx takes the zero-based index.
            this.SeriesIdx = seriesIdx - 1;
            // An argument of 3 sets SeriesIdx to 2 and shows "3" in the box.
            this.txtCurPage.Text = seriesIdx.ToString();
        }
        public override void txtCurPage_Leave(object sender, EventArgs e)
        {
            // Text that does not parse makes TryParse yield 0, which becomes -1 and is clamped to
            // page 1. Text "7" with nSeries 3 becomes 6 and is clamped to 2, which is page 3. The
            // box itself is not rewritten.
            int.TryParse(this.txtCurPage.Text, out this.SeriesIdx);
            SeriesIdx--;
            if (SeriesIdx < 0)
                SeriesIdx = 0;

            if (SeriesIdx >= nSeries)
                SeriesIdx = nSeries - 1;

            this.btnPreviousInterval.Enabled = this.SeriesIdx > 0;
            this.btnNextInterval.Enabled = this.SeriesIdx < nSeries;

            // OnPlotNext is raised even when the page did not change, so the chosen interval is
            // always redrawn.
            if (OnPlotNext != null)
            {
                OnPlotNext(this, e);
            }
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }
        public override void btnNextSeries_Click(object sender, EventArgs e)
        {
            UpdateCurrentLayout();
            GroupIdx++;
            // Past the last station the user is asked whether to wrap to the first one; otherwise
            // the form stays on the last. With no groups no prompt is shown and the incremented
            // GroupIdx is kept.
            if (GroupIdx > Groups.Count - 1 && Groups.Count >= 1)
            {
                GroupIdx = Groups.Count - 1;
                DialogResult dr = Common.SystemHelpers.DialogService.Show("This is the last ploting series.\nDo you want to plot the first series?", "Time-series Plotting", MessageBoxButtons.YesNo);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                    GroupIdx = 0;
                else
                    GroupIdx = Groups.Count - 1;
            }
            if (OnPlotNext != null)
            {
                OnPlotNext(this, e);
            }
            UpdateCurStation(GroupIdx);
        }        
        public override void btnSaveAllLayout_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog
                {
                    Filter = LayoutFilter,
                    Title = "Save an Layout File",
                    InitialDirectory = System.IO.Path.Combine(Common.SystemHelpers.FolderSettings.ModelFolder, "#analysis\\")
                };
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // The on-screen chart is stored first, so the current station is saved with
                    // its unsaved edits.
                    CalTS[GroupIdx].Set_Properties(this.EEChart1, true, this.Calitype == ComparisonType.Flow, true, false, true);

                    try
                    {
                        // The chosen file is overwritten and written as Unicode.
                        using (StreamWriter sw = new StreamWriter(dlg.FileName, false, Encoding.Unicode))
                        {
                            for (int i = 0; i < Groups.Count; i++)
                            {
                                // There is one INI section per station, named by the group value
                                // padded to two digits; Groups[i] = 3 writes section
                                // "ChartLayout_03".
                                string Section_Name = "ChartLayout_" + Groups[i].ToString("D2");
                                CalTS[i].WriteIniFile(sw, Section_Name, true);

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write error is reported here. The working folder is still set and the
                        // cursor restored, because the error does not reach the outer catch.
                        Common.CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                    }
                    Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }        
        public override void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The entry is updated only when GroupIdx is inside CalTS; the owner's OnPlotSave
            // handler does the actual writing.
            if (Utilities.IsBetween(GroupIdx, 0, CalTS.Count - 1))
            {
                CalTS[GroupIdx].Set_Properties(EEChart1, true, Calitype == ComparisonType.Flow, true, false, true);
            }
            if (OnPlotSave != null)
            {
                OnPlotSave(this, e);
            }
        }
        public override void loadLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // The owner's handler reads the layout. The comments are then removed and rebuilt
            // around the redraw, so they match the loaded chart.
            if (OnPlotLoad != null)
            {
                OnPlotLoad(this, e);
            }

            RemovePicComments();

            EEChart1.Invalidate();
            picLegend.Invalidate();

            InitPicComments();
        }
        /// <summary>
        /// After the load dialog read a layout into this plot: the axes follow the loaded series
        /// (the Y axes stay as loaded with ignoreYaxes) and the chart and its comments are redrawn.
        /// </summary>
        public void RefreshLoadedLayout(bool ignoreYaxes)
        {
            // UpdateAxis runs before the redraw so that the axes already fit the loaded series
            // when painting happens.
            UpdateAxis(true, false, ignoreYaxes);
            RemovePicComments();
            EEChart1.Invalidate();
            picLegend.Invalidate();
            InitPicComments();
        }
        public override string ToString()
        {
            // With RunID "R1", nSeries 3, SeriesIdx 1, 4 groups and GroupIdx 0, this gives
            // "Time-Series (R1). Interval: 2/3. Station: 1/4".
            string title = "Time-Series" + ((this.m_model != null) ? " (" + this.m_model.RunID + ")" : "");
            if (this.nSeries > 1)
            {
                title += string.Format(". Interval: {0}/{1}", this.SeriesIdx + 1, this.nSeries);
            }
            if (this.Groups != null && this.Groups.Count > 1)
            {
                title += string.Format(". Station: {0}/{1}", GroupIdx + 1, this.Groups.Count);
            }
            return title;
        }

        #region Windows Forms Designer generated code        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlotCalibTS));
            this.EEChart1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // EEChart1
            //            
            this.EEChart1.Bitmap = ((System.Drawing.Bitmap)(resources.GetObject("EEChart1.Bitmap")));
            this.EEChart1.cHeight = 415;
            this.EEChart1.Location = new System.Drawing.Point(0, 33);
            this.EEChart1.Size = new System.Drawing.Size(890, 258);            
            // 
            // picLegend
            //
            this.picLegend.BorderStyle = BorderStyle.None;
            this.picLegend.Size = new System.Drawing.Size(124, 26);
            // 
            // frmPlotCalibTS
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(890, 365);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmPlotCalibTS";
            this.ResizeEnd += new System.EventHandler(this.frmPlotCalibTS_ResizeEnd);
            this.EEChart1.ResumeLayout(false);
            this.EEChart1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLegend)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
        #endregion

        /// <summary>
        /// Copies the chart's new cWidth and cHeight into the current station's layout so a later
        /// save keeps the resized size. It uses CalTS[GroupIdx] without a range check.
        /// </summary>
        private void frmPlotCalibTS_ResizeEnd(object sender, EventArgs e)
        {
            frmPlotCalibTS frmpltcalTS = sender as frmPlotCalibTS;
            int width = frmpltcalTS.EFDC_Chart.cWidth;
            int height = frmpltcalTS.EFDC_Chart.cHeight;

            EE.EFDCChart chart = CalTS[GroupIdx];

            CalTS[GroupIdx].cWidth = width;
            CalTS[GroupIdx].cHeight = height;
            CalTS[GroupIdx].Size = new Size(width, height);
            // chart is the same object as CalTS[GroupIdx], so its client size takes the size set
            // just above.
            chart.ClientSize = chart.Size;
        }
    }
}
