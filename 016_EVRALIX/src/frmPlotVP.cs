/*
 * Draws vertical profiles in a chart window: for each selected grid cell and each parameter layer,
 * it plots values against elevation, stacking points up through the water column or down into the
 * sediment bed. VerticalProfilesPlot builds the series, or refills series a loaded layout
 * restored, and adds observed profiles from each layer's data file plus water-surface and bottom
 * lines per cell. TSUpdateTime later refills those same series in place whenever the time changes.
 * Time arrives through UpdateTime, from the shared model time or from the form's own time control.
 * Series are found again by layer ID and cell ID, with -2 and -3 reserved for the surface and
 * bottom lines. Layouts round-trip through WriteIniFile and ReadIniFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Interfaces;

using DataPoint = EVRALIX.DataPoint;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX;

/// <summary>
/// Derives from frmPlotTS and overrides its export naming, form load, time handling and layout
/// reading and writing for profile charts.
/// </summary>
public class frmPlotVP : frmPlotTS, IFormTimeUpdater
{
    /// <summary>
    /// Last slider index handled by timeControl1_TimeScroll; starting at -1 means the first scroll
    /// event always redraws. TimeIndex lets callers read or set it directly.
    /// </summary>
    private int m_timeId = -1;
    public int TimeIndex { get => m_timeId; set => m_timeId = value; }

    /// <summary>
    /// Cells chosen for plotting, in the order their series are built. VerticalProfilesPlot refuses
    /// a null or empty list with a message, and ReadIniFile rebuilds the list from a layout's
    /// Cell_n_L keys.
    /// </summary>
    private List<Cell> m_selcells = null;
    public List<Cell> SelCells { get => m_selcells; set => m_selcells = value; }

    /// <summary>
    /// Parameter layers to plot, one profile series per layer and cell; TSUpdateTime refreshes only
    /// those still matched by a chart series, and ReadIniFile replaces the manager with one rebuilt
    /// from the layout.
    /// </summary>
    public EFDCLayerManager VPLayers = new(null);

    //receive real depth from Gather xyp
    private float[] m_depth;
    /// <summary>
    /// m_depth and m_bottom hold per-cell depth and bottom elevation for the current time, indexed
    /// like the cell array passed to GetWaterDepth and GetBottomElevation; when either is null the
    /// code falls back to each cell's BELV and Depth.
    /// </summary>
    private float[] m_bottom;

    /// <summary>
    /// Shared diagnostic instance tied to this form's status strip and progress bar in the
    /// constructor; it is handed to the data readers so their progress text shows here.
    /// </summary>
    protected IODiagnostic diag;

    /// <summary>
    /// Observed profiles read from each layer's DataFile, added in VPLayers order on every
    /// VerticalProfilesPlot call, and read by TSUpdateTime to redraw the observation series.
    /// </summary>
    public List<TimeseriesVPData> VPData;
    /// <summary>
    /// Per-layer flag set by LoadVeticalProfileData; the array is reallocated to the layer count on
    /// each VerticalProfilesPlot call.
    /// </summary>
    public bool[] IsDataLoaded;

    /// <summary>
    /// m_type is set first because the chart type number and the icon path are both taken from it.
    /// The shared IODiagnostic is linked to this form's status controls, and the time control
    /// starts in global mode.
    /// </summary>
    public frmPlotVP(Form parent, Model model, ModelManager manager)
        : base(parent, model, manager)
    {
        m_type = ChartType.VerticalProfile;

        LayoutFilter = @"Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*";

        m_manager = manager;
        EEChart1.ChartType = (int)m_type;
        EEChart1.FileName = "VP_Data.dat";
        TimeFrames = new List<TimeFrame>();
        Text = ToString();

        diag = IODiagnostic.Instance; diag.LinkToForm(this, statusStrip1, tsslStatus, toolStripProgressBar1.ProgressBar);
        Text = ToString();


        LayoutFilter = @"Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*";
        timeControl1.UseGlobal = true;
        try
        {
            // The icon file name is the integer value of m_type; a missing file leaves the default
            // icon, and any load error is swallowed so the form still opens.
            string ico = Path.Combine(Application.StartupPath + $@"/Images/{(int)m_type}.ico");
            if (File.Exists(ico))
                Icon = new Icon(ico);
        }
        catch { }

    }

    /// <summary>
    /// Files exported from this form get the VP_ prefix.
    /// </summary>
    protected override string ExportNamePrefix => "VP_";

    /// <summary>
    /// The primary export keeps series whose layer is an EFDC_Layer with a parameter whose ID is
    /// neither 301 nor 1300, the same pair TSUpdateTime skips; observation series, which are given
    /// no layer, fall outside it.
    /// </summary>
    protected override IEnumerable<EFDCSeries> PrimaryExportedSeries => ExportedSeries.Where(s => s.layer is EFDC_Layer layer && layer.Parameter != null && (int)layer.Parameter.ID != 301 && (int)layer.Parameter.ID != 1300);

    /// <summary>
    /// Profile values run along the X axis, since VerticalProfilesPlot stores the layer parameter
    /// in XQuantity and elevation in YQuantity, so the export reads the quantity from XQuantity; a
    /// null series yields null.
    /// </summary>
    protected override EFDC.Parameter.Parameter PlottedQuantity(EFDCSeries series) => series?.XQuantity;

    #region Time Control

    /// <summary>
    /// Shows the time control, runs the base load, then points the control at the manager's time
    /// array at index 0 and at the model's base date. Handlers are attached after the base load so
    /// scrolling, option changes, key presses and the global check box reach this form's handlers.
    /// </summary>
    protected override void frm_PlotTimeSeries_Load(object sender, EventArgs e)
    {
        timeControl1.Visible = true;
        base.frm_PlotTimeSeries_Load(sender, e);
        timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
        if (m_model != null)
            timeControl1.BaseDate = m_model.Timing.DateBase;

        timeControl1.TimeScroll += timeControl1_TimeScroll;
        timeControl1.OnOption += ChangeTimeOptions;

        EEChart1.PreviewKeyDown += EEChart1_PreviewKeyDown;
        timeControl1.GlobalChecked += timeControl1_GlobalCheck;
    }

    /// <summary>
    /// Overrides the base close handler with an empty body, so closing this form runs none of the
    /// base class's close handling.
    /// </summary>
    protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
    {
    }

    /// <summary>
    /// Rebinds to the new manager and resets the time control to index 0 of its time array; the
    /// chart's base date is taken from m_model, not from the manager, and the legend and chart are
    /// repainted.
    /// </summary>
    public override void ChangeBaseDate(ModelManager manager)
    {
        m_manager = manager;
        timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
        EEChart1.DateBase = m_model.Timing.DateBase;

        picLegend.Invalidate();
        EEChart1.Invalidate();
    }

    /// <summary>
    /// Forwards an outside time as a global update, which UpdateTime ignores while this view keeps
    /// local time.
    /// </summary>
    public void UpdateTimeInput(DateTime tDatetime, bool play)
    {
        UpdateTime(true, tDatetime, play);
    }

    /// <summary> The profile keeps its own time, starting at the given one (a 2D view's frame), instead of following the main window's. </summary>
    public void UseLocalTime(DateTime time)
    {
        // Order matters: UseGlobal must be false before timeControl1_GlobalCheck so that call
        // takes the CloneTimeArray path, and UpdateTime is called with global false so its early
        // return for global updates does not skip the redraw.
        timeControl1.UseGlobal = false;
        timeControl1_GlobalCheck(this, EventArgs.Empty);
        timeControl1.SetTime(time);
        UpdateTime(false, time);
    }

    //recheck the global time array box
    public void timeControl1_GlobalCheck(object sender, EventArgs e)
    {
        // Global mode gives the control the manager's time array at the manager's current index;
        // local mode calls CloneTimeArray with the same array and index instead, and does nothing
        // when no manager is set.
        if (timeControl1.UseGlobal)
        {
            int id = m_manager.TimeIndex;
            timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, id);
        }
        else
        {
            if (m_manager != null)
            {
                int id = m_manager.TimeIndex;
                timeControl1.CloneTimeArray(m_manager, m_manager.TimeArray, id);
            }
        }
    }

    //update time intervals (slider)
    public override void timeControl1_TimeScroll(object sender, EventArgs e)
    {
        // Redraws only when the slider index actually changes, caching it in m_timeId so repeated
        // events for one index cost nothing; the update is local and uses the control's current
        // value.
        if (timeControl1.Index != m_timeId)
        {
            m_timeId = timeControl1.Index;
            UpdateTime(false, timeControl1.Value);
        }
    }

    #endregion

    /// <summary>
    /// Opens the HelpVP.htm shortcut page through frmReport; any failure is written to the console
    /// with the error prefix rather than shown to the user.
    /// </summary>
    protected override void LoadShortcutKey()
    {
        try
        {
            string helptitle = "Shortcut keys in Vertical Profile";
            frmReport.ShowShortcutKeys(m_parent, @"HelpVP.htm", helptitle);
        }
        catch (Exception ex)
        {
            Console.WriteLine(Constants.ErrorPrefix + ex.Message);
        }
    }

    #region Time Updater

    /// <summary>
    /// Update time from model manager or other view
    /// </summary>
    public void UpdateTime(bool global, DateTime timeValue, bool UpdateAxis = false)
    {
        // IsProcess is raised only around SetTime below, so any UpdateTime reached while the
        // control is being moved returns here instead of re-entering.
        if (IsProcess)
            return;

        // In global mode the control is moved to the incoming time first, so the slider and the
        // drawn profile agree before the time is read back from the control.
        if (timeControl1.UseGlobal)
        {
            //cross process between timecontrol1_timescroll and updatetime
            IsProcess = true;
            timeControl1.SetTime(timeValue);
            IsProcess = false;
        }

        //if this is global time array, update independent view 
        if (global && !timeControl1.UseGlobal)
            return;

        // get time for current view
        double time = timeControl1.GetTime(m_model.Timing.DateBase);
        double tol = m_manager.TimeArray.Tolerance;
        Common.TimeSeries.TimeComparer comp = new(tol);

        // The drawn time is the control's value converted against the model's base date; time
        // frames are updated with it before the profile series are refilled.
        UpdateTimeFrames(global, time);

        TSUpdateTime(time, diag);
    }

    /// <summary>
    /// Refills existing profile, observation and surface/bottom series for a new time and adds no
    /// chart entries, so it depends on VerticalProfilesPlot having built the series; with no series
    /// it returns at once.
    /// </summary>
    public void TSUpdateTime(double time, IODiagnostic diag = null)
    {
        int i, j, k;
        float elev = 0;
        int idx = 0;
        double[] times;
        float[][] data;

        float[][][] baseData = null;
        float[][] bedThick = null;
        int[] bedTop = null;
        idx = 0;
        if (EEChart1.Series.Count < 1)
            return;

        // j is the index of the requested time among the output times within the manager's
        // tolerance; it selects the depth and bottom arrays, while each layer later gets its own
        // index k from GetTimes.
        times = m_model.Results.GetTimes(m_model.Results.OutputWS);
        j = m_model.Results.FindTime(times, time, Manager.TimeArray.Tolerance);
        k = j;
        EFDCSeries series_2 = null;
        bool isNewSeries = false;
        List<Cell> Distinct_Cell = new List<Cell>();
        List<object> layers = new List<object>();
        EFDC_Layer vpLayer = null;
        // Collects the cell behind every chart series, then Distinct removes repeats so each cell
        // is read once; the resulting order defines the rows of data, m_depth and m_bottom below.
        for (int cell = 0; cell < EEChart1.Series.Count; cell++)
        {
            Cell temp_cell = m_model.Grid.Cell(EEChart1.Series[cell].CellIdx);
            if (temp_cell != null) { Distinct_Cell.Add(temp_cell); }
        }

        List<Cell> UsedCells = Distinct_Cell.Distinct().ToList();
        



        // Keeps a VPLayers layer only if some chart series has a matching layer: same parameter,
        // ClassOption, Type, WQOption, ToxicOption, DOCutoff, TimeOption and TimeLen, with series
        // of parameter ID 301 or 1300 never matching. Composite layers must also name the same
        // base and secondary models. isNewSeries is true once such a match is found.
        for (int sv = 0; sv < VPLayers.Layers.Count; sv++)
        {
            EFDC_Layer Var_Layer = (EFDC_Layer)VPLayers.Layers[sv];

            isNewSeries = false;
            for (int plot = 0; plot < EEChart1.Series.Count; plot++)
            {
                vpLayer = EEChart1.Series[plot].layer as EFDC_Layer;
                isNewSeries = vpLayer != null && (int)vpLayer.Parameter.ID != 301 && (int)vpLayer.Parameter.ID != 1300 && Var_Layer.Parameter == vpLayer.Parameter && Var_Layer.ClassOption == vpLayer.ClassOption && Var_Layer.Type == vpLayer.Type && Var_Layer.WQOption == vpLayer.WQOption && Var_Layer.ToxicOption == vpLayer.ToxicOption && Var_Layer.DOCutoff == vpLayer.DOCutoff
                   && Var_Layer.TimeOption == vpLayer.TimeOption && Var_Layer.TimeLen == vpLayer.TimeLen;
                if (isNewSeries && Var_Layer is CompositeLayer && vpLayer is CompositeLayer)
                {
                    CompositeLayer comp_layer = (CompositeLayer)VPLayers.Layers[sv];
                    CompositeLayer existing_layer = (CompositeLayer)EEChart1.Series[plot].layer;
                    isNewSeries = comp_layer.BaseLayer.Model == existing_layer.BaseLayer.Model && comp_layer.SecondaryLayer.Model == existing_layer.SecondaryLayer.Model;
                }
                if (isNewSeries) break;
            }
            if (isNewSeries) { layers.Add(VPLayers.Layers[sv]); }


        }

        // With no resolvable cell there is no row to refresh, so nothing is redrawn.
        if (UsedCells == null  || UsedCells.Count < 1)
            return;

        int[] cells = new int[UsedCells.Count];
        // The result readers take cell.ID - 1, the same offset used for kc below and throughout
        // VerticalProfilesPlot.
        for (int n_cell = 0; n_cell < UsedCells.Count; n_cell++) { cells[n_cell] = UsedCells[n_cell].ID - 1; }

        //get bottom position and water depth
        m_depth = m_model.Results.GetWaterDepth(time, j, cells, false, false);
        m_bottom = m_model.Results.GetBottomElevation(time, j, cells, false);

        // i walks the matched layers while idx walks chart series positions in the order
        // VerticalProfilesPlot added them: one profile per layer and cell, directly followed by
        // its observation series when one exists. Refreshing stops once idx passes the last
        // series.
        for (i = 0; i < layers.Count; i++)
        {

            vpLayer = (EFDC_Layer)layers[i];
            EFDC.Parameter.Parameter selectedPar = vpLayer.Parameter;
            if (vpLayer != null && UsedCells != null)
            {
                if (idx >= EEChart1.Series.Count)
                    break;

                // Each parameter has its own output times: k is this parameter's index near the
                // requested time and fndTime the stored time at k; with no time list the request
                // time and index 0 are used, and k == 0 also sets the GetDataVP flag.
                times = m_model.GetTimes(selectedPar.ID, time, out k);
                double fndTime = time;
                if (times == null) k = 0;
                if (times != null) fndTime = times[k];

                //used to get the correct surface variable if it is composite
                if (vpLayer.Type == EVRALIX.Common.ViewLayers.LayerType.Composite)
                {
                    // Reads the same parameter from the base and the secondary model and lets the
                    // composite layer combine the two row sets with AssignData2D.
                    CompositeLayer clayer = (CompositeLayer)layers[i];
                    float[][] data_1 = EFDC_Layers.GetDataVP(UsedCells, out baseData, clayer.BaseLayer.Model, selectedPar.ID,
                         fndTime, k, k == 0, ref vpLayer, null, diag);
                    float[][] data_2 = EFDC_Layers.GetDataVP(UsedCells, out baseData, clayer.SecondaryLayer.Model, selectedPar.ID,
                         fndTime, k, k == 0, ref vpLayer, null, diag);
                    data = clayer.AssignData2D(data_1, data_2);
                }
                else
                    data = EFDC_Layers.GetDataVP(UsedCells, out baseData, m_model, selectedPar.ID,
                        fndTime, k, k == 0, ref vpLayer, null, diag);



                // Sediment-bed parameters, bed toxics included, are drawn downward from the bed
                // surface using bed top indices and thicknesses; all others are drawn upward
                // through the water column. LayerOption is set to m_model.KB or Grid.KC to match.
                bool isBedParameter = vpLayer.Parameter.Group == Common.Enums.Group.SedimentBed || vpLayer.Parameter.ID == Parameters.eToxic_Sed;

                if (isBedParameter)
                {
                    vpLayer.LayerOption = m_model.KB;
                    BedSedimentTop top = (BedSedimentTop)m_model.GetParameter(Parameters.PAR_bedtop);
                    bedTop = top.GetBedTop(time, k, cells);
                    bedThick = Vertical_Slice_2DV.GetBedThick(m_model, time, k, cells);
                }
                else
                {
                    vpLayer.LayerOption = m_model.Grid.KC;
                }

                if (data != null)
                {
                    // j now indexes UsedCells, which is also the row order of data, m_depth and
                    // m_bottom.
                    for (j = 0; j < UsedCells.Count; j++)
                    {
                        Cell cell = UsedCells[j];
                        if (cell != null)
                        {
                            float[] tdata = data[j];

                            if (isBedParameter)
                            {
                                // Bed rows pass through GetBedValue with NSEDFLUME, and the
                                // thicknesses below get the same conversion, so values and
                                // thicknesses line up by index.
                                tdata = VerticalAggregation.GetBedValue(m_model.SedimentBed.NSEDFLUME, data[j]);
                            }

                            if (idx >= EEChart1.Series.Count)
                                break;

                            // kc holds cell.ID - 1, the cell index that DZCK takes.
                            int kc = cell.ID - 1;

                            // The series to refill is found by layer ID and cell ID, the pair
                            // VerticalProfilesPlot stored in LayerIdx and CellIdx.
                            series_2 = FindSeries(vpLayer.ID, cell.ID);
                            if (series_2 == null) { series_2 = new EFDCSeries(EEChart1); }

                            // Starting elevation: when Grid.KC exceeds the cell's KL it is the
                            // bottom plus depth times DZCK(kc, KL - 1) over 2, e.g. bottom 10,
                            // depth 4 and DZCK 0.25 give 10 + 4 × 0.25 / 2 = 10.5; when they are
                            // equal it is the bottom itself. Time-varying arrays are used when
                            // both exist, else BELV and Depth.
                            if (m_model.Grid.KC - cell.KL > 0)
                            {
                                if (m_depth != null && m_bottom != null)
                                    elev = m_bottom[j] + m_depth[j] * m_model.Grid.DZCK(kc, cell.KL - 1) / 2;
                                else
                                    elev = cell.BELV + cell.Depth * m_model.Grid.DZCK(kc, cell.KL - 1) / 2;
                            }
                            else if (m_model.Grid.KC - cell.KL == 0)
                            {
                                if (m_depth != null && m_bottom != null)
                                    elev = m_bottom[j];
                                else
                                    elev = cell.BELV;
                            }

                            series_2.XQuantity = selectedPar;

                            // Only profile series are rebuilt here, and their old points are
                            // cleared first so each refresh shows only the current time.
                            if (vpLayer != null && (int)vpLayer.Parameter.ID != 301 && (int)vpLayer.Parameter.ID != 1300) // profile, not elevation and bed elevation
                            {
                                if (series_2.Points != null) { series_2.Points.Clear(); }

                                if (isBedParameter && bedThick != null)
                                {
                                    // Bed profile: every point sits at the bed surface minus the
                                    // converted thickness at that index, e.g. bottom 10 and
                                    // thickness 0.3 plot at 9.7.
                                    float[] thicks = isBedParameter ? VerticalAggregation.GetBedValue(m_model.SedimentBed.NSEDFLUME, bedThick[j]) : bedThick[j];
                                    if (m_depth != null && m_bottom != null)
                                        elev = m_bottom[j];
                                    else
                                        elev = cell.BELV;

                                    // The index range depends on NSEDFLUME: above zero it runs
                                    // from bedTop - 1 to m_model.KB - 1, otherwise from KB -
                                    // bedTop + 1 to KB - 1; e.g. KB 5 and bedTop 3 give indices 2
                                    // to 4 or 3 to 4. Indices beyond the thickness array are
                                    // skipped.
                                    int kb = bedTop[j];
                                    int kl = m_model.KB;
                                    if (m_model.SedimentBed.NSEDFLUME > 0)
                                    {
                                        kl = kb - 1;
                                        kb = m_model.KB;
                                    }
                                    else
                                    {
                                        kl = m_model.KB - kb + 1;
                                        kb = m_model.KB;
                                    }

                                    int cnt = Math.Abs(kb - kl) + 1;
                                    for (int kk = kl; kk < kb; kk++)
                                    {
                                        if (kk < thicks.Length)
                                        {
                                            series_2.Add(tdata[kk], elev - thicks[kk]);
                                        }
                                    }
                                }
                                else
                                {
                                    // When KC equals KL, the value at index KL - 1 is drawn as a
                                    // dashed vertical segment through the bottom, the half-way
                                    // point and the surface; e.g. bottom 10, depth 4 and DZCK 1
                                    // give points at 10, 12 and 14.
                                    if (m_model.Grid.KC == cell.KL)
                                    {
                                        //handle SURF WQ for z = 0
                                        bool isVarDep = m_depth != null && m_bottom != null;

                                        float pelv = isVarDep ? m_bottom[j] : cell.BELV;
                                        float pdepth = isVarDep ? m_depth[j] : cell.Depth;

                                        float pelv2 = pelv + pdepth * m_model.Grid.DZCK(kc, cell.KL - 1) / 2;
                                        float pelv3 = pelv + pdepth;

                                        series_2.Add(tdata[cell.KL - 1], pelv);
                                        series_2.Add(tdata[cell.KL - 1], pelv2);
                                        series_2.Add(tdata[cell.KL - 1], pelv3);

                                        series_2.LineStyle.DashStyle = DashStyle.Dash;
                                    }
                                    else
                                    {
                                        // Otherwise the first value sits at the starting elevation
                                        // and each higher index adds depth times the mean of DZCK
                                        // at kk and kk - 1. Example: KL 1, KC 3, bottom 10, depth
                                        // 4 and every DZCK 1/3 give 10.67, 12.00 and 13.33. The
                                        // depth array is used only when this parameter's index k
                                        // is above zero.
                                        series_2.Add(tdata[cell.KL - 1], elev);

                                        for (int kk = cell.KL; kk < m_model.Grid.KC; kk++)
                                        {
                                            if (k > 0 && m_depth != null)//var depth         
                                                elev += (float)(m_depth[j] * (m_model.Grid.DZCK(kc, kk) + m_model.Grid.DZCK(kc, kk - 1)) / 2);
                                            else//const            
                                                elev += (float)(cell.Depth * (m_model.Grid.DZCK(kc, kk) + m_model.Grid.DZCK(kc, kk - 1)) / 2);

                                            series_2.Add(tdata[kk], elev);
                                        }
                                    }

                                }

                                //add Time series data here
                                TimeseriesVPData tsvp = VPData[i];
                                // Observations are redrawn only when the layer's file gave
                                // profiles and an observed time lies within tolerance of the
                                // current time; the observation series is taken to sit right after
                                // its profile, at idx + 1, and its title shows the observed date.
                                if (tsvp != null && tsvp.pfDatas.Count > 0)
                                {
                                    int timeId = m_model.Results.FindTime(tsvp.Times.ToArray(), time, m_model.Manager.TimeArray.Tolerance);
                                    if (Utilities.IsBetween(timeId, 0, tsvp.Times.Count - 1))
                                    {
                                        EFDCSeries obsSeries = EEChart1.Series[idx + 1];

                                        obsSeries.Title = "Data: " + m_model.Timing.DateBase.AddDays(tsvp.Times[timeId]).ToString("yyyy-MM-dd HH:mm:ss");

                                        EEChart1.Series[idx + 1].Points.Clear();
                                        List<List<DataPoint>> datas = tsvp.pfDatas;
                                        // Each observed Y is subtracted from elev as the profile
                                        // left it, so observations plot as distances below that
                                        // level; e.g. elev 13.3 and Y 2 give 11.3. idx then steps
                                        // past the observation series.
                                        for (int n1 = 0; n1 < datas[timeId].Count; n1++)
                                            EEChart1.Series[idx + 1].Add(new DataPoint(datas[timeId][n1].X, elev - datas[timeId][n1].Y));

                                        idx++;
                                    }
                                }
                            }
                            // Moves to the next series slot after each profile, whether or not it
                            // was refilled.
                            idx += 1;
                        }
                    }
                }
            }
        }

        // Axes are rescaled from the refreshed profiles first because the surface and bottom lines
        // below span BottomAxis.MinVal to MaxVal; a second rescale follows once those lines are
        // redrawn.
        UpdateAxis(false, false, false);
        bool bfirst = true;
        // Surface and bottom lines are refreshed only for the first layer with Level 1, one pair
        // per selected cell, found through the reserved series IDs -2 and -3 that AddBotElev
        // assigns.
        for (int layer = 0; layer < VPLayers.Layers.Count; layer++)
        {
            vpLayer = VPLayers.Layers[layer] is EFDC_Layer eFDC_Layer ? (EFDC_Layer)VPLayers.Layers[layer] : null;
            if (vpLayer != null && vpLayer.Parameter != null && Convert.ToInt32(vpLayer.Level) == 1)
            {
                EFDC.Parameter.Parameter selectedPar = vpLayer.Parameter;
                #region elevation and bottom elevation
                i = 0;
                foreach (Cell cell in m_selcells)
                {
                    if (bfirst)
                    {
                        // The depth and bottom arrays are used only past manager time index 0; at
                        // index 0 the surface is the cell's BELV + Depth.
                        if (m_manager.TimeIndex > 0 && m_depth != null && m_bottom != null) // for progressive time step
                            elev = m_bottom[i] + m_depth[i];
                        else
                            elev = cell.BELV + cell.Depth;

                        #region Water Surface Elevation

                        series_2 = FindSeries(-2, cell.ID);
                        if (series_2 != null)
                        {
                            series_2.Points.Clear();
                            // Each line is horizontal: two points at one elevation at the left and
                            // right ends of the bottom axis.
                            series_2.Add((float)EEChart1.BottomAxis.MinVal, elev);
                            series_2.Add((float)EEChart1.BottomAxis.MaxVal, elev);
                        }
                        #endregion

                        #region Bottom Elevation

                        series_2 = FindSeries(-3, cell.ID);
                        if (series_2 != null)
                        {
                            series_2.Points.Clear();
                            series_2.Add((float)EEChart1.BottomAxis.MinVal, m_bottom != null ? m_bottom[i] : cell.BELV);
                            series_2.Add((float)EEChart1.BottomAxis.MaxVal, m_bottom != null ? m_bottom[i] : cell.BELV);
                        }
                        #endregion


                    }
                    i++;
                }
                bfirst = false;
                #endregion
            }
        }
        

        UpdateAxis(false, false, false);

        // Export name, legend time text and chart are refreshed, and DoEvents lets the repaint run
        // before returning.
        RefreshAutoExportFileName();
        UpdateLegend();
        EEChart1.Invalidate();
        Application.DoEvents();




    }


    #endregion


    #region Vertical Profile Loader
    /// <summary>
    /// Builds the chart from scratch, or, while a layout is loading (EFDC_Chart.IsSettingLoaded),
    /// reuses the series it restored, matched by layer ID and cell ID. Shows a message and returns
    /// when no layers or cells are selected, and reports when nothing could be plotted. isShow
    /// false keeps the form hidden.
    /// </summary>
    public void VerticalProfilesPlot(IODiagnostic diag, double time, bool isShow = true)
    {
        if (VPLayers == null || VPLayers.Layers.Count < 1)
        {
            DialogService.Show("There are no parameters selected for plotting!  Try again.");
            return;
        }

        if (m_selcells == null || m_selcells.Count < 1)
        {
            DialogService.Show("No cells are selected for plotting!", "Extracting Vertical Profiles");
            return;
        }

        // Observation data is reread for every layer on each call; entries are added in VPLayers
        // order, so VPData[n] belongs to layer n.
        VPData = new List<TimeseriesVPData>();

        float elev = 0;
        int iTime = m_manager.TimeIndex;

        bool isLoadSetting = EFDC_Chart.IsSettingLoaded;

        int[] cells = m_selcells.Select(c => c.ID - 1).ToArray();

        // The left axis title becomes Elevation except while loading a layout whose option 4 is
        // set or whose options are missing; then the loaded title stays.
        EFDC_Chart.LeftAxis.Title.Text = !isLoadSetting || EFDC_Chart.LoadLayoutOpts != null && !EFDC_Chart.LoadLayoutOpts[4] ? "Elevation" : EFDC_Chart.LeftAxis.Title.Text; //default title 

        if (diag != null)
            diag.SetText("Loading data...");

        IsDataLoaded = new bool[VPLayers.Layers.Count];

        // If any layer uses ice, the depth read below is requested with ice for all cells.
        bool anyLayerUsingIce = VPLayers.Layers.Any(l => (l as EFDC_Layer)?.UseIce ?? false);

        Cursor = Cursors.WaitCursor;

        EFDC.Parameter.Parameter baseParam = null;
        Units[] Basepar_U = null;
        Units[] par_U = null;
        Units U_P = null;
        Units U_P_check = null;
        bool hasDifUnits = false;
        string parName = "";

        // Unit comparison runs only with two or more layers. The first layer is the base, and U_P
        // gets a unit only when it is a water-column toxic, bed toxic, biota or biota density
        // layer, since only those branches fill Basepar_U; so hasDifUnits can become true only for
        // such a base.
        if (VPLayers.Layers.Count > 1)
        {
            EFDC_Layer lyr1 = (EFDC_Layer)VPLayers.Layers[0];
            baseParam = lyr1.Parameter;
            if (baseParam != null)
            {
                if (baseParam.ID == Parameters.eToxic_WC) // water column toxic
                {
                    parName = ToxicWC.GetToxOpt(lyr1.ToxicOption, out Basepar_U); // get parameter name only                        
                }
                else if (baseParam.ID == Parameters.eToxic_Sed)// bed
                {
                    parName = ToxicBed.GetToxOpt(lyr1.ToxicOption, out Basepar_U);// get parameter name only                        
                }
                else if (baseParam.ID == Parameters.eBiota) // Biota name
                {
                    parName = Biota.NameWithUnit((WQBioUnitOptions)lyr1.WQOption, m_model, lyr1.Request, false);///Biota name
                    Biota.GetUnits((WQBioUnitOptions)lyr1.WQOption, out Basepar_U);
                }
                else if (baseParam.ID == Parameters.eBiotaDensity) // Biota name
                {
                    parName = BiotaDensity.GetLyrName(m_model, lyr1.ClassOption);///Biota name
                    BiotaDensity.GetUnits((WQBioUnitOptions)lyr1.WQOption, out Basepar_U);
                }

                // A unit is picked by the parameter's UnitSystem only when more than one unit is
                // listed; otherwise U_P stays null.
                U_P = Basepar_U != null && Basepar_U.Length > 1 ? Basepar_U[(int)baseParam.UnitSystem] : null;
            }

            // hasDifUnits becomes true at the first layer whose parameter ID differs from the base
            // and whose unit abbreviation differs, and the scan stops there; a layer with no
            // parameter keeps the previous result.
            foreach (EFDC_Layer layer in VPLayers.Layers)
            {
                if (layer.Parameter != null)
                {
                    if (layer.Parameter.ID == Parameters.eToxic_WC) // water column toxic
                    {
                        ToxicWC.GetToxOpt(layer.ToxicOption, out par_U); // get parameter name only                        
                    }
                    else if (layer.Parameter.ID == Parameters.eToxic_Sed)// bed
                    {
                        ToxicBed.GetToxOpt(layer.ToxicOption, out par_U); // get parameter name only                        
                    }
                    else if (layer.Parameter.ID == Parameters.eBiota)
                    {
                        Biota.GetUnits((WQBioUnitOptions)layer.WQOption, out par_U); ///Biota name
                    }
                    else if (layer.Parameter.ID == Parameters.eBiotaDensity)
                    {
                        BiotaDensity.GetUnits((WQBioUnitOptions)layer.WQOption, out par_U); ///Biota name
                    }
                    else
                        par_U = layer.Parameter.Units;

                    U_P_check = par_U != null && par_U.Length > 1 ? par_U[(int)layer.Parameter.UnitSystem] : null;

                    hasDifUnits = layer.Parameter.ID != baseParam.ID && U_P != null && U_P_check != null && U_P_check.Abbr != U_P.Abbr;
                }
                if (hasDifUnits)
                    break;
            }
        }

        // Depth and bottom come from the manager's current time index for all selected cells, in
        // m_selcells order, which pId follows below.
        m_depth = m_model.Results.GetWaterDepth(time, iTime, cells, false, anyLayerUsingIce);
        //get bottom position without ice
        m_bottom = m_model.Results.GetBottomElevation(time, iTime, cells, false);

        // A fresh plot clears all series; during a layout load existing series are kept and found
        // again below.
        if (!isLoadSetting)
            EFDC_Chart.Series.Clear();

        bool newSeries = false;
        int pId = 0;
        int n_ = 0;
        float[][][] baseData = null;
        float[][] bedThick = null;
        int[] bedID = null;

        for (int layer = 0; layer < VPLayers.Layers.Count; layer++)
        {

            EFDC_Layer Layer = (EFDC_Layer)VPLayers.Layers[layer];
            TimeseriesVPData VP_tsData = new TimeseriesVPData(m_model.Timing.DateBase);
            // Reads the layer's observation file: the helper replaces VP_tsData with a new object
            // filled from the file and marks the layer as loaded.
            LoadVeticalProfileData(m_model, ref VP_tsData, Layer.DataFile, ref IsDataLoaded[layer], diag);
            VPData.Add(VP_tsData);
            double[] times = null;


            // iTime becomes this parameter's time index from GetTimes and is passed to the data
            // readers below; fndTime holds the stored time at that index.
            if (Layer.Parameter != null) { times = m_model.GetTimes(Layer.Parameter.ID, time, out iTime); }

            double fndTime = times != null ? times[iTime] : time;
            float[][] data;

            // Composite layers read the parameter from each side's model when present and combine
            // the rows; a missing base model or parameter leaves data_1 null before AssignData2D.
            // A plain layer without a parameter gets no data and adds no series.
            if (Layer.Type == EVRALIX.Common.ViewLayers.LayerType.Composite)
            {
                CompositeLayer clayer = (CompositeLayer)Layer;
                float[][] data_1 = null, data_2 = null;

                if (clayer.BaseLayer?.Model != null && Layer.Parameter != null) { data_1 = EFDC_Layers.GetDataVP(m_selcells, out baseData, clayer.BaseLayer.Model, Layer.Parameter.ID, time, iTime, iTime == 0, ref Layer, null, diag); }
                if (clayer.SecondaryLayer?.Model != null) { data_2 = EFDC_Layers.GetDataVP(m_selcells, out baseData, clayer.SecondaryLayer.Model, Layer.Parameter.ID,
                            time, iTime, iTime == 0, ref Layer, null, diag); }
                data = clayer.AssignData2D(data_1, data_2);
            }
            else if (Layer.Parameter != null)
                data = EFDC_Layers.GetDataVP(m_selcells, out baseData, Layer.Model, Layer.Parameter.ID, time, iTime, iTime == 0, ref Layer, null, diag);
            else
                data = null;
          

            // Bed parameters set LayerOption to m_model.KB and read bed top indices and
            // thicknesses for the selected cells; other parameters set Grid.KC.
            bool isBedParameter = Layer.Parameter != null && (Layer.Parameter.Group == Common.Enums.Group.SedimentBed || Layer.Parameter.ID == Parameters.eToxic_Sed);
            if (isBedParameter)
            {
                Layer.LayerOption = m_model.KB;
                BedSedimentTop bedtop = (BedSedimentTop)m_model.GetParameter(Parameters.PAR_bedtop);
                bedID = bedtop.GetBedTop(time, iTime, cells);
                bedThick = Vertical_Slice_2DV.GetBedThick(m_model, time, iTime, cells);

            }
            else if (Layer.Parameter != null)
            {
                Layer.LayerOption = m_model.Grid.KC;
            }
            pId = 0;
            // pId is the cell's position in m_selcells, which is also its row in data, m_depth,
            // m_bottom, bedID and bedThick.
            foreach (Cell cell in m_selcells)
            {
                if (data != null)
                {
                    float[] d = data[pId];

                    if (isBedParameter)
                    {
                        d = VerticalAggregation.GetBedValue(m_model.SedimentBed.NSEDFLUME, data[pId]);
                    }

                    bool isNew = false;
                    EFDCSeries series = null;

                    // A fresh plot always creates the series; a layout load looks it up by layer
                    // and cell, creates it only if missing (isNew), and otherwise clears its
                    // points.
                    if (!isLoadSetting)
                    {
                        series = new EFDCSeries(EFDC_Chart) { LayerIdx = Layer.ID, CellIdx = cell.ID };
                    }
                    else
                    {
                        series = FindSeries(Layer.ID, cell.ID);
                        if (series == null)
                        {
                            series = new EFDCSeries(EFDC_Chart) { layer = Layer, LayerIdx = Layer.ID, CellIdx = cell.ID };
                            isNew = true;
                        }
                        else
                        {
                            series.Points.Clear();
                        }
                    }

                    if (series != null)
                    {
                        series.layer = Layer;
                        // cellText shows cell.ID + 1 with the column and row, e.g. ID 41 at column
                        // 7, row 12 gives "Cell: 42 (I:7,J:12) ".
                        string cellText = $"Cell: {cell.ID + 1} (I:{cell.Col},J:{cell.Row}) ";

                        // Starting elevation is bottom plus depth times DZCK(cell, KL - 1) over 2,
                        // using the depth and bottom arrays only when the manager's time index is
                        // above zero.
                        if (m_manager.TimeIndex > 0 && m_depth != null && m_bottom != null) // for progressive time step
                            elev = m_bottom[pId] + m_depth[pId] * m_model.Grid.DZCK(cell.ID - 1, cell.KL - 1) / 2;
                        else
                            elev = cell.BELV + cell.Depth * m_model.Grid.DZCK(cell.ID - 1, cell.KL - 1) / 2;

                        if (isBedParameter && bedThick != null)
                        {
                            float[] thicks = isBedParameter ? VerticalAggregation.GetBedValue(m_model.SedimentBed.NSEDFLUME, bedThick[pId]) : bedThick[pId];
                            int kb = bedID[pId];
                            int kl = m_model.KB;
                            if (m_model.SedimentBed.NSEDFLUME > 0)
                            {
                                kl = kb - 1;
                                kb = m_model.KB;
                            }
                            else
                            {
                                kl = m_model.KB - kb;
                                kb = m_model.KB;
                            }

                            // Without NSEDFLUME the range runs from KB - bedTop to KB - 1 (KB 5
                            // and bedTop 3 give 2 to 4); with it, from bedTop - 1. An index is
                            // plotted only if both the value and the thickness arrays reach it.
                            for (int k = kl; k < kb; k++)
                            {
                                if (k < thicks.Length && k < d.Length)
                                {
                                    series.Add(d[k], elev - thicks[k]);
                                }


                            }

                        }
                        else
                        {
                            // A single-value column is drawn as a dotted vertical segment from the
                            // bottom through the starting elevation to the surface; the depth
                            // arrays are used only past time index 0.
                            if (m_model.Grid.KC == cell.KL) //z=0
                            {
                                //handle surface WC for z = 0                            
                                bool isVarDep = m_manager.TimeIndex > 0 && m_depth != null && m_bottom != null;

                                float pelv = isVarDep ? m_bottom[pId] : cell.BELV;
                                float pdepth = isVarDep ? m_depth[pId] : cell.Depth;
                                
                                float pelv3 = pelv + pdepth;

                                series.Add(d[cell.KL - 1], pelv);
                                series.Add(d[cell.KL - 1], elev);
                                series.Add(d[cell.KL - 1], pelv3);
                                series.LineStyle.DashStyle = DashStyle.Dot;
                            }
                            else
                            {
                                // Points stack upward by depth times the mean of adjacent DZCK
                                // values, leaving elev at the last index's elevation; observation
                                // points below are measured down from that value.
                                series.Add(d[cell.KL - 1], elev);

                                for (int k = cell.KL; k < m_model.Grid.KC; k++)
                                {
                                    if (m_manager.TimeIndex > 0 && m_depth != null) //for progressive time step           
                                        elev += (float)(m_depth[pId] * (m_model.Grid.DZCK(cell.ID - 1, k) + m_model.Grid.DZCK(cell.ID - 1, k - 1)) / 2);
                                    else
                                        elev += (float)(cell.Depth * (m_model.Grid.DZCK(cell.ID - 1, k) + m_model.Grid.DZCK(cell.ID - 1, k - 1)) / 2);

                                    series.Add(d[k], elev);
                                }
                            }
                        }

                        // Any series built marks the plot as non-empty; without one, the method
                        // ends by reporting that there is no data.
                        if (!newSeries) { newSeries = true; }

                        if (!isLoadSetting)
                        {
                            // On a fresh plot the bottom axis title takes the first layer's name;
                            // n_ counts series added so far, observation series included.
                            if (n_ == 0)
                            {
                                EFDC_Chart.BottomAxis.Title.Text = Layer.Name; //default title 
                            }

                            // Name and unit list come from GetParamName; U_P_check picks the unit
                            // for the parameter's UnitSystem when more than one is listed.
                            parName = GetParamName(Layer, out par_U);

                            U_P_check = par_U != null && par_U.Length > 1 ? par_U[(int)Layer.Parameter.UnitSystem] : null;

                            // With mixed units, a series whose parameter differs from the base, or
                            // whose unit abbreviation differs, gets an X axis docked at the top,
                            // while series matching the base use a bottom-docked axis; without
                            // mixed units every series docks at the bottom.
                            if (hasDifUnits)
                            {
                                if (baseParam.ID != Layer.Parameter.ID || (U_P_check != null && U_P_check.Abbr != U_P.Abbr))
                                {
                                    series.XDockType = DockStyle.Top;
                                    series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Top, true, parName);
                                }
                                else
                                {
                                    series.XDockType = DockStyle.Bottom;
                                    series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Bottom, true, parName);
                                }
                            }
                            else
                            {
                                series.XDockType = DockStyle.Bottom;
                                series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Bottom, true, parName);
                            }

                            series.XQuantity = Layer.Parameter;
                            series.XAxis.Units = par_U;
                            series.Title = cellText + Layer.Name;

                            // Y is elevation in both branches: the axis takes the PAR_WSEL
                            // parameter's description and the title Elevation, with " with Ice"
                            // appended when the layer uses ice.
                            EFDC.Parameter.Parameter par = m_model.GetParameter(Parameters.PAR_WSEL);
                            series.YAxis = new ChartAxis(EFDC_Chart, DockStyle.Left, true, par.Desc);
                            series.YQuantity = par;

                            string _ype = "Elevation" + (Layer.UseIce ? " with Ice" : "");
                            series.YAxis.Title.Text = _ype;//default title(Water Surface Elevation -- )


                            // The profile is added before its observation series so the
                            // observation lands at the next series index, where TSUpdateTime looks
                            // for it at idx + 1.
                            EFDC_Chart.Add(series);
                            n_++;

                            if (VP_tsData != null && VP_tsData.pfDatas.Count > 0)
                            {
                                AddDataSeries(VP_tsData, Layer, par_U, cellText, elev, Layer.Name, time, par);
                                n_++;
                            }
                        }
                        else
                        {

                            // The layout path repeats the axis, title and unit setup on the reused
                            // series, adds it to the chart only when newly created, and adds no
                            // observation series.
                            if (n_ == 0)
                            {
                                EFDC_Chart.BottomAxis.Title.Text = Layer.Name; //default title 
                            }
                            parName = GetParamName(Layer, out par_U);

                            U_P_check = par_U != null && par_U.Length > 1 ? par_U[(int)Layer.Parameter.UnitSystem] : null;

                            if (hasDifUnits)
                            {
                                if (baseParam.ID != Layer.Parameter.ID || (U_P_check != null && U_P_check.Abbr != U_P.Abbr))
                                {
                                    series.XDockType = DockStyle.Top;
                                    series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Top, true, parName);
                                }
                                else
                                { //make them same docker
                                    series.XDockType = DockStyle.Bottom;
                                    series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Bottom, true, parName);
                                }
                            }
                            else
                            {
                                series.XDockType = DockStyle.Bottom;
                                series.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Bottom, true, parName);
                            }

                            series.XQuantity = Layer.Parameter;
                            series.XAxis.Units = par_U;
                            series.Title = cellText + Layer.Name;

                            EFDC.Parameter.Parameter par = m_model.GetParameter(Parameters.PAR_WSEL);
                            series.YAxis = new ChartAxis(EFDC_Chart, DockStyle.Left, true, par.Desc);
                            series.YQuantity = par;

                            string _ype = "Elevation" + (Layer.UseIce ? " with Ice" : "");
                            series.YAxis.Title.Text = _ype;//default title(Water Surface Elevation -- )

                            if (isNew)
                                EFDC_Chart.Add(series);

                        }
                    }
                    pId++;
                }
            }
        }

        #region Elevation and Bottom Elevation 
        // Surface and bottom lines are added only when at least one profile was built; n_ is
        // passed on as the first ID for their layers.
        if (newSeries)
        {
            AddBotElev(VPLayers.Layers[0] as EFDC_Layer, isLoadSetting, n_, "");
        }
        #endregion

        // A fresh plot rescales and applies the ChartVP defaults; a layout load rescales using its
        // layout option 6 and keeps the loaded chart properties.
        if (!isLoadSetting)
        {
            UpdateAxis(true, false);

            EFDC_Chart.Set_Properties(TS_General.ChartVP, false, false, false, false, true);
        }
        else
        {
            UpdateAxis(true, false, EFDC_Chart.LoadLayoutOpts[6]);
        }

        if (diag != null)
            diag.Done();

        Cursor = Cursors.Default;
        toolStripProgressBar1.Visible = false;

        // A fresh plot switches the time control to the manager's global time at index 0 and takes
        // the main title and run title from the model, with the subtitle hidden; layout loads keep
        // what the layout set.
        if (newSeries)
        {
            if (!isLoadSetting)
            {
                timeControl1.Visible = true;
                timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);
                timeControl1.ShowGlobal = true;
                timeControl1.UpdateGlobal(true);
                if (m_model != null) timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);

                if (!string.IsNullOrEmpty(m_model.Title)) { EFDC_Chart.MainTitle.Text = m_model.Title; }
                if (!string.IsNullOrEmpty(m_model.RunTitle)) { EFDC_Chart.SubTitle.Text = m_model.RunTitle; }
                EFDC_Chart.SubTitle.Visible = false;
            }

            RefreshAutoExportFileName();
            UpdateLegend();

            EFDC_Chart.Invalidate();

            // isShow false leaves the form hidden, which ReadIniFile uses when rebuilding from a
            // layout.
            if (isShow)
            {
                Show();
                Activate();
            }
        }
        else
        {
            DialogService.Show("There is no data to plot!");
        }
    }

    /// <summary>
    /// Adds or refreshes, for each selected cell, a horizontal water-surface line (series ID -2)
    /// and a bottom-elevation line (ID -3) across the bottom axis range. Only the first VPLayers
    /// layer with a parameter and Level 1 is used, and the layer argument is replaced by that
    /// lookup. n is the starting ID for the new EFDC_Layer objects.
    /// </summary>
    private void AddBotElev(EFDC_Layer layer, bool isLayout, int n, string stitle)
    {


        int j;
        float elev = 0;
        bool bfirst = true;
        EFDCSeries series = null;

        for (int i = 0; i < VPLayers.Layers.Count; i++)
        {
            layer = VPLayers.Layers[i] is EFDC_Layer ? (EFDC_Layer)VPLayers.Layers[i] : null;
            if (layer != null && layer.Parameter != null && Convert.ToInt32(layer.Level) == 1)
            {
                EFDC.Parameter.Parameter selectedPar = layer.Parameter;
                #region elevation and bottom elevation
                j = 0;
                foreach (Cell cell in m_selcells)
                {
                    if (bfirst)
                    {
                        // The surface is bottom plus depth from the arrays once the manager is
                        // past time index 0, else BELV + Depth; e.g. bottom 10 and depth 4 put the
                        // line at 14.
                        if (m_manager.TimeIndex > 0 && m_depth != null && m_bottom != null) //for progressive time step
                            elev = m_bottom[j] + m_depth[j];
                        else
                            elev = cell.BELV + cell.Depth;

                        #region Water Surface Elevation
                        //elevation
                        if (!isLayout)
                        {
                            // Fresh plots always create the surface series; layout loads reuse the
                            // series with ID -2 for this cell or create one.
                            series = new EVRALIX.EE.EFDCSeries(EFDC_Chart) { LayerIdx = -2, CellIdx = cell.ID };
                        }
                        else //Handle Layout ID=Single Cell( - Water Surface Elevation(_) ID=Cell(-2)
                        {

                            series = FindSeries(-2, cell.ID);
                            if (series == null)
                            {
                                series = new EFDCSeries(EFDC_Chart) { LayerIdx = -2, CellIdx = cell.ID };
                            }
                        }

                        if (series != null)
                        {
                            series.layer = layer;
                            series.Points.Clear();
                            series.Add((float)EEChart1.BottomAxis.MinVal, elev);
                            series.Add((float)EEChart1.BottomAxis.MaxVal, elev);

                            WaterElevation wsp = new WaterElevation(m_model);

                            // Only fresh series get a title, quantities and a layer built from
                            // WaterElevation with ID n, and only they are added to the chart; a
                            // layout's series keep their restored settings apart from new points
                            // and the layer reference.
                            if (!isLayout)
                            {
                                series.Title = stitle + wsp.Name;
                                series.YQuantity = wsp;
                                series.XQuantity = selectedPar;
                                series.layer = new EFDC_Layer(n, m_model, wsp);
                                series.CellIdx = cell.ID;
                                EFDC_Chart.Add(series);
                            }
                        }
                        #endregion


                        #region Bottom Elevation
                        if (!isLayout)
                        {
                            series = new EVRALIX.EE.EFDCSeries(EFDC_Chart) { LayerIdx = -3, CellIdx = cell.ID };
                        }
                        else //Handle Layout ID=Single Cell( - Bottom Elevation(_) ID=Cell(-3)
                        {
                            series = FindSeries(-3, cell.ID);
                            if (series == null)
                            {
                                series = new EFDCSeries(EFDC_Chart) { LayerIdx = -2, CellIdx = cell.ID };
                            }
                        }

                        if (series != null)
                        {
                            series.layer = layer;
                            series.Points.Clear();
                            // The bottom line uses the bottom array whenever it exists, otherwise
                            // the cell's BELV, with no check of the time index.
                            series.Add((float)EEChart1.BottomAxis.MinVal, m_bottom != null ? m_bottom[j] : cell.BELV);
                            series.Add((float)EEChart1.BottomAxis.MaxVal, m_bottom != null ? m_bottom[j] : cell.BELV);

                            BottomElevation bots = new BottomElevation(m_model);
                            if (!isLayout)
                            {
                                series.Title = stitle + bots.Name;
                                series.YQuantity = bots;
                                series.XQuantity = selectedPar;
                                series.layer = new EFDC_Layer(n, m_model, bots);
                                series.CellIdx = cell.ID;
                                EFDC_Chart.Add(series);
                            }

                        }

                        #endregion
                        // n advances by 3 per cell, and both lines of one cell get layers built
                        // with the same n.
                        n += 3;
                    }
                    j++;
                }
                #endregion
                bfirst = false;
            }

        }

    }

    /// <summary>
    /// Adds the observed profile nearest the current time as a symbol-only series with yellow
    /// markers outlined in black and no line. The observed time is found in obsdata.Times within
    /// the manager's tolerance; the final title is that time as a date, and each point's Y is taken
    /// below elev, e.g. elev 13.3 and Y 2 plot at 11.3.
    /// </summary>
    private void AddDataSeries(TimeseriesVPData obsdata, EFDC_Layer layer, Units[] yunits, string stitle, float elev, string parname, double time, EFDC.Parameter.Parameter wsel)
    {
        EFDCSeries series = new EFDCSeries(EFDC_Chart)
        {
            ShowLine = false,
            LineStyle = new Pen(Color.Blue, 1f),
            Symbol = { Style = EVRALIX.Common.Geometry.SymbolStyle.PropertyStyle },
            ShowSymbol = true
        };
        
        series.Symbol.FillColor = Color.Yellow;
        series.Symbol.Outline.Color = Color.Black;
        series.Symbol.Size = 5;

        int id = m_model.Results.FindTime(obsdata.Times.ToArray(), time, m_model.Manager.TimeArray.Tolerance);

        series.XQuantity = layer.Parameter;
        series.XAxis.Units = yunits;
        series.Title = stitle + parname;

        series.YAxis = new ChartAxis(EFDC_Chart, DockStyle.Left, true, wsel.Desc);
        series.YQuantity = wsel;
        series.YAxis.Title.Text = "Elevation";

        // Observed times are days after the model's base date; e.g. 1.5 prints the base date plus
        // 36 hours as yyyy-MM-dd HH:mm:ss.
        series.Title = "Data: " + m_model.Timing.DateBase.AddDays(obsdata.Times[id]).ToString("yyyy-MM-dd HH:mm:ss"); //time for that points
        List<List<DataPoint>> datas = obsdata.pfDatas;
        for (int i = 0; i < datas[id].Count; i++)
            series.Add(new DataPoint(datas[id][i].X, elev - datas[id][i].Y));

        EFDC_Chart.Add(series);
    }

    /// <summary>
    /// Returns the axis name for a layer and, through yunits, its unit list. Toxic names and units
    /// come from the toxic option; biota, growth factor, density and zooplankton names come from
    /// the layer's Request; other parameters use Desc and Units. Biota density takes its name from
    /// the biota helper but its units from BiotaDensity.
    /// </summary>
    private string GetParamName(EFDC_Layer layer, out Units[] yunits)
    {
        string w;
        if (layer.Parameter.ID == Parameters.eToxic_WC) // water column toxic
        {
            w = ToxicWC.GetToxOpt(layer.ToxicOption, out yunits); // get parameter name only                        
        }
        else if (layer.Parameter.ID == Parameters.eToxic_Sed)// bed
        {
            w = ToxicBed.GetToxOpt(layer.ToxicOption, out yunits);// get parameter name only                        
        }
        else if (layer.Parameter.ID == Parameters.eBiota) // Biota name
        {
            var LayerOption = layer.Request;
            w = Biota.GetLyrName(m_model, LayerOption, true);///Biota name
            Biota.GetUnits((WQBioUnitOptions)layer.WQOption, out yunits);
        }
        else if (layer.Parameter.ID == Parameters.eBiotaGFactor)
        {
            var LayerOption = layer.Request;
            w = BiotaGrowthFactor.GetLyrName(m_model, LayerOption, true);///Biota Growth name
            yunits = layer.Parameter.Units;
        }
        else if (layer.Parameter.ID == Parameters.eBiotaDensity) // Biota Density
        {
            var LayerOption = layer.Request;
            w = Biota.GetLyrName(m_model, LayerOption, true);///Biota name
            BiotaDensity.GetUnits((WQBioUnitOptions)layer.WQOption, out yunits);
        }
        else if (layer.Parameter.ID == Parameters.eZooP) // Zoo Plankton
        {
            var LayerOption = layer.Request;
            w = ZooPL.GetLyrName(m_model, LayerOption, true);///Zoo Plankton name
            yunits = layer.Parameter.Units;
        }
        else
        {
            w = layer.Parameter.Desc;
            yunits = layer.Parameter.Units;
        }

        return w;
    }

    private void SetupNewSeries()
    {
    }
    /// <summary>
    /// Replaces the caller's VPData with a new object for the model's base date, fills it from
    /// FileData, then sets IsDataLoaded; if ReadVPFile throws, the flag is left as it was.
    /// </summary>
    public void LoadVeticalProfileData(Model model, ref TimeseriesVPData VPData, string FileData, ref bool IsDataLoaded, IODiagnostic diag = null)
    {
        if (diag != null)
            diag.SetText(diag.Prefix + "Loading from file for " + Name);

        VPData = new TimeseriesVPData(model.Timing.DateBase);
        VPData.ReadVPFile(model, FileData);
        IsDataLoaded = true;
    }

    #endregion

    #region Chart functions
    /// <summary>
    /// Adds a series built from the template tseries with the template's axes and the points
    /// exactly as given, with no elevation offset; null or empty data adds nothing. When the
    /// station has a parameter and the template has a Y axis, the axis titles become Elevation and
    /// the station parameter's name.
    /// </summary>
    public static void AddSeries(EVRALIX.EFDC.Station sta, EVRALIX.EE.EFDCChart chart, List<DataPoint> data, string title, EFDCSeries tseries, EFDC.Parameter.Parameter Par = null)
    {
        if (data == null || data.Count == 0)
            return;

        EVRALIX.EE.EFDCSeries series = new EVRALIX.EE.EFDCSeries();

        series.Set_Properties(tseries, true, false);
        series.Title = title;
        series.XAxis = tseries.XAxis;
        series.YAxis = tseries.YAxis;
        if (Par != null)
        {
            series.YQuantity = Par;
        }
        if (sta.Parameter != null && tseries.YAxis != null)
        {
            series.YAxis.Title.Visible = true;
            series.YAxis.Title.Text = "Elevation";
            series.XAxis.Title.Text = sta.Parameter.Name;
            series.XAxis.Title.Visible = true;
        }
        series.Points.Clear();
        series.SetRange();
        for (int n = 0; n < data.Count; n++)
        {
            series.Add(data[n].X, data[n].Y);
        }

        chart.Add(series);
    }

    #endregion
    /// <summary>
    /// The legend subtitle reads "Specified IJ, Time: " followed by the time control's current
    /// text, and the legend picture is then repainted.
    /// </summary>
    private void UpdateLegend()
    {
        EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}", timeControl1.ToString());
        picLegend.Invalidate();
    }

    #region Inifile
    /// <summary>
    /// Writes the layout in INI form: form placement, time range and frame count, selected cells,
    /// layer count, chart settings, each layer in its own Layer_NN section, each time frame, and
    /// the time format; ReadIniFile reads these same keys back.
    /// </summary>
    public override void WriteIniFile(StreamWriter fo, String Section)
    {
        fo.WriteLine("[{0}]", Section);
        IniWriter.WriteControl(fo, "Form", this);

        int i = 0;
        fo.WriteLine("TBegin={0}", TimeStart);
        fo.WriteLine("TEnd={0}", TimeEnd);
        fo.WriteLine("TimeFrameCount={0}", TimeFrames.Count);
        // Cells are numbered from 1 by list position; a null entry still uses its number and is
        // counted in nCells but writes no keys. Cell_n_L stores cell.ID, which ReadIniFile passes
        // back to Grid.Cell.
        if (SelCells != null)
        {
            fo.WriteLine("nCells={0}", SelCells.Count);
            foreach (Cell cell in SelCells)
            {
                i++;
                if (cell != null)
                {
                    fo.WriteLine("Cell_{0}_L={1}", i, cell.ID);
                    fo.WriteLine("Cell_{0}_Col={1}", i, cell.Col);
                    fo.WriteLine("Cell_{0}_Row={1}", i, cell.Row);
                }
            }
        }

        fo.WriteLine("nLayers={0}", VPLayers.Count);
        EFDC_Chart.WriteIniFile(fo, Section);

        // Layer sections are numbered with two digits from 01, e.g. the third layer goes to
        // Layer_03; composite layers are written through the CompositeLayer type.
        i = 1;
        foreach (EFDC_Layer l in VPLayers)
        {
            if (l is EVRALIX.EFDC.CompositeLayer)
            {
                CompositeLayer cLayer = (CompositeLayer)l;
                cLayer.WriteIniFile(fo, "Layer_" + (i++).ToString("D2"));
            }
            else
            {
                EFDC_Layer eLayer = l;
                eLayer.WriteIniFile(fo, "Layer_" + (i++).ToString("D2"));
            }
        }
        // Time frames go to sub-sections named Section.TimeFrame_1, Section.TimeFrame_2 and so on,
        // each followed by its control state.
        for (i = 0; i < TimeFrames.Count; i++)
        {
            TimeFrames[i].WriteIniFile(fo, Section + string.Format(".TimeFrame_{0}", i + 1));
            IniWriter.WriteControl(fo, "", TimeFrames[i]);
        }

        timeControl1.TimeArray.WriteIniFile(fo, string.Format("{0}.TimeFormat", Section));
    }

    /// <summary>
    /// Restores a layout written by WriteIniFile, applying only the parts switched on in
    /// layoutOpts: index 0 layers, 2 cells, 7 size and 8 position. Loading layers can switch the
    /// model, rebuilds VPLayers, replots with the form hidden, then re-imports any listed data
    /// files.
    /// </summary>
    public void ReadIniFile(IniFile fi, String Section, bool[] layoutOpts, IODiagnostic diag = null)
    {
        String s;
        int w = Width;
        int h = Height;

        String ctl = "Form";

        bool bCells = layoutOpts[2];
        bool bLayer = layoutOpts[0];
        bool bPosition = layoutOpts[8];
        bool bSize = layoutOpts[7];
        //
        String lyrPref = String.Format("Layer_01");
        Model EFmodel = null;
        // The model is taken from Layer_01's ModelPath when that folder exists and the manager
        // finds it; a different model replaces m_model and resets the time control's base date.
        String lyrpath = fi.ReadString(lyrPref, "ModelPath", "");

        if (Directory.Exists(lyrpath))
            EFmodel = m_manager.FindModel(lyrpath);

        if (bLayer)
        {
            if (EFmodel != null && EFmodel != m_model)
            {
                m_model = EFmodel;
                timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
                Text = ToString();
            }
        }

        Dictionary<String, String> dic = new Dictionary<string, string>();
        dic = fi.ReadSection(Section);

        // An empty section falls back to Section_1 and otherwise aborts with an error message; a
        // non-empty section with nGroups above zero also moves to Section_1 when that has entries.
        // Form size and position are read only in the non-empty case.
        if (dic.Count <= 0)
        {
            dic = fi.ReadSection(String.Format("{0}_{1}", Section, 1));
            if (dic.Count > 0) { Section = String.Format("{0}_{1}", Section, 1); }
            else { DialogService.Show("Invalid file format!", "Layout"); return; }

        }
        else
        {
            fi.ReadControl(this, Section, ctl + ".CTL", bSize, bPosition);
            int nGroup = fi.ReadInteger(Section, "nGroups", 0);
            if (nGroup > 0)
            {
                dic = fi.ReadSection(String.Format("{0}_{1}", Section, 1));
                if (dic.Count > 0) { Section = String.Format("{0}_{1}", Section, 1); }
            }
        }

        EFDC_Chart.MainTitle.Text = m_model.Title;
        EFDC_Chart.ReadIniFile(fi, Section, layoutOpts);
        // EEChart1.IsSettingLoaded is set true here and reset to false only after the time frames
        // are read.
        EEChart1.IsSettingLoaded = true;
        //cells
        if (bCells)
        {
            // Cells are read back by stored ID; IDs that Grid.Cell does not resolve are dropped,
            // so the list can be shorter than nCells.
            int nSels = fi.ReadInteger(Section, "nCells", 0);
            m_selcells = new List<Cell>();
            for (int i = 0; i < nSels; i++)
            {
                int id = fi.ReadInteger(Section, String.Format("Cell_{0}_L", i + 1), -1);
                Cell cell = m_model.Grid.Cell(id);
                if (cell != null)
                    m_selcells.Add(cell);
            }
        }

        //layer sets
        if (bLayer)
        {
            VPLayers = new EFDCLayerManager(null);
            int nLayers = fi.ReadInteger(Section, "nLayers", 0);
            int layer = 0;
            int ids = 0;
            // Each layer is first read as an EFDC_Layer to learn its type and ID; a composite is
            // then re-read as CompositeLayer, and its base and secondary models are set only when
            // both stored paths exist. The stored ID is written back onto the added layer, so
            // restored series can find it by LayerIdx.
            for (layer = 0; layer < nLayers; layer++)
            {
                EFDC_Layer newlayer = new EFDC_Layer(layer, m_model);
                newlayer.ReadIniFile(fi, "Layer_" + (layer + 1).ToString("D2"));
                ids = newlayer.ID;
                if (newlayer.Type == EVRALIX.Common.ViewLayers.LayerType.Composite)
                {
                    CompositeLayer Complayer = new CompositeLayer(layer);
                    Complayer.Model = m_model;
                    Complayer.ReadIniFile(fi, "Layer_" + (layer + 1).ToString("D2"));
                    if (Directory.Exists(Complayer.BasePath) && Directory.Exists(Complayer.SecondPath))
                    {
                        Complayer.BaseLayer = new EVRALIX.EFDC.EE_Surface(0);
                        Complayer.BaseLayer.Model = m_manager.FindModel(Complayer.BasePath);
                        Complayer.SecondaryLayer = new EVRALIX.EFDC.EE_Surface(0);
                        Complayer.SecondaryLayer.Model = m_manager.FindModel(Complayer.SecondPath);
                    }
                    VPLayers.AddLayer(Complayer);
                    (VPLayers.Layers[VPLayers.Count - 1] as Layer).ID = ids;
                    Complayer.ID = ids;
                }
                else
                {
                    VPLayers.AddLayer(newlayer);
                    (VPLayers.Layers[VPLayers.Count - 1] as Layer).ID = ids;
                    newlayer.ID = ids;
                }
            }

            timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
            timeControl1.TimeArray.ReadIniFile(fi, string.Format("{0}.TimeFormat", Section));
            Cursor = Cursors.WaitCursor;

            // The plot time comes from the time format just read; without a passed diag, the
            // form's Diag is used.
            double time = timeControl1.GetTime(m_model.Timing.DateBase);
            if (diag == null)
                VerticalProfilesPlot(Diag, time, false);
            else
                VerticalProfilesPlot(diag, time, false);



            //plot timeseries, supports two methods (Search for "ImportFilesInINI")
            int plot = fi.ReadInteger(Section, "nFileDataPaths", 0);
            // Data files listed as FilePath_n, each with its SeriesIdxn string, are imported in
            // order after the plot exists.
            if (plot > 0 & bLayer)
            {
                string _file = "";
                EEChart1.FilePaths = new List<String>();

                for (int plotIndex = 0; plotIndex < plot; plotIndex++)
                {
                    _file = fi.ReadString(Section, String.Format("FilePath_{0}", plotIndex + 1), "");
                    string Indexes_toUse = fi.ReadString(Section, String.Format("SeriesIdx{0}", plotIndex + 1), "");
                    ImportFromFile(_file, -1, -1, false, Indexes_toUse);
                }
                EFDC_Chart.isClearData = false;

            }
        }

        LoadIniTimeFrame(fi, Section);

        EEChart1.IsSettingLoaded = false;
        UpdateAxis(false, false);
        UpdateSeriesAxis();
        Cursor = Cursors.Default;
        s = timeControl1.ToString();
        UpdateLegend();
        Application.DoEvents();

        // If the form's size is unchanged after loading, the chart is fitted with UpdateSize;
        // otherwise the current size is assigned again.
        if (w == Width && h == Height)
        {
            UpdateSize(EFDC_Chart);
        }
        else
        {
            Size = new Size(Width, Height);
        }
    }

    #endregion

    /// <summary>
    /// Window title is "Vertical Profile", followed by the model's RunID in parentheses when a
    /// model is set.
    /// </summary>
    public override string ToString()
    {
        return "Vertical Profile" + (m_model != null ? " (" + m_model.RunID + ")" : "");
    }

    /// <summary>
    /// show false gives a borderless form and hides the time control and status strip; true
    /// restores a sizable border and both controls.
    /// </summary>
    public void ChangeFormStyle(bool show)
    {
        FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
        timeControl1.Visible = show;
        statusStrip1.Visible = show;
    }

    /// <summary>
    /// Exports the chart image, and optionally a layout and the plotted data, to files chosen in
    /// frmGraphicsExport; any exception is shown in an error dialog.
    /// </summary>
    public override void btnGraphics_Click(Object sender, EventArgs e)
    {
        try
        {
            string extension;
            // The image extension is kept only if it is emf, png, jpg, bmp or gif, compared in
            // lower case; anything else becomes png, e.g. chart.tif is proposed as chart.png.
            string e1 = Path.GetExtension(EFDC_Chart.FileExport).ToLower();
            switch (e1)
            {
                case ".emf":
                    extension = e1;
                    break;
                case ".png":
                    extension = e1;
                    break;
                case ".jpg":
                    extension = e1;
                    break;
                case ".bmp":
                    extension = e1;
                    break;
                case ".gif":
                    extension = e1;
                    break;
                default:
                    extension = ".png";
                    break;
            }

            string filter = LayoutFilter;
            // The proposed file goes in the #analysis folder under the model's work path, or is
            // just the file name when there is no model.
            string s = m_model != null ? FolderEE.CheckFolder(m_model.WorkPath, @"#analysis\", true) : "";
            string f = Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport) + extension;
            f = Path.Combine(s, f);
            Size size = new Size(EEChart1.Size.Width, EEChart1.Size.Height);
            int isave = 0, isaveDat = 0;
            string layExt = "";

            // The layout filter decides the save options: the project and layer settings filters
            // pass -1 for both save flags, while the vertical profile filter set in the
            // constructor picks the vpl layout extension.
            if (filter == @"Project Settings (*.eep)|*.eep|All Files (*.*)|*.*")
            {
                isave = -1;
                isaveDat = -1;
                layExt = "eep";
            }
            else if (filter == @"Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*")
            {
                isave = -1;
                isaveDat = -1;
                layExt = "";
            }
            else if (filter == @"Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
            {
                layExt = "vpl";
            }

            frmGraphicsExport form = new frmGraphicsExport(f, EFDC_Chart, isaveDat, isave, true);
            form.Text = "Export Graphic to File";

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                EFDC_Chart.FileName = form.FileName;
                ExportImage(form.FileName, form.BitmapSize, true, false);

                // The chosen folder is remembered per model hash under one group, and layout files
                // are recorded under another.
                FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, 2, Path.GetDirectoryName(form.FileName));

                f = Path.Combine(Path.GetDirectoryName(form.FileName), Path.GetFileNameWithoutExtension(form.FileName));
                // The layout is written in Unicode next to the image, with the same base name and
                // the layout extension. With the profile filter its main section is VProfile; from
                // another chart parent it is ChartLayout, unless the chosen file has a .vpl
                // extension.
                if (form.bSaveLayout)
                {
                    String fn2 = f + "." + layExt;
                    using (StreamWriter fo = new StreamWriter(fn2, false, System.Text.Encoding.Unicode))
                    {
                        if (filter == @"Vertical Profile Layout (*.vpl)|*.vpl|All Files (*.*)|*.*")
                        {
                            FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, 8, fn2);
                            WriteIniFile(fo, "VProfile");
                        }
                        else if (m_parent is frmPlotEEChart)
                        {
                            string mainSection = "ChartLayout";
                            extension = Path.GetExtension(form.FileName);

                            if (extension.ToLower() == ".vpl")
                                mainSection = "VProfile";

                            FolderSettings.SetPlotWorkingFolderByGroup(m_model.Hash, 8, fn2);
                            WriteIniFile(fo, mainSection);

                        }
                    }
                }
                if (form.bSaveData)
                {
                    // Data export uses the same base name with a .dat extension.
                    ExportToFile(f + ".dat");
                }


            }


        }
        catch (Exception error)
        {
            DialogService.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPlotVP));
        EEChart1.SuspendLayout();
        ((ISupportInitialize)picLegend).BeginInit();
        SuspendLayout();
        // 
        // EEChart1
        // 
        EEChart1.Bitmap = (Bitmap)resources.GetObject("EEChart1.Bitmap");
        EEChart1.cHeight = 268;
        EEChart1.cWidth = 1009;
        EEChart1.Location = new Point(0, 23);
        EEChart1.Margin = new Padding(3, 3, 3, 3);
        EEChart1.Size = new Size(1009, 268);
        // 
        // picLegend
        // 
        picLegend.BorderStyle = BorderStyle.None;
        picLegend.Margin = new Padding(2, 2, 2, 2);
        picLegend.Size = new Size(124, 26);
        // 
        // frmPlotVP
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        ClientSize = new Size(1009, 365);
        Location = new Point(0, 0);
        Margin = new Padding(2, 2, 2, 2);
        Name = "frmPlotVP";
        EEChart1.ResumeLayout(false);
        EEChart1.PerformLayout();
        ((ISupportInitialize)picLegend).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
