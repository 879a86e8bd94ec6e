/*
 * Shows model results as a 2DV vertical-slice chart on the frmPlotTS base, with a time control
 * that follows either the manager's global time array or a time array taken from one layer. Time
 * changes from timeControl1_TimeScroll or UpdateTimeInput go to UpdateTime. UpdateTime finds the
 * results time index and rebinds the chart through Vertical_Slice_2DV, then refreshes the legend,
 * axes, cell info and the Layer Properties button. WriteIniFile and ReadIniFile save and restore
 * layouts as Layer_NN sections, numbered in profile order. Data export writes each profile's cell
 * layers as tab-separated rows at layer-midpoint elevations, and Ctrl+arrow keys move a selection
 * that MoveCell and FindNextCellProfile share through m_cellSelected and m_layerSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;

using EVRALIX.EE;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Interfaces;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using Parameters = EVRALIX.Common.Enums.Parameters;


namespace EVRALIX
{
    /// <summary>
    /// Implements IFormTimeUpdater so time changes from outside arrive through UpdateTimeInput; the
    /// constructor fixes m_type to View2DV, and the subtitle branches in timeControl1_GlobalCheck
    /// test for that value.
    /// </summary>
    public class frmPlot2DVView : frmPlotTS, IFormTimeUpdater
    {
        /// <summary>
        /// Built in code rather than by the designer; it is enabled only while the chart holds at
        /// least one profile, and its items are rebuilt each time the drop-down opens so they
        /// follow the current profile list.
        /// </summary>
        ToolStripDropDownButton btnLayerProperties;

        /// <summary>
        /// Set to true by ShowEdit just before OnPlot2DVView is raised; nothing in this class sets
        /// it back.
        /// </summary>
        public bool showLPOpt;

        /// <summary>
        /// ShowEdit passes this as the UpdateAxis flag, so a true value lets UpdateTime refit the
        /// axes to the profiles.
        /// </summary>
        public bool IsChangedProfile;

        /// <summary>
        /// Raised from the 'Edit 2DV View' context item before the view re-renders, so settings
        /// changed by subscribers are picked up by the following UpdateTime.
        /// </summary>
        public event EventHandler OnPlot2DVView;

        /// <summary>
        /// Forwarded to the chart view settings dialog, which opens when the user right-clicks
        /// empty legend space.
        /// </summary>
        public event EventHandler OnChange;

        /// <summary>
        /// Raised by ShowPropeties for the profile whose 1-based index is stored in
        /// EEChart1.iProfile.
        /// </summary>
        public event EventHandler OnPropeties;

        /// <summary>
        /// Raised by Ctrl+V, except while the time control is taking key input.
        /// </summary>
        public event EventHandler GotoCell;

        /// <summary>
        /// Sets the chart up as a 2DV view, inserts the Layer Properties button and copies the
        /// shared Chart2DV settings; timeid seeds m_timeId, so the first scroll to any other index
        /// triggers a redraw.
        /// </summary>
        public frmPlot2DVView(Form parent, Model model, ModelManager manager, int timeid = -1)
            : base(parent, model, manager)
        {
            m_timeId = timeid;

            // ToString adds the model's run ID, so the caption shows which model run this view is
            // plotting.
            this.Text = this.ToString();

            m_type = ChartType.View2DV;
            LayoutFilter = "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*";

            EEChart1.ChartType = (int)m_type;
            EEChart1.FileName = "2DV_Data.dat";

            // Starts empty; LoadIniTimeFrame fills it from a layout and UpdateTimeFrames works on
            // it at each time step.
            TimeFrames = new List<TimeFrame>();

            btnContourSettings.Visible = true;
            btnData.Text = "Layer Options";
            btnData.Image = Properties.Resources._25;
            ToolTip toolTip = new ToolTip();

            toolTip.SetToolTip(this.picLegend, "Right mouse click directly on layer to edit layer settings\n" + "Right mouse click anywhere else to set titles");
             
            btnLayerProperties = new ToolStripDropDownButton();
            btnLayerProperties.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            btnLayerProperties.Image = Properties.Resources._86;
            btnLayerProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnLayerProperties.Margin = new Padding(1);
            btnLayerProperties.Name = "btnLayerProperties";
            btnLayerProperties.Text = "Layer Properties";
            btnLayerProperties.Enabled = false;
            btnLayerProperties.DropDownOpening += btnLayerProperties_DropDownOpening;

            // Add to tspTSeries after the "Layer Options" button
            var index = tspTSeries.Items.IndexOf(btnData);
            tspTSeries.Items.Insert(index + 1, btnLayerProperties);

            // Copies the shared chart settings; the chart type and layout filter are assigned
            // again after this copy, so the 2DV values are the ones in force when the constructor
            // ends.
            EEChart1.Set_Properties(TS_General.Chart2DV, true, false, false, false, true);
            EEChart1.cWidth = TS_General.Chart2DV.cWidth;
            EEChart1.cHeight = TS_General.Chart2DV.cHeight;
            EEChart1.Invalidate();
            EEChart1.ChartType = (int)m_type;
            LayoutFilter = "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*";

            try
            {
                // Path.Combine gets one string that is already joined, so it returns that string
                // unchanged; any failure while loading the icon is swallowed and the default icon
                // stays.
                string icon_file = Path.Combine(Application.StartupPath + String.Format("/Images/{0}.ico", 11));
                if (File.Exists(icon_file))
                    Icon = new Icon(icon_file);
            }
            catch { }
        }

        /// <summary>
        /// Makes the time control visible before the base load runs, then binds it to the manager's
        /// global time array at the current index and wires the scroll, option, global-toggle and
        /// key handlers; the Layer Properties button state is set last.
        /// </summary>
        protected override void frm_PlotTimeSeries_Load(object sender, EventArgs e)
        {
            timeControl1.Visible = true;

            base.frm_PlotTimeSeries_Load(sender, e);

            timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, m_manager.TimeArray.Index);

            if (m_model != null)
                timeControl1.BaseDate = m_model.Timing.DateBase;

            timeControl1.TimeScroll += new System.EventHandler(timeControl1_TimeScroll);

            timeControl1.OnOption += new System.EventHandler(ChangeTimeOptions);

            EEChart1.PreviewKeyDown += new PreviewKeyDownEventHandler(EEChart1_PreviewKeyDown);

            timeControl1.GlobalChecked += new EventHandler(timeControl1_GlobalCheck);
            UpdateLayerPropertiesButtonState();
        }
        /// <summary>
        /// Last time index rendered. timeControl1_TimeScroll compares against it to skip redraws
        /// when the index has not changed, and UpdateTime overwrites it with the resolved results
        /// index.
        /// </summary>
        int m_timeId = -1;
        
        /// <summary>
        /// Entry point for time changes driven from outside. It passes global=true, so UpdateTime
        /// ignores the call while this view runs on its own local time array.
        /// </summary>
        public void UpdateTimeInput(DateTime tDatetime, bool play)
        {
            this.UpdateTime(true, tDatetime, play);
        }

        /// <summary>
        /// Rebinds to a new manager and resets the time control to index 0 of that manager's array,
        /// then pushes the model's base date to the chart before repainting.
        /// </summary>
        public override void ChangeBaseDate(ModelManager manager)
        {
            m_manager = manager;
            timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);

            EEChart1.DateBase = m_model.Timing.DateBase;
            picLegend.Invalidate();

            EEChart1.Invalidate();
        }

        private void AddContextMenuItem( ContextMenuStrip m_menu, string text, EventHandler onclick)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, null, onclick);
            m_menu.Items.Add(menuItem);
        }

        /// <summary>
        /// When show is false, hides the border, the time control and the status strip together.
        /// </summary>
        public void ChangeFormStyle(bool show)
        {
            this.FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
            timeControl1.Visible = show;
            this.statusStrip1.Visible = show;
        }

        /// <summary>
        /// Builds the legend menu: 'Edit 2DV View' always, plus a properties item for the resolved
        /// profile. The loop counts visible, legend-shown EFDC layers until the count equals
        /// EEChart1.iProfile. Example: with profiles [hidden, visible, visible] and iProfile 2, ik
        /// is 1 at j=1 and 2 at j=2, so the loop stops on the third profile. If the count never
        /// matches, profile stays as the last one examined.
        /// </summary>
        public void MenuModules(Control ctl, Point pos)
        {
            ContextMenuStrip m_menu = new ContextMenuStrip();
            m_menu.Items.Clear();
            AddContextMenuItem(m_menu, String.Format("Edit 2DV View"), ShowEdit);
            
            ChartProfile profile = null;
            EFDC_Layer layer = null;
            int ik = 0;
            for (int j = 0; j < this.EEChart1.Profiles.Count; j++)
            {
                profile = this.EEChart1.Profiles[j];
                layer = profile.ViewLayer is EFDC_Layer ? (EFDC_Layer)profile.ViewLayer : null;
                if (layer != null && layer.IsVisible && layer.IsLegendOn)
                    ik++;
                if (ik == EEChart1.iProfile)
                    break;
            }

            // Profile is null only when the chart has no profiles, and then no menu is shown at
            // all, not even the edit item.
            if (profile != null)
            {
                AddContextMenuItem(m_menu, String.Format("Properties for '{0}'", profile), ShowPropeties);
                m_menu.Show(ctl, pos);
            }
        }

        /// <summary>
        /// Handles the global-time checkbox. Global mode binds straight to the manager's array.
        /// Local mode clones that array and may then switch to the time array of the first eligible
        /// layer. In both modes the legend subtitle is rebuilt from the time control's text.
        /// </summary>
        public void timeControl1_GlobalCheck(object sender, EventArgs e)
        {
            if (this.timeControl1.UseGlobal)
            {
                int timeIdx = this.m_manager.TimeIndex;
                this.timeControl1.SetTimeArray(this.m_manager, this.m_manager.TimeArray, timeIdx);
            }
            else
            {
                if (this.m_manager != null)
                {
                    int timeIdx = this.m_manager.TimeIndex;
                    this.timeControl1.CloneTimeArray(this.m_manager, this.m_manager.TimeArray, timeIdx);
                    this.SetTimeControlByLayerTimes();
                }
            }
            string strHeader = this.timeControl1.ToString();
            // LPOpt 1 is a column slice (fixed I) and 2 a row slice (fixed J); any other value,
            // including the 0 that a layout stores as UserLine, gives the 'Specified IJ' subtitle.
            if (this.EEChart1.LPOpt == 1 && (this.m_type == ChartType.LongitudinalProfile || this.m_type == ChartType.View2DV))
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Col: I = {0}, Time: {1}", this.EEChart1.IJin, strHeader);
            }
            else if (this.EEChart1.LPOpt == 2 && (this.m_type == ChartType.LongitudinalProfile || this.m_type == ChartType.View2DV))
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Row: J = {0}, Time: {1}", this.EEChart1.IJin, strHeader);
            }
            else
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}", strHeader);
            }
            this.picLegend.Invalidate();
        }

        /// <summary>
        /// Runs in local-time mode only. It finds the first visible profile whose layer is not
        /// fixed in time and whose parameter is neither QREAL nor SSEDTOTALQREAL, then rebinds the
        /// time control to that parameter's time array. Later matching layers are left untouched.
        /// </summary>
        private void SetTimeControlByLayerTimes()
        {
            if (this.timeControl1.UseGlobal)
                return;

            for (int i = 0; i < this.EEChart1.Profiles.Count; i++)
            {
                if (this.EEChart1.Profiles[i].ViewLayer is LPTLayer || this.EEChart1.Profiles[i].ViewLayer is EFDC_Layer)
                {
                    EFDC_Layer layer = (EFDC_Layer)this.EEChart1.Profiles[i].ViewLayer;
                    if (layer != null && layer.IsVisible && !layer.FixedTime && layer.Parameter.ID != Parameters.QREAL
                        && layer.Parameter.ID != Parameters.SSEDTOTALQREAL)
                    {
                        // Stores the control's current index on the layer before the array is
                        // swapped; that index is then the starting position in the new array. The
                        // Julian flag is read before SetTimeArray and written back afterwards, so
                        // the display mode stays the same after the switch.
                        layer.TimeIdx = this.timeControl1.Index;
                        bool isJulian = timeControl1.TimeArray.IsJulian;
                        //convert time array of layer
                        this.timeControl1.SetTimeArray(this.m_manager, this.GetTimeArray(layer.Parameter.ID), layer.TimeIdx);
                        this.timeControl1.TimeArray.IsJulian = isJulian;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores scroll events that arrive while IsProcess is set, which UpdateTime does around
        /// SetTime. It re-renders only when the index has actually changed, but refreshes the
        /// caption text every time.
        /// </summary>
        public override void timeControl1_TimeScroll(object sender, EventArgs e)
        {
            if (IsProcess)
                return;
            if (this.timeControl1.Index != m_timeId)
            {
                m_timeId = this.timeControl1.Index;
                UpdateTime(this.timeControl1.UseGlobal, this.timeControl1.Value);
            }
            this.timeControl1.Text = this.timeControl1.ToString();
        }

        /// <summary>
        /// Fits the chart axes to the profiles. The first visible profile gives its axes to the
        /// chart as bottom and left axes. Each visible profile then widens the primary axes to
        /// cover its Xmin..Xmax and Ymin..Ymax, when the axis autoscales or there is a single
        /// profile. Each profile receives the shared axes back, so all profiles draw on one scale.
        /// Profiles whose layer is not an EFDC_Layer always count as visible.
        /// </summary>
        public void UpdateVSliceChartAxis(List<ChartProfile> m_profiles)
        {
            int i = 0;
            foreach (ChartProfile profile in m_profiles)
            {
                if (!(profile.ViewLayer is EFDC_Layer) || ((EFDC_Layer)profile.ViewLayer).IsVisible)
                {
                    if (i == 0)
                    {
                        this.EEChart1.BottomAxis = profile.XAxis;
                        this.EEChart1.LeftAxis = profile.YAxis;
                    }
                    ChartAxis xAxis = this.EEChart1.PrimaryXAxis();
                    ChartAxis yAxis = this.EEChart1.PrimaryYAxis();

                    profile.Parent = EEChart1; //Important! against several profiles

                    #region Organize
                    // A zero-width range is padded by 0.5 on each side so scaling has a real span;
                    // for example min = max = 3 becomes 2.5..3.5.
                    if (xAxis.MaxVal == xAxis.MinVal)
                    {
                        xAxis.MinVal = xAxis.MinVal - 0.5;
                        xAxis.MaxVal = xAxis.MaxVal + 0.5;
                    }

                    if (yAxis.MaxVal == yAxis.MinVal)
                    {
                        yAxis.MinVal = yAxis.MinVal - 0.5;
                        yAxis.MaxVal = yAxis.MaxVal + 0.5;
                    }

                    // The range only ever widens. MinVal drops to the profile's Xmin when MinVal
                    // is larger or NaN, and MaxVal rises to Xmax when MaxVal is smaller or NaN.
                    // Example: an axis at 0..10 with a profile spanning -2..8 ends at -2..10.
                    if (xAxis.AutoScale || m_profiles.Count == 1)
                    {
                        if (m_profiles.Count == 0 || xAxis.MinVal > profile.Xmin || double.IsNaN(xAxis.MinVal))
                        {
                            xAxis.MinVal = profile.Xmin;
                        }


                        if (m_profiles.Count == 0 || xAxis.MaxVal < profile.Xmax || double.IsNaN(xAxis.MaxVal))
                        {
                            xAxis.MaxVal = profile.Xmax;
                        }

                        if (xAxis.MaxVal == xAxis.MinVal)
                        {
                            xAxis.MinVal -= 0.5;
                            xAxis.MaxVal += 0.5;
                        }

                        // Ticks and the view range are refreshed only when MaxVal is finite;
                        // otherwise the view keeps its earlier limits.
                        if (!Double.IsInfinity(xAxis.MaxVal) && !Double.IsNegativeInfinity(xAxis.MaxVal) && !Double.IsNaN(xAxis.MaxVal))
                        {
                            xAxis.UpdateTicks();

                            xAxis.MaxView = xAxis.MaxVal;
                            xAxis.MinView = xAxis.MinVal;
                        }
                    }

                    // Same widening and padding rules for the vertical axis.
                    if (yAxis.AutoScale || m_profiles.Count == 1)
                    {
                        if (m_profiles.Count == 0 || yAxis.MinVal > profile.Ymin || double.IsNaN(yAxis.MinVal))
                        {
                            yAxis.MinVal = profile.Ymin;
                        }


                        if (m_profiles.Count == 0 || yAxis.MaxVal < profile.Ymax || double.IsNaN(yAxis.MaxVal))
                        {
                            yAxis.MaxVal = profile.Ymax;
                        }

                        if (yAxis.MaxVal == yAxis.MinVal)
                        {
                            yAxis.MinVal -= 0.5;
                            yAxis.MaxVal += 0.5;
                        }

                        if (!Double.IsInfinity(yAxis.MaxVal) && !Double.IsNegativeInfinity(yAxis.MaxVal) && !Double.IsNaN(yAxis.MaxVal))
                        {
                            yAxis.UpdateTicks();

                            yAxis.MaxView = yAxis.MaxVal;
                            yAxis.MinView = yAxis.MinVal;
                        }
                    }

                    profile.XAxis = xAxis;
                    profile.YAxis = yAxis;

                    // A profile with no line style gets a 1-pixel black pen so it always has a pen
                    // to draw with.
                    if (profile.LineStyle == null)
                        profile.LineStyle = new Pen(Color.Black, 1.0f);

                    // A right-docked Y axis hides the left axis, shows the right one and copies
                    // its title. A later left-docked profile turns the left axis back on but
                    // leaves the right axis visible.
                    if (profile.YAxis.Type == DockStyle.Left)
                    {
                        this.EEChart1.LeftAxis.Visible = true;
                    }
                    else if (profile.YAxis.Type == DockStyle.Right)
                    {
                        this.EEChart1.RightAxis.Visible = true;
                        this.EEChart1.LeftAxis.Visible = false;
                        this.EEChart1.RightAxis.Title = profile.YAxis.Title;
                    }

                    // Same swap between bottom and top for a top-docked X axis.
                    if (profile.XAxis.Type == DockStyle.Bottom)
                    {
                        this.EEChart1.BottomAxis.Visible = true;
                    }
                    else if (profile.XAxis.Type == DockStyle.Top)
                    {
                        this.EEChart1.TopAxis.Visible = true;
                        this.EEChart1.BottomAxis.Visible = false;
                        this.EEChart1.TopAxis.Title = profile.XAxis.Title;
                    }
                    i++;
                    #endregion   
                }
            }//end foreach
        }

        /// <summary>
        /// Opens the 2DV shortcut help page; any failure is written to the console and not shown to
        /// the user.
        /// </summary>
        protected override void LoadShortcutKey()
        {
            try
            {
                string title = "Shortcut keys in 2DV View";
                EVRALIX.Controls.frmReport.ShowShortcutKeys(this.m_parent, "Help2DV.htm", title);
            }
            catch (Exception e)
            {
                Console.WriteLine(Constants.ErrorPrefix + e.Message);
            }
        }

        /// <summary>
        /// Builds a time array from the model's output times for one parameter, using the model's
        /// base date, its TBEGIN and the control's Julian setting. When TREF is below 360, the
        /// tolerance is TREF/3600/2; for example TREF 300 gives about 0.0417. Precision is then
        /// raised to 6 if it is below 5.
        /// </summary>
        private Common.TimeSeries.TimeArray GetTimeArray(Common.Enums.Parameters parId)
        {
            int nCnt = 0;
            Common.TimeSeries.TimeArray ta = new Common.TimeSeries.TimeArray(this.m_parent,
                this.m_model.GetTimes(parId, double.NaN, out nCnt, false, -1),
                this.m_model.Timing.DateBase, this.m_model.Timing.TBEGIN, this.timeControl1.TimeArray.IsJulian);

            if (this.m_model.Timing.TREF < 360.0)
            {

                ta.Tolerance = this.m_model.Timing.TREF / 3600.0 / 2.0;
                if (ta.Precision < 5) ta.Precision = 6;
                ta.Format = StringConstants.FormatDateTime;

            }
            return ta;
        }

        /// <summary>
        /// Main refresh path. Calls with global=true are dropped when the view uses local time. The
        /// target time becomes days since the model base date: from timeValue in global mode, from
        /// the control's own value otherwise. That value is mapped to a results index and bound
        /// into the chart, then UpdateTimes loads the values while reporting progress through diag.
        /// Legend, time frames, optional axis refit, profile axes, cell info and the button state
        /// follow.
        /// </summary>
        public void UpdateTime(bool global, DateTime timeValue, bool UpdateAxis = false, IODiagnostic diag = null)
        {
            if (IsProcess)
                return;

            if (global && !this.timeControl1.UseGlobal)
                return;

            double dbl = timeValue.Subtract(this.m_model.Timing.DateBase).TotalDays;
            if (!this.timeControl1.UseGlobal)
                dbl = timeControl1.Value.Subtract(this.m_model.Timing.DateBase).TotalDays;

            if (this.timeControl1.UseGlobal)
            {
                // IsProcess is raised around SetTime so the TimeScroll event this causes returns
                // at once instead of calling back into UpdateTime.
                IsProcess = true;
                this.timeControl1.SetTime(timeValue);
                IsProcess = false;
            }
            // A time before the first result time or after the last one, compared with the
            // manager's tolerance, sets m_timeId to 0 ahead of the lookup below.
            double tolerance = this.m_manager.TimeArray.Tolerance;
            Common.TimeSeries.TimeComparer comparer = new Common.TimeSeries.TimeComparer(tolerance);
            if (this.m_model.Results.Times != null)
            {
                if ((comparer.Compare(dbl, this.m_model.Results.Times[0]) == -1) || (comparer.Compare(this.m_model.Results.Times[this.m_model.Results.Times.Length - 1], dbl) == -1))
                {
                    m_timeId = 0;
                }
            }
            // -999.0 stands for 'no time'; for any other value the results index is looked up from
            // dbl.
            if (dbl != -999.0)
            {
                m_timeId = m_model.Results.TimeIndex(dbl);
            }
            this.Cursor = Cursors.WaitCursor;

            Vertical_Slice_2DV.Binding2DV(m_model, EEChart1, dbl, m_timeId, UpdateAxis);

            tsslStatus.Visible = true;       
            // A null diag falls back to the shared IODiagnostic instance. The link to this form's
            // status strip and progress bar is made on every call, including when a diag is passed
            // in.
            if (diag == null)
                diag = IODiagnostic.Instance; diag.LinkToForm(this, this.statusStrip1, this.tsslStatus, this.toolStripProgressBar1.ProgressBar);
            Vertical_Slice_2DV.UpdateTimes(EEChart1, this.picLegend, m_model, dbl, diag);

            UpdateTimeFrames(global, dbl);
            UpdateLegend();

            tsslStatus.Text = "";
            // The axes are refitted to the profiles only when asked and when no saved layout has
            // been loaded, so axis ranges read from a layout file stay as loaded; bottom-axis
            // autoscale is turned off first.
            if (UpdateAxis && !this.EEChart1.IsSettingLoaded)
            {
                this.EEChart1.BottomAxis.AutoScale = false;
                this.EEChart1.SubTitle.Visible = false;
                this.UpdateVSliceChartAxis(this.EEChart1.Profiles);
            }

                // Profile axes are refreshed on every time step, with both flags false.
                UpdateAxis_Profiles(false, false);

            //try to update cell info if mouse not down (cell info on mouse down)
            if (ptCellInfo is Point)
                GetCellInfoAtPoint((PointF)(Point)ptCellInfo);

            EEChart1.Invalidate();

            this.Cursor = Cursors.Default;
            this.picLegend.Invalidate();
            this.picLegend.Refresh();

            // Refresh layer properties button after data/layers change
            UpdateLayerPropertiesButtonState();

            // now, flush the queued invalidation requests so updated image is shown to user
            Application.DoEvents();

        }

        /// <summary>
        /// Rebuilds the legend subtitle from LPOpt and IJin plus the control's time text, then
        /// sizes and places picLegend over the chart legend's rectangle so the overlay lines up
        /// with it.
        /// </summary>
        private void UpdateLegend()
        {
            if (this.EEChart1.LPOpt == 1)
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Col: I = {0}, Time: {1}",
                    this.EEChart1.IJin, this.timeControl1.ToString());
            }
            else if (this.EEChart1.LPOpt == 2)
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Row: J = {0}, Time: {1}",
                    this.EEChart1.IJin, this.timeControl1.ToString());
            }
            else
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}", this.timeControl1.ToString());
            }
            // Convert.ToInt32 rounds the float to the nearest integer, with halves going to even;
            // for example a width of 120.5 becomes 120.
            picLegend.Width = Convert.ToInt32(EEChart1.Legend.Rect.Width);
            picLegend.Height = Convert.ToInt32(EEChart1.Legend.Rect.Height);
            picLegend.Location = EEChart1.Legend.Location;
            picLegend.Invalidate();
        }

        /// <summary>
        /// After the base class zooms, profile axes are recomputed with the first flag set, then
        /// the chart and legend repaint.
        /// </summary>
        public override void btnZoomExtents_Click(object sender, EventArgs e)
        {
            base.btnZoomExtents_Click(sender, e);
            UpdateAxis_Profiles(true);

            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Handles a right-click on the legend; the click is ignored when the first series is
        /// showing a contour. A hit on a profile (FindProfile above 0) stores its 1-based index and
        /// opens the profile menu. A click anywhere else opens the title and legend settings
        /// dialog, and a parameter change made there triggers a full UpdateTime.
        /// </summary>
        public override void picLegend_MouseClick(object sender, MouseEventArgs e)
        {
            bool isContour = (this.EEChart1.Series.Count > 0 && this.EEChart1.Series[0].IsShowContour &&
                this.EEChart1.Series[0].Contour != null);
            int ik = 0;
            if (e.Button == MouseButtons.Right && !isContour)
            {
                Point ptPoint = new Point(e.X, e.Y);
                ik = this.EEChart1.Legend.FindProfile(picLegend.CreateGraphics(), ptPoint);
                if (ik > 0)
                {
                    this.EEChart1.iProfile = ik;
                    this.MenuModules(this.picLegend, ptPoint); //New context menu for profile;
                }
                else
                {
                    frmChartViewSetting frmReload = new frmChartViewSetting(this.EEChart1, EEChart1.MainTitle, EEChart1.SubTitle, (ChartLegend)EEChart1.Legend);
                    frmReload.OnChange += OnChange;
                    if (frmReload.ShowDialog() == DialogResult.OK)
                    {
                        this.EEChart1.Invalidate();
                        this.picLegend.Invalidate();
                        if (frmReload.changePar)
                        {
                            UpdateTime(timeControl1.UseGlobal, timeControl1.Value);
                            this.EEChart1.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags the LP option, lets subscribers edit the view through OnPlot2DVView, then
        /// re-renders. In global mode the time is the manager's current global value in days, added
        /// to the base date. In local mode the control's own value is used. IsChangedProfile
        /// decides whether the axes are refitted.
        /// </summary>
        private void ShowEdit(object sender, EventArgs e)
        {
            showLPOpt = true;

            if (this.OnPlot2DVView != null)
                this.OnPlot2DVView(this, e);

            DateTime time = this.timeControl1.Value;
            if (this.timeControl1.UseGlobal)
            {
                double tg
                    = this.m_manager.GetTime(this.m_manager.TimeIndex, (Model)null);
                // The base date here comes from the manager's active model, not from m_model.
                EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)this.m_manager.ActiveModel;
                time = model.Timing.DateBase.AddDays(tg);

            }
            this.UpdateTime(this.timeControl1.UseGlobal, time, this.IsChangedProfile);

            this.EEChart1.Invalidate();
        }

        /// <summary>
        /// Expects EEChart1.iProfile to point at the target profile (1-based) already, as set by
        /// the legend click or the Layer Properties menu.
        /// </summary>
        private void ShowPropeties(object sender, EventArgs e)
        {
            this.OnPropeties(this, e);
            this.EEChart1.Invalidate();
        }

        /// <summary>
        /// Items are rebuilt on each opening so they match the current profiles. An untitled
        /// profile is labelled by its 1-based position, so the third one shows as 'Layer 3'; the
        /// 0-based index goes into Tag.
        /// </summary>
        private void btnLayerProperties_DropDownOpening(object sender, EventArgs e)
        {
            btnLayerProperties.DropDownItems.Clear();
            for (int i = 0; i < EEChart1.Profiles.Count; i++)
            {
                var profile = EEChart1.Profiles[i];
                var item = new ToolStripMenuItem(string.IsNullOrEmpty(profile.Title) ? $"Layer {i + 1}" : profile.Title);
                item.Tag = i; // Store profile index
                item.Click += LayerPropertiesItem_Click;
                btnLayerProperties.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Turns the stored 0-based index into the 1-based iProfile value (Tag 0 gives iProfile 1)
        /// before the properties event is raised.
        /// </summary>
        private void LayerPropertiesItem_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                object tagValue = item.Tag;
                if (tagValue is int)
                {
                    int profileIdx = (int)tagValue;
                    EEChart1.iProfile = profileIdx + 1;
                    ShowPropeties(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called after load and at the end of each UpdateTime, because both loading a layout and
        /// rebinding can change how many profiles the chart holds.
        /// </summary>
        private void UpdateLayerPropertiesButtonState()
        {
            btnLayerProperties.Enabled = EEChart1.Profiles.Count > 0;
        }

        /// <summary>
        /// Does nothing when the unit system has not changed; otherwise profile axes are recomputed
        /// with both flags set and the view repaints.
        /// </summary>
        public override void ChangeUnitSystem(UnitSystem unit_system)
        {
            if (this.m_unit == unit_system)
                return;
            this.m_unit = unit_system;

            this.UpdateAxis_Profiles(true, true);
            this.EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Restores a 2DV layout from an ini section. Entries of layoutOpts used here: 0 loads
        /// values, 6 position, 7 font colour, 8 font size. The model changes only when Layer_01's
        /// saved ModelPath exists and resolves to a different loaded model. With values loaded,
        /// profiles are rebuilt from nLayers and the Layer_NN sections; otherwise the existing
        /// profiles only reread their settings. Profiles without a layer parameter are dropped.
        /// Chart settings captured right after the chart read are applied again at the end.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, bool[] layoutOpts, IODiagnostic diag = null)
        {
            int i = 0;
            int layersCount;
            int nLayersProfiles;

            int w = this.Width;
            int h = this.Height;

            var loadValues = layoutOpts[0];
            var loadModelInfo = layoutOpts[4];
            var loadPosition = layoutOpts[6];
            var loadFontSize = layoutOpts[8];
            var loadFontColor = layoutOpts[7];

            fi.ReadControl(this, Section, "Form.CTL", loadFontColor, loadFontSize);
            // Only Layer_01's model path is read, so a single model drives the whole view.
            string sScrPath = Section + String.Format(".Layer_01.ViewLayer");

            Model newModel = null;

            string m_modelPath = fi.ReadString(sScrPath, "ModelPath", "");
            if (Directory.Exists(m_modelPath))
                newModel = this.m_manager.FindModel(m_modelPath);

            //set scr path value
            if (loadValues && newModel != null && newModel != m_model)
            {
                this.m_model = newModel;
                this.timeControl1.SetBaseDate(this.m_model.Timing.DateBase, this.m_model.Timing.TBEGIN);
                this.Text = this.ToString();
            }

            // Slice settings start from the model's current values and are replaced from the file
            // when values are loaded.
            this.EEChart1.LPOpt = m_model.LPOpt;
            this.EEChart1.IJin = m_model.IJin;

            if (loadValues)
            {
                this.EEChart1.IJin = fi.ReadInteger(Section, "RC", 1);
                // 'I' selects column mode (1) and anything else row mode (2); UserLine=true then
                // forces 0, the user-polyline mode, which matches what WriteIniFile writes.
                this.EEChart1.LPOpt = fi.ReadString(Section, "IJ", "I") == "I" ? 1 : 2;
                this.EEChart1.DrapeFile = fi.ReadString(Section, "Polyline", "");

                var lop = fi.ReadBoolean(Section, "UserLine", false);
                this.EEChart1.LPOpt = lop ? 0 : this.EEChart1.LPOpt;
                // Written back to the model so the model holds the slice definition that was just
                // loaded.
                this.m_model.IJin = EEChart1.IJin;
                this.m_model.LPOpt = EEChart1.LPOpt;
                this.m_model.DrapeFile = EEChart1.DrapeFile;
            }

            //profiles          
            layersCount = fi.ReadInteger(Section, "nLayers", 0);

            //chart
            this.EEChart1.ReadIniFile(fi, Section, layoutOpts);
            // Marks the layout as loaded, which makes UpdateTime skip its automatic axis refit.
            this.EEChart1.IsSettingLoaded = true;

            // Snapshot of the chart's freshly read settings; Set_Properties applies it again at
            // the end, after profiles and axes have been rebuilt.
            EFDCChart chartProps = new EFDCChart();
            chartProps.CloneChart(this.EEChart1);

            // When the snapshot holds fewer profiles than the chart, one new profile is appended
            // for each chart profile and their axes are updated.
            if (chartProps.Profiles.Count < this.EEChart1.Profiles.Count)
            {
                i = 0;
                for (; i < this.EEChart1.Profiles.Count; i++)
                {
                    chartProps.Profiles.Add(new ChartProfile(chartProps, i, m_model));
                }
                UpdateProfileAxis(chartProps);
            }

            List<ChartProfile> newprofiles = new List<ChartProfile>();
            if (loadValues)
            {
                //remove colorbar

                foreach (Control ctl in this.EEChart1.Controls)
                {
                    // Existing colour bars are removed from the chart before its profiles are
                    // rebuilt.
                    if (ctl is ColorBar)
                        this.EEChart1.Controls.Remove(ctl);
                }
                // Profiles are recreated empty, one for each saved layer, and GetCellProfiles then
                // fills their cell profiles from the model and the chart.
                this.EEChart1.Profiles.Clear();
                for (i = 0; i < layersCount; i++)
                {
                    this.EEChart1.Profiles.Add(new ChartProfile(this.EEChart1, i, this.m_model));
                }

                nLayersProfiles = this.EEChart1.Profiles.Count;
                if (layersCount > nLayersProfiles)
                {
                    for (i = 0; i < layersCount - nLayersProfiles; i++)
                        this.EEChart1.Profiles.Add(new ChartProfile(this.EEChart1, i, this.m_model));
                }

                List<ChartProfile> profiles = this.EEChart1.Profiles;
                ChartProfile.GetCellProfiles(this, this.m_model, this.EEChart1, ref profiles);

                i = 0;
                foreach (ChartProfile profile in this.EEChart1.Profiles)
                {
                    i++;
                    // Layer sections are numbered from 01 with two digits, in the same order
                    // WriteIniFile writes them.
                    profile.ReadIniFile(fi, Section, "Layer_" + i.ToString("D2"), layoutOpts);
                    // Only profiles whose view layer has a parameter are kept; the Redraw event of
                    // each kept profile repaints the chart and refreshes the form.
                    if (profile.ViewLayer != null && (profile.ViewLayer as EFDC_Layer).Parameter != null)
                    {
                        profile.Redraw += this.EEChart1.ReDraw;
                        profile.Redraw += (s, ev) => { this.Refresh(); };

                        //back-compatible 
                        if (profile.ViewLayer is CompositeLayer)
                        {
                            // A composite layer gets fresh base and secondary surfaces bound to
                            // the models at its stored paths, but only when both folders still
                            // exist.
                            CompositeLayer clayer = (CompositeLayer)profile.ViewLayer;
                            if (Directory.Exists(clayer.BasePath) && Directory.Exists(clayer.SecondPath))
                            {
                                clayer.BaseLayer = new EE_Surface(0);
                                clayer.BaseLayer.Model = this.m_manager.FindModel(clayer.BasePath);
                                clayer.SecondaryLayer = new EE_Surface(0);
                                clayer.SecondaryLayer.Model = this.m_manager.FindModel(clayer.SecondPath);
                                profile.ViewLayer = clayer;
                            }
                        }
                        // Contour display is turned on as soon as any kept profile uses contours.
                        if (profile.IsShowContour)
                        {
                            ShowContour(true);
                        }
                        newprofiles.Add(profile);
                    }
                }
                this.EEChart1.Profiles = newprofiles;

                // The base date is set again because the model may have changed above; the view
                // then renders with UpdateAxis equal to the opposite of loadPosition.
                this.timeControl1.SetBaseDate(this.m_model.Timing.DateBase, this.m_model.Timing.TBEGIN);

                this.UpdateTime(this.timeControl1.UseGlobal, this.timeControl1.Value, !loadPosition, diag);
            }
            else
            {
                // Without values, existing profiles keep their cell data and only reread their
                // per-layer settings.
                i = 0;
                foreach (ChartProfile profile in this.EEChart1.Profiles)
                {
                    i++;
                    profile.ReadIniFile(fi, Section, "Layer_" + i.ToString("D2"), layoutOpts);
                    if (profile.ViewLayer != null && (profile.ViewLayer as EFDC_Layer).Parameter != null)
                    {
                        profile.Redraw += this.EEChart1.ReDraw;
                        profile.Redraw += (s, ev) => { this.Refresh(); };
                        newprofiles.Add(profile);
                    }
                }
                this.EEChart1.Profiles = newprofiles;
            }

            // Turns contours on once, for the first contour profile found; later contour profiles
            // add nothing.
            bool isShowContour = false;
            foreach (ChartProfile profile in this.EEChart1.Profiles)
            {
                if (!isShowContour && profile.IsShowContour)
                {
                    ShowContour(true);
                    isShowContour = true;
                }
            }

            LoadIniTimeFrame(fi, Section);
            // The time display format comes from the TimeFormat sub-section that WriteIniFile
            // writes.
            this.timeControl1.TimeArray.ReadIniFile(fi, string.Format("{0}.TimeFormat", Section));

            // An empty title or the placeholder text 'Main Title' or 'Sub Title' is replaced by
            // the model's title or run title.
            if (string.IsNullOrEmpty(this.EEChart1.MainTitle.Text) || this.EEChart1.MainTitle.Text.Equals("Main Title"))
            {
                this.EEChart1.MainTitle.Text = this.m_model.Title;
            }
            if (string.IsNullOrEmpty(this.EEChart1.SubTitle.Text) || this.EEChart1.SubTitle.Text.Equals("Sub Title"))
            {
                this.EEChart1.SubTitle.Text = this.m_model.RunTitle;
            }

            // After a value load, every profile takes the model's unit system on both axes;
            // otherwise the axes are refitted to the profiles that were kept.
            if (loadValues)
            {
                foreach (ChartProfile profile in EEChart1.Profiles)
                {
                    profile.XAxis.UnitSystem = m_model.Units;
                    profile.YAxis.UnitSystem = m_model.Units;
                }
            }
            else
            {
                this.UpdateVSliceChartAxis(this.EEChart1.Profiles);
            }
            this.EEChart1.Set_Properties(chartProps, true, false, false, false, true);
            UpdateLegend();

            Application.DoEvents();

            // If the form size did not change during the load, the chart is resized to fit;
            // otherwise the current size is assigned again.
            if (w == this.Width && h == this.Height)
            {
                this.UpdateSize(EEChart1);
            }
            else
                this.Size = new Size(this.Width, this.Height);
        }

        /// <summary>
        /// Overrides the base close handler with an empty body, so closing this form runs no extra
        /// work here.
        /// </summary>
        protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the layout in the order ReadIniFile reads it: form, slice definition (UserLine,
        /// Polyline, RC, IJ), counts, per-layer profile settings, chart settings, per-layer view
        /// layer, contour and colour bar sub-sections, then time frames and time format. Layers are
        /// numbered Layer_01, Layer_02 and on, in enumeration order.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            IniWriter.WriteControl(fo, "Form", this);

            // LPOpt 0 is stored as UserLine=true; IJ is 'I' only for LPOpt 1, so both 0 and 2
            // write 'J'.
            fo.WriteLine("UserLine={0}", EEChart1.LPOpt == 0);
            fo.WriteLine("Polyline={0}", EEChart1.DrapeFile);
            fo.WriteLine("RC={0}", EEChart1.IJin);
            fo.WriteLine("IJ={0}", EEChart1.LPOpt == 1 ? "I" : "J");

            //TimeFrames
            fo.WriteLine("TimeFrameCount={0}", TimeFrames.Count);

            int k = 0;

            //write profile
            fo.WriteLine("nLayers={0}", EEChart1.Profiles.Count);
            foreach (ChartProfile profile in EEChart1.Profiles)
            {
                k++;
                profile.WriteIniFile(fo, "Layer_" + k.ToString("D2"));
            }

            // Chart-level settings go after all the Layer_NN profile blocks and before the
            // per-layer sub-sections.
            EEChart1.WriteIniFile(fo, Section, false);

            k = 0;
            foreach (ChartProfile profile in EEChart1.Profiles)
            {
                k++;
                // Composite layers are written by their own writer; every other layer is cast to
                // EFDC_Layer.
                if (profile.ViewLayer is CompositeLayer)
                    ((CompositeLayer)profile.ViewLayer).WriteIniFile(fo, Section + ".Layer_" + k.ToString("D2") + ".ViewLayer");
                else
                    ((EFDC_Layer)profile.ViewLayer).WriteIniFile(fo, Section + ".Layer_" + k.ToString("D2") + ".ViewLayer");

                if (profile.Contour != null)
                    ContourIniSerializer.WriteIniFile(fo, Section + ".Layer_" + k.ToString("D2") + ".Contour", profile.Contour, profile.ContourStyle);
                if (profile.ColorBar != null)
                    profile.ColorBar.WriteIniFile(fo, Section + ".Layer_" + k.ToString("D2") + ".ColorBar");


            }


            //TimeFrames
            k = 0;
            // Time frame sections are numbered from 1; each frame's control layout is written
            // right after its own settings.
            for (; k < TimeFrames.Count; k++)
            {
                TimeFrames[k].WriteIniFile(fo, Section + String.Format(".TimeFrame_{0}", k + 1));
                IniWriter.WriteControl(fo, "", TimeFrames[k]);
            }

            this.timeControl1.TimeArray.WriteIniFile(fo, string.Format("{0}.TimeFormat", Section));

        }

        protected override bool UseSeriesDerivedExportName
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Asks for a .dat path, starting in a #calib_export folder under the model's work path
        /// with the chart's export file name. It then saves the chosen folder as the working folder
        /// and writes the data; any error is shown in a dialog.
        /// </summary>
        public override void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                string filePath = FolderEE.CheckFolder(this.m_model.WorkPath, "#calib_export\\", true);

                saveFileDialog.Filter = "2DV Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                saveFileDialog.Title = "Save 2DV View File";
                saveFileDialog.InitialDirectory = filePath;
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport) + ".dat";

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));

                    this.Cursor = Cursors.WaitCursor;
                    this.ExportToFile(saveFileDialog.FileName);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The toolbar export button goes through the same dialog as the menu item.
        /// </summary>
        public override void btnExport_Click(object sender, EventArgs e)
        {
            this.exportToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Import is not offered for this view; a message tells the user so.
        /// </summary>
        public override void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Common.SystemHelpers.DialogService.Show("This function is not available!");
        }

        /// <summary>
        /// Exports the chart image through the graphics export dialog. The last export's extension
        /// is kept when it is emf, png, jpg, bmp or gif, and png is used otherwise, so 'slice.tif'
        /// becomes 'slice.png' in #analysis. The layout filter sets which layout file may be saved
        /// alongside; for this view it is 'vsl', written as a 2DVView section. A .dat file with the
        /// same base name can be written as well.
        /// </summary>
        public override void btnGraphics_Click(object sender, EventArgs e)
        {
            try
            {
                string ext;

                string m_filter;
                if (Path.GetExtension(EFDC_Chart.FileExport).ToLower() == ".emf" ||
                    Path.GetExtension(EFDC_Chart.FileExport).ToLower() == ".png" ||
                    Path.GetExtension(EFDC_Chart.FileExport).ToLower() == ".jpg" ||
                    Path.GetExtension(EFDC_Chart.FileExport).ToLower() == ".bmp" ||
                    Path.GetExtension(EFDC_Chart.FileExport).ToLower() == ".gif")
                {
                    ext = Path.GetExtension(EFDC_Chart.FileExport).ToLower();
                }
                else
                {
                    ext = ".png";
                }

                m_filter = LayoutFilter;
                string filePath = m_model != null ? FolderEE.CheckFolder(m_model.WorkPath, @"#analysis\", true) : "";
                string fileName = Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport) + ext;
                fileName = Path.Combine(filePath, fileName);
                Size size = new Size(this.EEChart1.Size.Width, this.EEChart1.Size.Height);



                // With the 2DV filter only lyindex becomes -1 and layoutindex stays 0; the other
                // two filters set both to -1.
                int layoutindex = 0;
                int lyindex = 0;
                string ext_layout = "";
                if (m_filter == "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*")
                {
                    layoutindex = -1;
                    lyindex = -1;
                    ext_layout = "eep";
                }
                else if (m_filter == "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*")
                {
                    layoutindex = -1;
                    lyindex = -1;
                    ext_layout = "";
                }
                else if (m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                {
                    lyindex = -1;
                    ext_layout = "vsl";
                }


                EVRALIX.Common.Graphics.Settings.frmGraphicsExport fExport =
                    new EVRALIX.Common.Graphics.Settings.frmGraphicsExport(
                    fileName, this.EFDC_Chart, lyindex, layoutindex, true);
                if (fExport.ShowDialog(this) == DialogResult.OK)
                {

                    EFDC_Chart.FileName = fExport.FileName;
                    ExportImage(fExport.FileName, fExport.BitmapSize);

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetPlotWorkingFolderByGroup(this.m_model.Hash, 2,
                        Path.GetDirectoryName(fExport.FileName));
                    fileName = Path.Combine(Path.GetDirectoryName(fExport.FileName),
                        Path.GetFileNameWithoutExtension(fExport.FileName));
                    // The layout is written as Unicode text next to the image, named with the
                    // image's base name plus ext_layout.
                    if (fExport.bSaveLayout)
                    {
                        string fExportFileName = fileName + "." + ext_layout;
                        using (
                        StreamWriter fo = new StreamWriter(fExportFileName, false, System.Text.Encoding.Unicode))
                        {
                            if (m_filter == "2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*")
                            {
                                EVRALIX.Common.SystemHelpers.FolderSettings.SetPlotWorkingFolderByGroup(this.m_model.Hash, 4, fExportFileName);
                                this.WriteIniFile(fo, "2DVView");
                            }
                        }
                    }

                    if (fExport.bSaveData)
                    {

                        this.ExportToFile(fileName + ".dat");

                    }


                }

            }
            catch (Exception eIM)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(eIM.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies a requested chart size only when both sides are smaller than the primary screen;
        /// the comparison is strict, so 1920x1080 on a 1920x1080 screen is refused with a message.
        /// </summary>
        private void UpdateFormSize(object sender, EVRALIX.Common.SystemHelpers.Rect r)
        {
            int w = r.Width;
            int h = r.Height;
            if (w < Screen.PrimaryScreen.Bounds.Width)
            {
                if (h < Screen.PrimaryScreen.Bounds.Height)
                {
                    this.EFDC_Chart.cWidth = w;
                    this.EFDC_Chart.cHeight = h;
                    UpdateSize(null);
                    return;
                }
            }
            EVRALIX.Common.SystemHelpers.DialogService.Show("Could not set the image size is bigger than the resolution screen");
        }


        /// <summary>
        /// Writes a text export. It starts with header lines for the timestamp, the format and the
        /// profile count. For each profile it writes the profile number, the column names with
        /// units, a count-and-title line, and one tab-separated row per cell layer with distance,
        /// elevation and value, or two components for velocities. Errors go to
        /// ShowReadWriteFileError and are not thrown.
        /// </summary>
        public void ExportToFile(string strFileName)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(strFileName))
                {
                    writer.WriteLine("* Exported from EEMS at {0:yyyy-MM-dd HH:mm:ss}",
                        DateTime.Now);
                    writer.WriteLine("$Format=1.0");
                    writer.WriteLine("$NumberOfProfiles={0}", this.EEChart1.Profiles.Count);
                    int k = 1;
                    float z0 = 0;

                    foreach (ChartProfile profile in this.EEChart1.Profiles)
                    {
                        writer.WriteLine("$ProfileNumber={0}", k++);
                        // Column labels come from the profile's quantity first, then from the axis
                        // title and display units with empty text where those are missing; if
                        // neither exists, the line is left out.
                        if (profile.XQuantity != null)
                            writer.WriteLine("$Column1={0} ({1})", profile.XQuantity.Name, profile.XQuantity.DisplayUnits.Abbr);
                        else if (profile.XAxis != null)
                            writer.WriteLine("$Column1={0} ({1})", profile.XAxis.Title != null ? profile.XAxis.Title.Text : "",
                                profile.XAxis.DisplayUnits != null ? profile.XAxis.DisplayUnits.Abbr : "");
                        if (profile.YQuantity != null)
                            writer.WriteLine("$Column2={0} ({1})", profile.YQuantity.Name, profile.YQuantity.DisplayUnits.Abbr);
                        else if (profile.YAxis != null)
                            writer.WriteLine("$Column2={0} ({1})", profile.YAxis.Title != null ? profile.YAxis.Title.Text : "",
                                profile.YAxis.DisplayUnits != null ? profile.YAxis.DisplayUnits.Abbr : "");
                        // The first number is how many cells follow for this profile, with the
                        // title after a tab.
                        writer.WriteLine("{0}\t{1}", profile.CellProfiles.Count, profile.Title);
                        foreach (CellProfile profCell in profile.CellProfiles)
                        {
                            // z0 starts at the cell's Elev and moves half a layer before and half
                            // a layer after each row, so each row gives the layer's midpoint. For
                            // a non-depth profile with LayThick 2 and DZCK 0.5 in every layer, the
                            // first row is at Elev-0.5, z0 then reaches Elev-1.0, and the second
                            // row is at Elev-1.5. Depth profiles add Depth*DZCK*0.5 instead, so z0
                            // increases.
                            z0 = profCell.Elev;

                            for (int i = 0; i < profCell.Boxs.Count; i++)
                            {
                                if (profile.Type == ProfileType.Depth)
                                    z0 += (float)(profCell.Depth * (float)(Vertical_Slice_2DV.DZCK(m_model, profCell.cell, i) * 0.5));
                                else
                                    z0 -= (float)(profCell.LayThick[i] * (float)(Vertical_Slice_2DV.DZCK(m_model, profCell.cell, i) * 0.5));
                                if (profile.YQuantity.Group == Common.Enums.Group.Velocities)
                                {
                                    // A velocity row writes Veldata component 2, followed by
                                    // component 1 for row slices (LPOpt 2) or component 0
                                    // otherwise.
                                    if (EEChart1.LPOpt == 2)
                                        writer.WriteLine("{0}\t{1}\t{2}\t{3}", profCell.RM, z0,
                                            profCell.Veldata[i][2], profCell.Veldata[i][1]);
                                    else
                                        writer.WriteLine("{0}\t{1}\t{2}\t{3}", profCell.RM, z0,
                                            profCell.Veldata[i][2], profCell.Veldata[i][0]);
                                }
                                else
                                    writer.WriteLine("{0}\t{1}\t{2}", profCell.RM, z0, profCell.data[i]);


                                if (profile.Type == ProfileType.Depth)
                                    z0 += (float)(profCell.Depth * (float)(Vertical_Slice_2DV.DZCK(m_model, profCell.cell, i) * 0.5));
                                else
                                    z0 -= (float)(profCell.LayThick[i] * (float)(Vertical_Slice_2DV.DZCK(m_model, profCell.cell, i) * 0.5));

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(strFileName, e, true);
            }
        }




        /// <summary>
        /// Used as the form caption; the run ID is added in parentheses only when a model is
        /// attached.
        /// </summary>
        public override string ToString()
        {
            return "2DV View " + (this.m_model != null ? " (" + this.m_model.RunID + ")" : "");
        }

        public override void frm_PlotTimeSeries_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (e.Control)
                        MoveCell(-1, 0);
                    else
                        base.frm_PlotTimeSeries_KeyDown(sender, e);
                    break;
                case Keys.Right:
                    if (e.Control)
                        MoveCell(1, 0);
                    else
                        base.frm_PlotTimeSeries_KeyDown(sender, e);
                    break;
                case Keys.Up:
                    if (e.Control)
                        MoveCell(0, 1);
                    else
                        base.frm_PlotTimeSeries_KeyDown(sender, e);
                    break;
                case Keys.Down:
                    if (e.Control)
                        MoveCell(0, -1);
                    else
                        base.frm_PlotTimeSeries_KeyDown(sender, e);
                    break;
                case Keys.V:
                    if (e.Control)
                    {
                        if (!this.timeControl1.IsKeyActive && this.GotoCell != null)
                            this.GotoCell(sender, e);
                    }
                    break;
                default:
                    base.frm_PlotTimeSeries_KeyDown(sender, e);
                    break;
            }
            EFDC_Chart.Invalidate();
        }

        /// <summary>
        /// Returns the first profile cell that matches and shows its info at the cell centre; it
        /// returns null when no profile contains the cell.
        /// </summary>
        public CellProfile SearchCell(Cell cellin)
        {
            CellProfile m_cellprf = null;
            foreach (ChartProfile profile in this.EFDC_Chart.Profiles)
            {
                m_cellprf = profile.SearchCell(cellin);
                if (m_cellprf != null)
                {
                    GetCellInfo(new PointF((float)m_cellprf.cell.Xc, (float)m_cellprf.cell.Yc), profile, m_cellprf);
                    break;
                }
            }
            return m_cellprf;
        }

        /// <summary>
        /// Selection shared by MoveCell and FindNextCellProfile: the last cell found and the layer
        /// index selected within it.
        /// </summary>
        CellProfile m_cellSelected;
        int m_cellIdx;
        int m_layerSelected;

        /// <summary>
        /// Moves the selection in every profile. For velocity profiles (the Velocities group or U)
        /// the J step is reversed before profile.MoveCell is called. A selLayer of 0 or more means
        /// the move stayed inside the profile, and its info is added. A negative selLayer with a
        /// cell means the move crossed a boundary: FindNextCellProfile passes the selection to
        /// profiles of the other kind, and the loop stops. The label shows the manager's time
        /// followed by all the collected info.
        /// </summary>
        private void MoveCell(int dirI, int dirJ)
        {
            CellProfile m_cellprf = null;
            int ij = 0;
            int selLayer = 0;
            string strCells = "";

            foreach (ChartProfile profile in this.EFDC_Chart.Profiles)
            {
                EFDC_Layer layer = profile != null && profile.ViewLayer != null && profile.ViewLayer is EFDC_Layer ? (EFDC_Layer)profile.ViewLayer : null;
                bool isQ0 = layer != null && layer.Parameter != null && (layer.Parameter.Group == Common.Enums.Group.Velocities ||
                                layer.Parameter.ID == Parameters.U);
                m_cellprf = profile.MoveCell(dirI, isQ0 ? -dirJ : dirJ, out selLayer);
                if (m_cellprf != null && selLayer >= 0)
                {
                    m_cellSelected = m_cellprf;
                    m_layerSelected = selLayer;
                    // Only the first block added gets true as the third argument (ij == 0).
                    strCells += profile.ShowCellInfo(m_cellprf, null, ij == 0);
                    ij++;
                }
                else if (selLayer < 0 && m_cellprf != null)
                {
                    strCells += FindNextCellProfile(profile, m_cellprf, selLayer);
                    break;
                }
            }

            string s = "";
            if (this.m_manager != null)
                s = this.m_manager.TimeString("Time: ", "\n");

            lblCellInfo.Visible = false;

            s += strCells;

            lblCellInfo.Visible = true;
            lblCellInfo.Text = s;
        }

        /// <summary>
        /// Handles a selection that has left its profile (k &lt; 0). Selections are cleared on
        /// every profile of the same kind as the source, velocity or not. Each profile of the other
        /// kind is then searched for the selected cell at layer 0, and each cell found becomes the
        /// new selection, with its info returned. For k &gt;= 0 it does nothing and returns an
        /// empty string.
        /// </summary>
        private string FindNextCellProfile(ChartProfile profile, CellProfile m_cellprf, int k)
        {
            string s = "";
            EFDC_Layer layer = profile != null && profile.ViewLayer != null && profile.ViewLayer is EFDC_Layer ? (EFDC_Layer)profile.ViewLayer : null;

            int ij = 0;
            bool isQ0 = layer != null && layer.Parameter != null && (layer.Parameter.Group == Common.Enums.Group.Velocities ||
                            layer.Parameter.ID == Parameters.U);

            if (k < 0 && m_cellprf != null)  //Next layer
            {
                ij = 0;
                m_cellSelected = m_cellprf;
                m_layerSelected = 0;

                foreach (ChartProfile profile1 in this.EFDC_Chart.Profiles)
                {
                    layer = profile1 != null && profile1.ViewLayer != null && profile1.ViewLayer is EFDC_Layer ? (EFDC_Layer)profile1.ViewLayer : null;
                    bool isQ1 = layer != null && layer.Parameter != null && (layer.Parameter.Group == Common.Enums.Group.Velocities ||
                                    layer.Parameter.ID == Parameters.U);

                    if (isQ1 == isQ0)
                        profile1.ClearSelection();

                }

                k = 0;
                foreach (ChartProfile profile2 in this.EFDC_Chart.Profiles)
                {
                    layer = profile2 != null && profile2.ViewLayer != null && profile2.ViewLayer is EFDC_Layer ? (EFDC_Layer)profile2.ViewLayer : null;
                    bool isQ2 = layer != null && layer.Parameter != null && (layer.Parameter.Group == Common.Enums.Group.Velocities ||
                                    layer.Parameter.ID == Parameters.U);

                    if (isQ2 != isQ0)
                    {
                        // Each search starts from the latest selection, so a match found in one
                        // profile becomes the cell searched for in the next.
                        if (m_cellSelected != null)
                            m_cellprf = profile2.SearchCell(m_cellSelected.cell, k);
                        if (m_cellprf != null)
                        {
                            m_cellSelected = m_cellprf;
                            m_layerSelected = k;
                            s += profile2.ShowCellInfo(m_cellprf, null, ij == 0);
                            ij++;
                        }

                    }
                }
            }
            return s;
        }
    }
}
