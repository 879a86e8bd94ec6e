/*
 * Turns Lagrangian particle (drifter) output into map layers and per-cell time series. GetData
 * maps a display time and a time option to a range of LPT output records and reads them. The
 * options are 0 for the current snapshot, 1 for a trailing window of TimeLen hours, 2 for the
 * entire track, and any other value for everything from the first record. GetData also refills the
 * Depth, BotElv and TimeIdxs fields, which the BuildLayer methods copy into an LPTLayer before
 * binding drifter positions and counting particles per cell through BindingData.
 * GetTimeSeriesValues opens the output when it is closed and lets GetTSData aggregate count,
 * volume, thickness, weight or density per cell and record.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using Sentry;

public class LagrangianParticleTracking : Parameter
{
    #region Properties

    /// <summary>
    /// One water-depth array per snapshot read by GetData: a single entry for time option 0,
    /// otherwise one per entry of TimeIdxs. The layer builders copy it, so GetData must run before
    /// they do.
    /// </summary>
    public float[][] Depth;
    /// <summary>
    /// Bottom elevations laid out like Depth and refilled by the same GetData call.
    /// </summary>
    public float[][] BotElv;
    /// <summary>
    /// Per-cell sum of particle volume, reallocated at grid size LC by every BindingData call.
    /// </summary>
    public float[] Volume;
    public List<DrifterPosition>[] Driftersdata;
    /// <summary>
    /// Output record indices returned by the last multi-record GetData call, parallel to Depth and
    /// BotElv; null after a snapshot read.
    /// </summary>
    public List<int> TimeIdxs;

    #endregion

    #region Initialization

    /// <summary>
    /// Sets up a dimensionless parameter backed by the model's LPT output, with m_NC and m_NK both
    /// 1, shown as a water-column volume in 3D.
    /// </summary>
    public LagrangianParticleTracking(Model model, Parameters id) : base(model, id)
    {
        Name = "LPT";
        Desc = "Lagrangian Particle Tracking";
        Abbr = "";
        m_NC = 1;
        m_NK = 1;
        Group = Group.LPT;
        m_out = (IOutput)m_model.Results.OutputLPT;
        m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
        m_3D = View3DType.VolumeWC;
        ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
    }

    #endregion

    #region Methods

    public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
    {
        timeIdx = GetTimeIdx(time, timeIdx);
        return m_out.ReadData(ID, timeIdx, cellIdx);
    }

    /// <summary>
    /// Returns one position list for option 0 or one list per record read otherwise. It returns
    /// null when option 0 lacks depth or elevation data, when the matched LPT index is 0 for any
    /// option but 2, or when the read yields nothing.
    /// </summary>
    public virtual List<DrifterPosition>[] GetData(double time, int timeOpt, float TimeLen, int[] cellIdx = null)
    {
        var timeIdx = m_model.Results.TimeIndex(time);

        // Resetting the shared fields keeps an early return from leaving snapshots of an earlier
        // time behind.
        Depth = new float[1][];
        BotElv = new float[1][];
        TimeIdxs = null;

        // The snapshot case needs depth and elevation at the display time itself; without either
        // one the call gives up.
        if (timeOpt == 0)
        {
            Depth[0] = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            BotElv[0] = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            if (Depth[0] == null || BotElv[0] == null)
            {
                return null;
            }
        }

        var tmpTimes = m_model.GetTimes(ID, time, out timeIdx);
        // Without an LPT module the index is forced to 0, which stops every option except the
        // entire track just below.
        timeIdx = m_model.LPTModule != null ? m_model.Results.FindTime(tmpTimes, time) : 0;

        // At the first LPT record only the entire track goes on; the layer builders show initial
        // positions for that case through BindingDriftersIC.
        if (timeIdx == 0 && timeOpt != 2)
        {
            return null;
        }

        var rtval = new List<DrifterPosition>[1];
        // A negative match is treated as the first record.
        if (timeIdx < 0)
        {
            timeIdx = 0;
        }

        if (timeOpt == 0)
        {
            rtval[0] = ((OutputLPT)m_out).ReadData(ID, timeIdx, time);
        }
        else
        {
            var _timeIdxBegin = 0;
            var _timeIdxEnd = 0;
            // The entire track always ends at the last LPT time; the other options end at the
            // display time.
            _timeIdxEnd = timeOpt == 2 && m_model.LPTModule != null ? m_model.LPTModule.Times.Length - 1 : timeIdx;

            // TimeLen is in hours, as the 'Last N hrs' label in GetLayerName shows, and dividing
            // by 24 matches it to the day unit the Times differences are compared in.
            var t2 = TimeLen / 24.0f;
            if (timeOpt == 0)
            {
                _timeIdxBegin = _timeIdxEnd;
            }
            else if (timeOpt == 1)
            {
                // If the whole run up to the end is shorter than the window, begin stays 0.
                // Otherwise the scan goes back to the latest nonzero time at least t2 earlier.
                // Example: Times 0, 0.5, 1.0, 1.5, end 3, TimeLen 12 gives t2 = 0.5. Index 3 fails
                // (1.0 < 1.5) and index 2 passes (1.0 >= 1.0), so records 2 to 3 are read.
                if (m_model.LPTModule.Times[_timeIdxEnd] - m_model.LPTModule.Times[_timeIdxBegin] >= t2)
                {
                    _timeIdxBegin = _timeIdxEnd;
                    for (; _timeIdxBegin >= 0; _timeIdxBegin--)
                    {
                        if (m_model.LPTModule.Times[_timeIdxEnd] - t2 >= m_model.LPTModule.Times[_timeIdxBegin])
                        {
                            if (m_model.LPTModule.Times[_timeIdxBegin] != 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Entire track and to-current-time both start at the first record.
                _timeIdxBegin = 0;
            }

            if (timeOpt != 2)
            {
                if (timeIdx < _timeIdxEnd)
                {
                    _timeIdxEnd = timeIdx;
                }
            }

            // These two clamps keep 0 <= begin <= end, since the backward scan can run out and
            // leave begin at -1.
            if (_timeIdxBegin > _timeIdxEnd)
            {
                _timeIdxBegin = _timeIdxEnd;
            }

            if (_timeIdxBegin < 0)
            {
                _timeIdxBegin = 0;
            }

            // ReadTSData may lower _timeIdxEnd and reports in TimeIdxs which output records it
            // returned.
            rtval = ((OutputLPT)m_out).ReadTSData(ID, _timeIdxBegin, ref _timeIdxEnd, out TimeIdxs, m_diag)?.ToArray();

            // Fetches depth and elevation over the whole grid for each returned record, converting
            // its output time to a results index, so Depth[t] and BotElv[t] line up with the t-th
            // position list.
            if (TimeIdxs?.Count > 0)
            {
                BotElv = new float[TimeIdxs.Count][];
                Depth = new float[TimeIdxs.Count][];

                for (var t3 = 0; t3 < TimeIdxs.Count; t3++)
                {
                    var t4 = m_model.Results.TimeIndex(m_out.Times[TimeIdxs[t3]]);
                    BotElv[t3] = m_model.Results.GetBottomElevation(m_out.Times[TimeIdxs[t3]], t4, null);
                    Depth[t3] = m_model.Results.GetWaterDepth(m_out.Times[TimeIdxs[t3]], t4, null);
                }
            }
        }

        return rtval;
    }

    /// <summary>
    /// Reduces the layer's tracks to per-cell counts in layerLPT.Data and volume sums in Volume.
    /// Slot 0, which SetICDrifters fills with the initial position, is skipped; option 0 looks at
    /// slot 1 only. A position with a zero X or Y is left out. On an exception the error goes to
    /// Sentry and Data keeps its earlier value.
    /// </summary>
    public void BindingData(ref LPTLayer layerLPT)
    {
        var tmpLC = m_model.Grid.LC;
        var tmpData = new float[tmpLC];
        Volume = new float[tmpLC];

        try
        {
            var tmpSumOfDrifter = 0;

            foreach (var tmpDrifter in layerLPT.Drifters)
            {
                for (var m = 1; m < tmpDrifter.L.Length; m++)
                {
                    if (Utilities.IsBetween(tmpDrifter.L[m], 0, tmpLC) && tmpDrifter.X[m] != 0 && tmpDrifter.Y[m] != 0)
                    {
                        tmpData[tmpDrifter.L[m]]++;
                        tmpSumOfDrifter++;
                        Volume[tmpDrifter.L[m]] += (float)tmpDrifter.Volume[m];
                    }
                    if (layerLPT.TimeOption == 0)
                        break;
                }
            }

            layerLPT.Data = tmpData;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// Layer option 4 keeps the layer's own name and appends the release-time label. Otherwise a
    /// known time option replaces the name outright, and any other option leaves it unchanged.
    /// Example: option 1 with TimeLen 6 gives 'Particles: Last 6 hrs'.
    /// </summary>
    public string GetLayerName(LPTLayer lyr)
    {
        string rtval;

        rtval = lyr.Name;
        if (lyr.LayerOption == 4)
        {
            if (lyr.UseTimeRelease)
            {
                rtval += " [Date Released]";
            }
            else
            {
                rtval += " [Elapsed Time]";
            }
        }
        else if (lyr.TimeOption == 1)
        {
            rtval = "Particles: Last " + lyr.TimeLen + " hrs";
        }
        else if (lyr.TimeOption == 3)
        {
            rtval = "Particles: To Current Time";
        }
        else if (lyr.TimeOption == 0)
        {
            rtval = "Particles: Current Time";
        }
        else if (lyr.TimeOption == 2)
        {
            rtval = "Entire Track";
        }

        return rtval;
    }

    /// <summary>
    /// Returns one single-value row per grid cell holding its particle count, or null when no
    /// counts were produced.
    /// </summary>
    public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
        if ((ViewOpt & VIEW_2DH) == 0)
            return null;

        m_clsOpt = lyrOpts.ClassOption;
        float[][] rtval = null;

        // GetData runs before the layer is touched because it refills Depth, BotElv and TimeIdxs,
        // which are copied below.
        var tmpDriftersdata = GetData(time, lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);
        timeIdx = GetTimeIdx(time, timeIdx);
        // A missing layer, or one of another type, is replaced by a new LPTLayer that reloads
        // through UpdateLayerData2DV.
        if (layer == null || layer is not LPTLayer)
        {
            layer = new LPTLayer(0, m_model)
            {
                Name = Name
            };
            layer.DataLoading += UpdateLayerData2DV;
        }
        var lyr = (LPTLayer)layer;

        // The time list is loaded once per layer and then reused.
        if (lyr.Times == null)
        {
            lyr.Times = m_model.GetTimes(ID, false);
        }

        lyr.Depth = Depth;
        lyr.BotElv = BotElv;
        lyr.TimeIdx = timeIdx;
        lyr.Parameter = this;
        lyr.TimeOption = lyrOpts.TimeOption;
        lyr.TimeLen = lyrOpts.TimeLen;
        lyr.Time = time;
        // The entire track does not move with the display time, so the layer is marked fixed.
        lyr.FixedTime = lyr.TimeOption == 2;

        // At the first record, or when initial positions are switched on, initial drifter
        // positions are bound first.
        if (timeIdx == 0 || lyr.ShowIP)
        {
            lyr.BindingDriftersIC(cellIdx);
        }

        // Option 0 yields one list; the other options pass the whole array of per-record lists.
        if (lyr.TimeOption == 0 && tmpDriftersdata != null)
        {
            lyr.BindingDrifters(tmpDriftersdata[0], cellIdx);
        }
        else
        {
            if (tmpDriftersdata != null)
            {
                lyr.BindingDrifters(tmpDriftersdata, cellIdx);
            }
        }

        // Counting has to follow binding because BindingData reads the layer's Drifters.
        BindingData(ref lyr);
        layer = lyr;
        layer.Parameter = this;
        layer.Group = Group;
        layer.FixedLayer = true;
        layer.Model = lyr.Model;
        layer.IsLegendOn = true;
        layer.Name = GetLayerName(lyr);

        if (lyr.Data != null)
        {
            // Example: counts 0, 3, 1 become rows [0], [3], [1].
            rtval = new float[lyr.Data.Length][];
            for (var n = 0; n < rtval.Length; n++)
            {
                rtval[n] = new float[1];
                rtval[n][0] = lyr.Data[n];
            }
        }
        else
        {
            return null;
        }

        return rtval;
    }

    /// <summary>
    /// Same flow as BuildLayer2DV, but nothing is returned and no Times list is loaded. LayerOption
    /// is stored as well, which GetLayerName reads.
    /// </summary>
    public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
    {
        if ((ViewOpt & VIEW_2DH) == 0)
        {
            return;
        }

        m_lyrOpt = lyrOpts.LayerOption;
        m_clsOpt = lyrOpts.ClassOption;

        var Driftersdata = GetData(time, lyrOpts.TimeOption, lyrOpts.TimeLen);
        timeIdx = GetTimeIdx(time, timeIdx);

        // Only a null layer is replaced here; an existing layer is cast to LPTLayer directly.
        if (layer == null)
        {
            layer = new LPTLayer(0, m_model)
            {
                Name = Name
            };
            layer.DataLoading += UpdateLayerData2DH;
        }
        var lyr = (LPTLayer)layer;
        lyr.Depth = Depth;
        lyr.BotElv = BotElv;
        lyr.TimeIdx = timeIdx;
        lyr.Time = time;
        lyr.Parameter = this;
        lyr.LayerOption = lyrOpts.LayerOption;
        lyr.TimeOption = lyrOpts.TimeOption;
        lyr.TimeLen = lyrOpts.TimeLen;
        lyr.FixedTime = lyr.TimeOption == 2;

        if (timeIdx == 0 || lyr.ShowIP)
        {
            lyr.BindingDriftersIC();
        }

        if (lyr.TimeOption == 0 && Driftersdata != null)
        {
            lyr.BindingDrifters(Driftersdata[0]);
        }
        else
        {
            lyr.BindingDrifters(Driftersdata);
        }

        BindingData(ref lyr);
        layer.Parameter = this;
        layer.Group = Group;
        layer.FixedLayer = true;
        layer.Model = lyr.Model;
        layer.LayerOption = lyrOpts.LayerOption;
        layer.IsLegendOn = true;
        layer.Name = GetLayerName(lyr);
    }

    /// <summary>
    /// Follows the 2DH flow without BindingData, and ends by rebuilding the vertex buffers through
    /// UpdateVBO once the drifters and name are set.
    /// </summary>
    public override void BuildLayer3D(EVRALIX.Common.OpenGL.View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
    {
        if ((ViewOpt & VIEW_3D) == 0)
        {
            return;
        }

        m_lyrOpt = lyrOpts.LayerOption;
        m_clsOpt = lyrOpts.ClassOption;

        var Driftersdata = GetData(time, lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);
        timeIdx = GetTimeIdx(time, timeIdx);

        if (layer == null)
        {
            layer = new LPTLayer(0, m_model)
            {
                Name = Name
            };
            layer.DataLoading += UpdateLayerData2DH;
        }
        var lyr = (LPTLayer)layer;
        if (lyr.Times == null)
        {
            lyr.Times = m_model.GetTimes(ID, false);
        }

        lyr.Depth = Depth;
        lyr.BotElv = BotElv;
        lyr.TimeIdx = timeIdx;
        lyr.Time = time;
        lyr.FixedTime = lyr.TimeOption == 2;
        lyr.Parameter = this;
        lyr.LayerOption = lyrOpts.LayerOption;
        lyr.TimeOption = lyrOpts.TimeOption;
        lyr.TimeLen = lyrOpts.TimeLen;

        if (timeIdx == 0 || lyr.ShowIP)
        {
            lyr.BindingDriftersIC();
        }

        if (lyr.TimeOption == 0 && Driftersdata != null)
        {
            lyr.BindingDrifters(Driftersdata[0]);
        }
        else
        {
            lyr.BindingDrifters(Driftersdata);
        }

        layer.IsView3D = true;
        layer.Group = Group;
        layer.FixedLayer = true;
        layer.Model = lyr.Model;
        layer.IsLegendOn = true;
        layer.Name = GetLayerName(lyr);
        lyr.UpdateVBO(viewer);
    }

    /// <summary>
    /// Copies each value's initial position into slot 0 of the Drifters entry for its 1-based ID,
    /// turning the cell index from 1-based into 0-based. IDs outside the list are ignored, and for
    /// a duplicate ID the last value wins. The writes land in arrays held by the Drifters entries,
    /// so the list changes in place.
    /// </summary>
    public void SetICDrifters(List<DrifterPosition> values, List<DrifterPosition> Drifters)
    {
        var rtval = new DrifterPosition(m_model, 2);

        if (values != null)
        {
            for (var i = 0; i < values.Count; i++)
            {
                var groupIndex = values[i].ID - 1;

                if (groupIndex >= 0 && groupIndex < Drifters.Count)
                {
                    rtval = Drifters[groupIndex];
                    rtval.L[0] = values[i].L[0] - 1;
                    rtval.X[0] = values[i].X[0];
                    rtval.Y[0] = values[i].Y[0];
                    rtval.Z[0] = values[i].Z[0];
                    rtval.Volume[0] = values[i].Volume[0];
                }
            }
        }
    }

    /// <summary>
    /// Builds a [cell][record][0] series over the records ReadTSData returns. A particle belongs to
    /// a cell when its cell index minus 1 equals the cell's ID minus 1. Particles are left out when
    /// their group is invalid, that index is 0 or at least LC, or a coordinate truncates to 0. Each
    /// record scans every particle once per cell.
    /// </summary>
    public float[][][] GetTSData(int timeIdxBegin, ref int timeIdxEnd, int timeOpt, float timeLen, int[] cellIdx = null)
    {
        var tmpLC = m_model.Grid.LC;
        var cellCount = cellIdx == null ? tmpLC : cellIdx.Length;
        float[][][] rtval = null;
        double tmpArea = 0;
        double tmpThickness;
        List<int> TimeIdxs = null;

        var Driftersdata = ((OutputLPT)m_out).ReadTSData(ID, timeIdxBegin, ref timeIdxEnd, out TimeIdxs, m_diag)?.ToArray();
        if (Driftersdata == null)
            return null;

        var tmpt = Driftersdata.Length;
        // The record axis is sized by the records actually returned, not by the requested span.
        ArrayResize.Resize3D(ref rtval, cellCount, tmpt, 1);

        if (m_diag != null)
        {
            m_diag.Reset(tmpt);
        }

        int tmpGroupIndex;
        for (var t = 0; t < tmpt; t++)
        {
            for (var ic = 0; ic < cellCount; ic++)
            {
                // With cellIdx, column ic stands for grid cell cellIdx[ic]; without it, columns
                // are grid cells.
                var cellIndex = cellIdx == null ? ic : cellIdx[ic];
                var tmpCell = m_model.Grid.Cells[cellIndex];

                if (tmpCell == null)
                    continue;

                if (ID == Parameters.LPT_Count)
                {
                    if (Driftersdata[t] != null)
                    {
                        for (var d = 0; d < Driftersdata[t].Count; d++)
                        {
                            tmpGroupIndex = Driftersdata[t][d].ID - 1;
                            var elem = Driftersdata[t][d].L[0] - 1;
                            if (tmpCell.ID - 1 == elem && tmpGroupIndex >= 0 && tmpGroupIndex < m_model.LPTModule.Drifters.Count && elem > 0 && elem < tmpLC && (int)Driftersdata[t][d].X[0] != 0 && (int)Driftersdata[t][d].Y[0] != 0)
                                rtval[ic][t][0]++;
                        }
                    }
                }
                else
                {
                    if (Driftersdata[t] != null)
                    {
                        for (var d = 0; d < Driftersdata[t].Count; d++)
                        {
                            tmpGroupIndex = Driftersdata[t][d].ID - 1;
                            var elem = Driftersdata[t][d].L[0] - 1;
                            if (tmpCell.ID - 1 == elem && tmpGroupIndex >= 0 && tmpGroupIndex < m_model.LPTModule.Drifters.Count && elem > 0 && elem < tmpLC && (int)Driftersdata[t][d].X[0] != 0 && (int)Driftersdata[t][d].Y[0] != 0)
                            {
                                // The drifter entry's 1-based Group selects its DrifterGroup,
                                // whose Density is used below.
                                var tmpLPT = m_model.LPTModule.Drifters[tmpGroupIndex].Group - 1;
                                var tmpVolume = Driftersdata[t][d].Volume[0];
                                // Example: volume 2 in a cell of area 400 adds 5 to thickness
                                // (scaled by 1000), 0.005 to volume thickness, and Density times
                                // 0.005 to weight.
                                tmpArea = Math.Abs(Geometry.PolyArea(tmpCell.Nodes));
                                if (ID == Parameters.LPT_Thickness)
                                {
                                    rtval[ic][t][0] += (float)(tmpVolume / tmpArea * 1000.0);
                                }
                                else if (ID == Parameters.LPT_Volume_Thickness)
                                {
                                    rtval[ic][t][0] += (float)(tmpVolume / tmpArea);
                                }
                                else if (ID == Parameters.LPT_Weight)
                                {
                                    rtval[ic][t][0] += (float)(m_model.LPTModule.DrifterGroup[tmpLPT].Density * tmpVolume / tmpArea);
                                }
                                else if (ID == Parameters.LPT_Volume)
                                {
                                    rtval[ic][t][0] += tmpVolume;
                                }
                                else if (ID == Parameters.LPT_Density)
                                {
                                    // The cell shows the group density, not a sum over its
                                    // particles.
                                    rtval[ic][t][0] = (float)m_model.LPTModule.DrifterGroup[tmpLPT].Density;
                                }
                            }
                        }
                    }
                }
            }

            if (m_diag != null)
            {
                m_diag.UpdateText(tmpt, t);
            }
        }

        return rtval;
    }

    /// <summary>
    /// Returns null when there is no output; otherwise reads through GetTSData over the range
    /// worked out below.
    /// </summary>
    public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
    {
        if (m_out == null)
            return null;

        float[][][] rtval = null;

        var tmpt = timeIdxEnd - timeIdxBegin + 1;
        var cellCount = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
        ArrayResize.Resize3D(ref rtval, cellCount, tmpt, 3);

        var _timeIdxBegin = lyrOpts.TimeOption == 2 ? 0 : timeIdxBegin;
        // The series starts at timeIdxBegin; for the entire track it runs from the first to the
        // last LPT time regardless of timeIdxEnd.
        var _timeIdxEnd = lyrOpts.TimeOption == 2 && m_model.LPTModule != null ? m_model.LPTModule.Times.Length - 1 : timeIdxEnd;

        // These clamps keep 0 <= begin <= end before the read.
        if (_timeIdxBegin < 0)
        {
            _timeIdxBegin = 0;
        }

        if (_timeIdxBegin > _timeIdxEnd)
        {
            _timeIdxBegin = _timeIdxEnd;
        }

        // The output is opened only if it was closed, and closed again afterwards, so a caller
        // that holds it open keeps it open.
        var tmpOpened = m_out?.IsOpened ?? false;
        if (m_out != null && !tmpOpened)
        {
            m_out.Open();
        }

        rtval = GetTSData(_timeIdxBegin, ref _timeIdxEnd, lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);

        if (m_out != null && !tmpOpened)
        {
            m_out.Close();
        }

        return rtval;
    }
    #endregion
}
