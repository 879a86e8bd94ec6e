/*
 * Turns Lagrangian particle (drifter) results into model parameters that can be drawn and probed.
 * The LagrangianParticleTracking base reads drifter positions from the LPT output, either at one
 * time or over a window of times, and can bin them into per-cell counts or oil sums across a time
 * series. OilParams turns drifter positions into per-cell oil values using each drifter's volume,
 * its group's density and the cell's plan area, and places each cell's oil in a vertical layer.
 * GetData fills the shared Depth and BotElv fields, so it runs before LayerFound reads them. The
 * remaining subclasses and ModelGrid only set names, units and view options.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NetTopologySuite;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Base parameter for drifter output. Every read goes through m_out, which the constructor
    /// binds to the model's LPT output.
    /// </summary>
    public class LagrangianParticleTracking : EVRALIX.EFDC.Parameter.Parameter
    {
        /// <summary>
        /// Water depth per cell, one row per time step. GetData replaces it on every call. After a
        /// current-time read, row 0 covers the requested cells; after a window read, there is one
        /// full-grid row per returned output time.
        /// </summary>
        public float[][]? Depth;
        /// <summary>
        /// Bottom elevation per cell, laid out and rebuilt exactly like Depth.
        /// </summary>
        public float[][]? BotElv;
        /// <summary>
        /// Output time indices returned by the last window read. GetData resets it to null, so it
        /// stays null after a current-time read. Its count sets how many Depth and BotElv rows are
        /// filled.
        /// </summary>
        public List<int>? TimeIdxs;

        public LagrangianParticleTracking(Model model, EVRALIX.Common.Enums.Parameters id) : base(model, id)
        {
            Name = "LPT";
            Desc = "Lagrangian Particle Tracking";
            Abbr = "";
            // Single component and single layer; drifter values are not split by layer at this
            // level.
            m_NC = 01;
            m_NK = 1;

            Group = Group.LagrangianParticleTracking;
            // GetData and GetTSData cast m_out to OutputLPT, so m_out has to stay an OutputLPT or
            // those casts throw InvalidCastException.
            m_out = m_model.Results.OutputLPT;
            m_units = [new UnitDimensionless(), new UnitDimensionless()];

            // Subclasses override these view settings as needed.
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;
        }



        /// <summary>
        /// Drifters are drawn as their own layer kind in plan view. The 3D view reuses that same
        /// kind.
        /// </summary>
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.Drifters;

        public override ViewLayerKind LayerKind3D => LayerKind2DH;

        /// <summary>
        /// Maps the requested time to an output index first, then reads raw values for this
        /// parameter's ID, limited to cellIdx when it is given.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);

            return m_out.ReadData(ID, timeIdx, cellIdx);
        }

        /// <summary>
        /// Returns drifter lists, one list per time read. timeOpt 0 reads one time; 1 reads the
        /// trailing TimeLen hours; 2 reads the entire track. Returns null when the current-time
        /// depth or elevation is missing, or when no LPT time past the first matches (except for
        /// the entire track).
        /// </summary>
        public virtual List<DrifterPosition>[] GetData(double time, int timeOpt, float TimeLen, int[] cellIdx = null)
        {
            // This index is used only for the depth and elevation reads below. It is replaced once
            // the LPT times are searched.
            int timeIdx = m_model.Results.TimeIndex(time, -1);

            Depth = new float[1][];
            BotElv = new float[1][];
            TimeIdxs = null;

            // The current-time option needs depth and bottom elevation at the requested cells.
            // Without them no layer can be found, so the method gives up early.
            if (timeOpt == 0)   // Current Time, Timeseries and Vertical Profile only
            {
                Depth[0] = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                BotElv[0] = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
                if (Depth[0] == null || BotElv[0] == null)
                    return null;
            }
            // The out index from GetTimes is overwritten on the next line by a search over the LPT
            // time list with a tolerance of 1.0.
            var tstimes = m_model.GetTimes(ID, time, out timeIdx);
            // Without an LPT module the index is forced to 0, which leads to the early null return
            // below unless the entire track is requested.
            timeIdx = m_model.LPTModule == null ? 0 : m_model.Results.FindTime(tstimes, time, 1.0);

            // Index 0 means no later LPT time matched. Only the entire-track option goes on,
            // because it reads from the first time anyway.
            if (timeIdx == 0 && timeOpt != 2)  // Entire track
            {
                return null;
            }

            var dvalues = new List<DrifterPosition>[1];
            // Negative search results are clamped to the first time.
            if (timeIdx < 0)
                timeIdx = 0;

            if (timeOpt == 0)   // Current time
            {
                dvalues[0] = ((OutputLPT)m_out).ReadData(ID, timeIdx, time);
            }
            else
            {
                int stIdx = 0;
                int etIdx = 0;

                // The window ends at the last LPT time for the entire track. For every other
                // option it ends at the matched time.
                etIdx = timeOpt == 2 && m_model.LPTModule != null ? m_model.LPTModule!.Times.Length - 1 : timeIdx;

                // Converts the window length from hours to days by dividing by 24; for example, 12
                // hours gives 0.5. LPT times are compared against this value directly.
                var nt = TimeLen / 24f;
                if (timeOpt == 0)
                {
                    stIdx = etIdx;
                }
                else if (timeOpt == 1)  // Previous hours
                {
                    // The search runs only when the run spans at least the window. Otherwise stIdx
                    // stays 0 and everything up to the end is read.
                    if (m_model.LPTModule.Times[etIdx] - m_model.LPTModule.Times[stIdx] >= nt)
                    {

                        stIdx = etIdx;
                        // Walks back from the end to the first time at or before Times[end] - nt
                        // that is nonzero. For example, with times [0, .25, .5, .75, 1], end 4 and
                        // nt .5, the walk stops at index 2. A zero time keeps the walk going and
                        // can leave it at -1.
                        for (; stIdx >= 0; stIdx--)
                        {
                            if (m_model.LPTModule.Times[etIdx] - nt >= m_model.LPTModule.Times[stIdx])
                            {
                                if (m_model.LPTModule.Times[stIdx] != 0)    // skip zero times
                                    break;
                            }
                        }
                    }
                }
                else
                    stIdx = 0;

                // For windowed options the end index never passes the matched time.
                if (timeOpt != 2 && timeIdx < etIdx)
                    etIdx = timeIdx;

                // Keeps start at or before end and not below 0, so the read covers at least one
                // time.
                if (stIdx > etIdx)
                    stIdx = etIdx;
                if (stIdx < 0)
                    stIdx = 0;

                // ReadTSData can move etIdx and reports the output indices it actually read. A
                // null result leaves dvalues null.
                dvalues = ((OutputLPT)m_out).ReadTSData(ID, stIdx, ref etIdx, out TimeIdxs)?.ToArray();
                if (TimeIdxs?.Count > 0)
                {
                    // These rows are read for the whole grid (cellIdx null), so they are indexed
                    // by grid cell. The current-time row 0 above is indexed by position in cellIdx
                    // instead.
                    BotElv = new float[TimeIdxs.Count][];
                    Depth = new float[TimeIdxs.Count][];
                    for (int i = 0; i < TimeIdxs.Count; i++)
                    {
                        // Each LPT output time is mapped to a results time index, so depth and
                        // elevation come from the hydrodynamic results at that moment.
                        int timeIdx2 = m_model.Results.TimeIndex(m_out.Times[TimeIdxs[i]]);
                        BotElv[i] = m_model.Results.GetBottomElevation(m_out.Times[TimeIdxs[i]], timeIdx2, null, false);
                        Depth[i] = m_model.Results.GetWaterDepth(m_out.Times[TimeIdxs[i]], timeIdx2, null, false, false);
                    }
                }
            }

            return dvalues;
        }

        /// <summary>
        /// Builds only the display name. Oil subclasses report SurfaceOil rather than Drifters, so
        /// they fall through to the base description.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            if (LayerKind2DH != ViewLayerKind.Drifters)
                return base.Describe(request);

            FieldDescription description = new FieldDescription();
            string timeLabel = Name;
            // The legacy layer option 4 takes priority over TimeOption and keeps Name with a
            // suffix. An unmatched TimeOption also keeps Name.
            if (request.LegacyLayerOption() == 4)
            {
                timeLabel += request.UseTimeRelease ? " [Date Released]" : " [Elapsed Time]";
            }
            else if (request.TimeOption == 1)
            {
                // For example, TimeLen 6 gives "Particles: Last 6 hrs".
                timeLabel = "Particles: Last " + request.TimeLen.ToString() + " hrs";
            }
            else if (request.TimeOption == 3)
            {
                timeLabel = "Particles: To Current Time";
            }
            else if (request.TimeOption == 0)
            {
                timeLabel = "Particles: Current Time";
            }
            else if (request.TimeOption == 2)
            {
                timeLabel = "Entire Track";
            }

            // Copies the description with only Name replaced.
            description = description with { Name = timeLabel };

            return description;
        }

        /// <summary>
        /// Plain drifter parameters have no vertical profile; OilParams overrides this.
        /// </summary>
        protected internal override float[][] GetProfileValues(double time, int timeIdx, FieldRequest request, int[] cellIdx)
        {
            return null;
        }


        /// <summary>
        /// Set Initial Conditions of Drifters
        /// </summary>
        /// <param name="values"></param>
        public void SetICDrifters(List<DrifterPosition> values, List<DrifterPosition> Drifters)
        {
            // Writes into existing entries of Drifters in place and only reads values. A null
            // values leaves Drifters unchanged.
            DrifterPosition drifter = new DrifterPosition(m_model, 2);
            int inx = -1;
            if (values != null)
            {
                for (int n = 0; n < values.Count; n++)
                {
                    // Drifter IDs are 1-based. Entries whose ID falls outside Drifters are
                    // skipped. When two entries share an ID, the later one wins.
                    inx = values[n].ID - 1;
                    if (inx >= 0 && inx < Drifters.Count)
                    {
                        drifter = Drifters[inx];
                        // The cell index is stored 0-based here, one less than the value in
                        // values. Only slot 0 of each array is written.
                        drifter.L[0] = values[n].L[0] - 1;
                        drifter.X[0] = values[n].X[0];
                        drifter.Y[0] = values[n].Y[0];
                        drifter.Z[0] = values[n].Z[0];
                        drifter.Volume[0] = values[n].Volume[0];
                    }
                }
            }
        }

        /// <summary>
        /// Returns [cell position][time][0], holding either the drifter count or the summed oil
        /// value for each cell at each time read. Cell positions follow cellIdx, or the whole grid
        /// when cellIdx is null. Returns null when nothing could be read.
        /// </summary>
        public float[][][] GetTSData(int timeIdxBegin, ref int timeIdxEnd,
            int timeOpt, float timeLen, int[] cellIdx = null)
        {
            // LC is both the default cell count and the upper bound a drifter's cell index must
            // stay under.
            var cellCnt = m_model.Grid.LC;
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;

            float[][][] ret = null;
            double volume = 0;
            List<int> timeIdxs;
            // timeIdxEnd is passed on by ref, so the caller sees any change ReadTSData makes.
            var dvalues = ((OutputLPT)m_out).ReadTSData(ID, timeIdxBegin, ref timeIdxEnd, out timeIdxs)?.ToArray();

            if (dvalues == null)
                return null;

            var timeCnt = dvalues.Length;
            // One slot per cell position and time. The loops below add into slot 0.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref ret, nc, timeCnt, 1);

            var idg = IODiagnostic.Instance;
            // Progress is reported once per time step.
            idg.Reset(timeCnt);


            for (int t = 0; t < timeCnt; t++)
            {
                // Every drifter is scanned for every cell, so the cost per step is cells times
                // drifters.
                for (int b = 0; b < nc; b++)
                    {
                        // c is the grid index used for lookups, while b is the position used in
                        // ret.
                        int c = cellIdx == null ? b : cellIdx[b];
                        var cell = m_model.Grid.Cells[c];
                        if (cell == null)
                            continue;
                        if (ID == EVRALIX.Common.Enums.Parameters.DrifterCount)
                        {
                            if (dvalues[t] != null)
                            {
                                for (int drft = 0; drft < dvalues[t].Count; drft++)
                                {
                                    var drifterAttributes = dvalues[t][drft];
                                    int drifterIdx = drifterAttributes.ID - 1;
                                    int drifterCellIdx = drifterAttributes.L[0] - 1;
                                    // A drifter counts when its 1-based L equals the cell's ID and
                                    // its 0-based cell index is above 0 and below LC. Its X and Y,
                                    // truncated to int, must both be nonzero, so a drifter with
                                    // |X| < 1 or |Y| < 1 is left out.
                                    if (cell.ID - 1 == drifterCellIdx && drifterIdx >= 0 && drifterIdx < m_model.LPTModule!.Drifters.Count &&
                                        drifterCellIdx > 0 && drifterCellIdx < cellCnt && (int)drifterAttributes.X[0] != 0 && (int)drifterAttributes.Y[0] != 0)
                                    {
                                        ret[b][t][0]++;
                                    }
                                }
                            }
                        }
                        else if (dvalues[t] != null)
                        {
                            for (int drft = 0; drft < dvalues[t].Count; drft++)
                            {
                                var drifterAttributes = dvalues[t][drft];
                                int drifterIdx = drifterAttributes.ID - 1;
                                int drifterCellIdx = drifterAttributes.L[0] - 1;
                                // The group index is -1 when the drifter ID is out of range. It is
                                // only used after the same range check below has passed.
                                int drifterGroupIdx = drifterIdx >= 0 && drifterIdx < m_model.LPTModule!.Drifters.Count ? m_model.LPTModule!.Drifters[drifterIdx].Group - 1 : -1;
                                if (cell.ID - 1 == drifterCellIdx && drifterIdx >= 0 && drifterIdx < m_model.LPTModule!.Drifters.Count &&
                                    drifterCellIdx > 0 && drifterCellIdx < cellCnt && (int)drifterAttributes.X[0] != 0 && (int)drifterAttributes.Y[0] != 0)
                                {
                                    float DrifterMassValue = drifterAttributes.Volume[0];
                                    // Plan area of the cell polygon. The absolute value makes node
                                    // order irrelevant.
                                    volume = Math.Abs(EVRALIX.Common.Geometry.Geometry.PolyArea(cell.Nodes, 0));
                                    // ID is fixed for the instance, so exactly one of these
                                    // branches applies. For example, drifter volume 0.002 with
                                    // area 100 gives thickness 0.002/100*1000 = 0.02, or weight
                                    // 900*0.002/100 = 0.018 with density 900.
                                    if (ID == EVRALIX.Common.Enums.Parameters.OilThickness)
                                    {
                                        ret[b][t][0] += (float)(DrifterMassValue / volume * 1000);   // m to mm
                                    }

                                    if (ID == EVRALIX.Common.Enums.Parameters.OilVolume_Thickness)
                                    {
                                        ret[b][t][0] += (float)(DrifterMassValue / volume);
                                    }

                                    if (ID == EVRALIX.Common.Enums.Parameters.OilWeight)
                                    {
                                        ret[b][t][0] += (float)(m_model.LPTModule!.DrifterGroup[drifterGroupIdx].Density * DrifterMassValue / volume);
                                    }

                                    if (ID == EVRALIX.Common.Enums.Parameters.OilVolume)
                                    {
                                        ret[b][t][0] += DrifterMassValue;   // m3
                                    }

                                    if (ID == EVRALIX.Common.Enums.Parameters.OilDensity)
                                    {
                                        // The cell shows the group density, not a sum over its
                                        // particles.
                                        ret[b][t][0] = (float)m_model.LPTModule!.DrifterGroup[drifterGroupIdx].Density;  // kg/m^3
                                    }
                                }

                            }

                        }
                    }
                // Reports progress after every cell has been scanned for this step.
                idg.UpdateProgress(timeCnt, t);
            };


            return ret;
        }

        /// <summary>
        /// Time series probe for lagrangian particle tracking (LPT) results
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            FieldRequest lyrOpts, int[] cellIdx)
        {
            // Check for null
            if (m_out == null)
                return null;

            // Probes a cell series over a window of times and returns GetTSData's arrays. values
            // is replaced by that result.
            float[][][] values = null;
            int timeCnt = timeIdxEnd - timeIdxBegin + 1;
            int cellCnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;


            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref values, cellCnt, timeCnt, 3);

            int timeStart = lyrOpts.TimeOption == 2 ? 0 : timeIdxBegin;
            // The series starts at timeIdxBegin. The entire-track option runs from the first to
            // the last LPT time.
            int timeEnd = lyrOpts.TimeOption == 2 && m_model.LPTModule != null ? m_model.LPTModule!.Times.Length - 1 : timeIdxEnd;

            // For example, begin 10 with end 5 gives start 5, so only the last time is read.
            if (timeStart < 0)
                timeStart = 0;
            if (timeStart > timeEnd)
                timeStart = timeEnd;   // get last values

            // Remembers whether the output was already open so the caller's open state is kept.
            bool isOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpen)
                m_out.Open();

            values = GetTSData(timeStart, ref timeEnd,
                lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);

            // Closes only what this call opened.
            if (m_out != null && !isOpen)
                m_out.Close();

            return values;

        }
    }

    /// <summary>
    /// Counts drifters per cell. It adds the series, vertical-profile and longitudinal-profile
    /// views to the drifter views.
    /// </summary>
    public class ParticleCount : LagrangianParticleTracking
    {
        public ParticleCount(Model model) : base(model, EVRALIX.Common.Enums.Parameters.DrifterCount)
        {
            Name = "Particles";
            Desc = "Particle Count";
            Abbr = "";
            m_units = [new UnitDimensionless(), new UnitDimensionless()];
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
    }

    /// <summary>
    /// Per-cell oil parameters computed from drifter volumes. Values go into cells as surface
    /// fields, with one layer per cell for profiles.
    /// </summary>
    public class OilParams : LagrangianParticleTracking
    {

        /// <summary>
        /// Layer index per cell position, set through GetLayeredValues and read by
        /// GetProfileValues.
        /// </summary>
        public int[] Layers;
        /// <summary>
        /// Summed raw drifter volume per cell position from the last GetOilData call, whatever the
        /// parameter ID. It is reset on every call.
        /// </summary>
        public float[] Volume;
        public OilParams(Model model, EVRALIX.Common.Enums.Parameters id) : base(model, id)
        {
            Group = Group.LagrangianParticleTracking;
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }


        /// <summary>
        /// Oil is drawn as a surface field, not as drifters. That also sends Describe to the base
        /// description.
        /// </summary>
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.SurfaceOil;

        public override ViewLayerKind LayerKind3D => ViewLayerKind.Surface;


        /// <summary>
        /// Stores the legacy layer option and the time option in base fields and returns the
        /// request unchanged.
        /// </summary>
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            m_lyrOpt = request.LegacyLayerOption();
            m_clsOpt = request.TimeOption;

            return request;
        }

        /// <summary>
        /// Linear search of cellIdx for grid index l. On success li is the first matching position;
        /// otherwise li is -1 and the result is false.
        /// </summary>
        private bool ValidCell(int l, int[] cellIdx, out int li)
        {
            li = -1;
            for (int i = 0; i < cellIdx.Length; i++)
            {
                if (l == cellIdx[i])
                {
                    li = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns one value per cell position, with NaN where no valid drifter landed. timeOpt 0
        /// uses only the first list. Other options sum over every list, so a drifter that appears
        /// at three times adds three times.
        /// </summary>
        public float[] GetOilData(Model model, int timeOpt,
            List<DrifterPosition>[] driftersData, EVRALIX.Common.Enums.Parameters parId, int[] cellIdx = null)
        {
            int cellCnt = model.Grid.LC;
            int cnt = 0, k;    // integer to track index of particle
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;
            double volume = 0;
            float[] values = new float[nc];
            Volume = new float[values.Length];

            // One list per time read by GetData. The current-time option reads a single list.
            int timeCnt = driftersData.Length;
            if (timeOpt == 0)
                timeCnt = 1;
            float DrifterMassValue = 0;

            int li = -1;
            bool valid = false;

            // NaN marks empty cells so they stay distinct from cells whose value is 0.
            for (int j = 0; j < values.Length; j++)
                values[j] = float.NaN;

            var idg = IODiagnostic.Instance;
            idg.Reset(timeCnt);
            for (int t = 0; t < timeCnt; t++)
            {
                if (parId == EVRALIX.Common.Enums.Parameters.DrifterCount)
                {
                    if (driftersData[t] != null)
                    for (int i = 0; i < driftersData[t].Count; i++)
                    {
                        // Drifter IDs are 1-based; IDs at or below 0 are skipped before any
                        // lookup.
                        k = driftersData[t][i].ID - 1;
                        if (k < 0)
                            continue;
                        // L is 1-based in the output; l is the 0-based grid index.
                        int l = driftersData[t][i].L[0] - 1;
                        if (cellIdx == null)
                        {
                            valid = k >= 0 && k < model.LPTModule!.Drifters.Count && l >= 0 && l < cellCnt &&
                                (int)driftersData[t][i].X[0] != 0 && (int)driftersData[t][i].Y[0] != 0;
                            // With no cell subset, the value slot is the grid index itself.
                            li = l;
                        }
                        else
                            valid = ValidCell(l, cellIdx, out li) && k >= 0 && k < model.LPTModule!.Drifters.Count && l >= 0 && l < cellCnt &&
                                (int)driftersData[t][i].X[0] != 0 && (int)driftersData[t][i].Y[0] != 0;
                        if (valid)
                        {
                            if (float.IsNaN(values[li]))
                                values[li] = 0;
                            values[li]++;
                            cnt++;
                        }
                    }
                }
                else if (driftersData[t] != null)
                {
                    for (int i = 0; i < driftersData[t].Count; i++)
                    {
                        k = driftersData[t][i].ID - 1;
                        if (k < 0)
                            continue;
                        int l = driftersData[t][i].L[0] - 1;
                        // Converts the drifter's 1-based group number to an index into
                        // DrifterGroup.
                        int g = model.LPTModule!.Drifters[k].Group - 1;
                        // Cell takes the 1-based index, hence l + 1.
                        Cell cell = model.Grid.Cell(l + 1);
                        if (cellIdx == null)
                        {
                            // Oil values also require the drifter's group to be flagged as an oil
                            // spill.
                            valid = (cell != null) && k >= 0 && k < model.LPTModule!.Drifters.Count && l >= 0 && l < cellCnt &&
                                (int)driftersData[t][i].X[0] != 0 && (int)driftersData[t][i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;
                            li = l;

                        }
                        else
                            valid = ValidCell(l, cellIdx, out li) && (cell != null) && k > 0 && k < model.LPTModule!.Drifters.Count && l >= 0 && l < cellCnt &&
                                (int)driftersData[t][i].X[0] != 0 && (int)driftersData[t][i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;

                        if (valid)
                        {
                            cnt++;
                            DrifterMassValue = driftersData[t][i].Volume[0];
                            if (float.IsNaN(values[li]))
                                values[li] = 0;

                            volume = Math.Abs(EVRALIX.Common.Geometry.Geometry.PolyArea(cell.Nodes, 0));
                            // Volume sums raw drifter volume for every oil parameter, not only
                            // OilVolume.
                            Volume[li] += DrifterMassValue;
                            if (parId == EVRALIX.Common.Enums.Parameters.OilThickness)
                            {
                                values[li] += (float)(DrifterMassValue / volume * 1000);   // m to mm
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilVolume_Thickness)
                            {
                                values[li] += (float)(DrifterMassValue / volume);
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilWeight)
                            {
                                values[li] += (float)(model.LPTModule!.DrifterGroup[g].Density * DrifterMassValue / volume);
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilVolume)
                            {
                                values[li] += DrifterMassValue;   // m3
                            }

                            // Density is assigned, not summed, so the cell takes the group density
                            // of the last valid drifter in it.
                            if (parId == EVRALIX.Common.Enums.Parameters.OilDensity)
                            {
                                values[li] = (float)model.LPTModule!.DrifterGroup[g].Density;  // kg/m^3
                            }
                        }
                    }
                }
                idg.UpdateProgress(timeCnt, t);
            };
            return values;
        }

        /// <summary>
        /// Gives each cell position the layer of the last valid oil drifter seen in it, scanning
        /// later times over earlier ones. Cells with no such drifter stay 0. Nothing is computed
        /// for DrifterCount.
        /// </summary>
        public int[] LayerFound(Model model, int timeOpt,
List<DrifterPosition>[] dvalues, EVRALIX.Common.Enums.Parameters parId, int[] cellIdx = null)
        {
            int cellCnt = model.Grid.LC;
            int layerCnt = model.Grid.KC;

            int cnt = 0;    // integer to track index of particle
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;

            int[] Layerloc = new int[nc];

            // Every list is scanned unless timeOpt is 0, in which case only the first is.
            int timeCnt = dvalues.Length;

            if (timeOpt == 0)
                timeCnt = 1;
            int k = -1;
            int li = -1;
            bool valid = false;

            var idg = IODiagnostic.Instance;
            idg.Reset(timeCnt);
            for (int t = 0; t < timeCnt; t++)
            {
                if (parId != EVRALIX.Common.Enums.Parameters.DrifterCount)
                {
                    for (int i = 0; i < dvalues[t].Count; i++)
                    {
                        k = dvalues[t][i].ID - 1;
                        if (k < 0)
                            continue;
                        int cellid = dvalues[t][i].L[0] - 1;
                        int g = model.LPTModule!.Drifters[k].Group - 1;
                        Cell cell = model.Grid.Cell(cellid + 1);
                        if (cellIdx == null)
                        {
                            valid = (cell != null) && k > 0 && k < model.LPTModule!.Drifters.Count && cellid >= 0 && cellid < cellCnt &&
                                dvalues[t][i].X[0] != 0 && dvalues[t][i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;
                            li = cellid;
                        }
                        else
                            valid = ValidCell(cellid, cellIdx, out li) && (cell != null) && k > 0 && k < model.LPTModule!.Drifters.Count && cellid >= 0 && cellid < cellCnt &&
                                dvalues[t][i].X[0] != 0 && dvalues[t][i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;
                        if (valid)
                        {
                            cnt++;
                            if (float.IsNaN(Layerloc[li]))
                                Layerloc[li] = 0;
                            // FindLayer is called with timeIdx 0, so it uses the cell's own Depth
                            // and BELV rather than the rows GetData stored.
                            Layerloc[li] = FindLayer(model, cellid + 1, dvalues[t][i].Z[0], 0, BotElv, Depth, li);
                        }
                    }
                }
            };


            return Layerloc;
        }

        /// <summary>
        /// Returns a 0-based layer index. z is turned into a fraction of the depth above the
        /// bottom, then layer fractions are summed from the cell's lowest layer upward. Returns 1
        /// for an unknown cell.
        /// </summary>
        private int FindLayer(Model model, int cellid, float z, int timeIdx, float[][] BotElv, float[][] Depth, int li)
        {
            int lay = 1;
            Cell cell = m_model.Grid.Cell(cellid);
            if (cell != null)
            {
                float Depth0 = 0;
                float BelV0 = 0;
                // Time index 0 takes the cell's stored depth and bottom elevation. Later indices
                // read row timeIdx - 1 at column li; missing rows leave depth 0.
                if (timeIdx == 0)
                {
                    Depth0 = cell.Depth;
                    BelV0 = cell.BELV;
                }
                else if (timeIdx - 1 < BotElv.Length)
                    if (BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                {
                        Depth0 = Depth[timeIdx - 1][li];
                        BelV0 = BotElv[timeIdx - 1][li];
                    }
                // A dry or unknown depth puts the drifter in layer KC, which is one past the last
                // 0-based layer.
                if (Depth0 <= .001)   // to prevent divide by zero
                {
                    lay = model.Grid.KC;
                }
                else
                {
                    // For example, BELV -10, depth 10 and z -4 give a fraction of 0.6.
                    float delz = (float)(z - BelV0);
                    delz /= Depth0;   // divide z by depth
                    float value = 0;

                    // With KL 1 and four layers of 0.25, the running sums are 0.25, 0.5 and 0.75,
                    // so the loop stops at layer 2. A fraction above the top ends the loop at KC.
                    lay = cell.KL - 1;
                    for (; lay < model.Grid.KC; lay++)
                    {
                        value += model.Grid.DZCK(cell.ID, lay);
                        if (delz <= value)
                            break;

                    }
                }

            }

            return lay;
        }

        /// <summary>
        /// Initial-condition values come from the LPT module's drifter list instead of the output
        /// file. Each oil drifter carries its group's volume divided by the group's drifter count.
        /// </summary>
        public virtual float[] GetIC(Model model, int timeOpt,
             EVRALIX.Common.Enums.Parameters parId, int[] cellIdx = null)
        {
            int cellCnt = model.Grid.LC;
            int cnt = 0, k;    // integer to track index of particle
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;
            float[] values = new float[nc];

            double volume = 0;
            int timeCnt = 1;
            int li = -1;
            bool valid = false;

            for (int j = 0; j < values.Length; j++)
                values[j] = float.NaN;

            for (int t = 0; t < timeCnt; t++)
            {
                if (parId == EVRALIX.Common.Enums.Parameters.DrifterCount)
                {
                    int timeCntD = model.LPTModule!.Drifters.Count;
                    for (int i = 0; i < timeCntD; i++)
                    {
                        // L is used here as 1-based, so li = l - 1 is the slot, and l must be
                        // above 0 and below LC.
                        int l = model.LPTModule!.Drifters[i].L[0];
                        if (cellIdx == null)
                        {
                            valid = l > 0 && l < cellCnt &&
                                (int)model.LPTModule!.Drifters[i].X[0] != 0 && (int)model.LPTModule!.Drifters[i].Y[0] != 0;
                            li = l - 1;
                        }
                        else
                            valid = ValidCell(l, cellIdx, out li) && l > 0 && l < cellCnt &&
                                (int)model.LPTModule!.Drifters[i].X[0] != 0 && (int)model.LPTModule!.Drifters[i].Y[0] != 0;
                        if (valid)
                        {
                            if (float.IsNaN(values[li]))
                                values[li] = 0;

                            values[li]++;
                            cnt++;
                        }
                    }
                }
                else
                {
                    int NumDrifter = model.LPTModule!.Drifters.Count;
                    for (int i = 0; i < NumDrifter; i++)
                    {
                        int l = model.LPTModule!.Drifters[i].L[0];
                        int g = model.LPTModule!.Drifters[i].Group - 1;

                        Cell cell = model.Grid.Cell(l);
                        if (cellIdx == null)
                        {
                            valid = (cell != null) && l > 0 && l < cellCnt &&
                                (int)model.LPTModule!.Drifters[i].X[0] != 0 && (int)model.LPTModule!.Drifters[i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;
                            li = l - 1;
                        }
                        else
                            valid = ValidCell(l, cellIdx, out li) && l > 0 && (cell != null) && l > 0 && l < cellCnt &&
                                (int)model.LPTModule!.Drifters[i].X[0] != 0 && (int)model.LPTModule!.Drifters[i].Y[0] != 0 && model.LPTModule!.DrifterGroup[g].OilSpill;

                        if (valid)
                        {
                            cnt++;

                            // For example, group volume 10 with 1000 drifters gives 0.01 per
                            // drifter. Over an area of 50, that gives thickness 0.01/50*1000 =
                            // 0.2.
                            var DrifterMassValue = ((float)model.LPTModule!.DrifterGroup[g].Volume / model.LPTModule!.DrifterGroup[g].NumDrifters);
                            volume = Math.Abs(EVRALIX.Common.Geometry.Geometry.PolyArea(cell.Nodes, 0));
                            if (float.IsNaN(values[li]))
                                values[li] = 0;

                            if (parId == EVRALIX.Common.Enums.Parameters.OilThickness)
                            {
                                values[li] += (float)(DrifterMassValue / volume * 1000);   // m to mm

                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilVolume_Thickness)
                            {
                                values[li] += (float)(DrifterMassValue / volume);
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilWeight)
                            {
                                values[li] += (float)(model.LPTModule!.DrifterGroup[g].Density * DrifterMassValue / volume);
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilVolume)
                            {
                                values[li] += (DrifterMassValue);   // m3
                            }

                            if (parId == EVRALIX.Common.Enums.Parameters.OilDensity)
                            {
                                // As in GetOilData, density is assigned rather than summed.
                                values[li] = (float)model.LPTModule!.DrifterGroup[g].Density;  // kg/m^3
                            }
                        }
                        }
                    }
            };
            return values;
            }

        /// <summary>
        /// Returns null unless the LPT module holds oil. Time index 0 uses initial conditions;
        /// later times read drifters through GetData. If GetData returns null, the zero-filled
        /// array of nc values is returned.
        /// </summary>
        public virtual float[] GetValues(double time, int timeIdx, int timeOpt, object fixedLevel, int[] cellIdx = null)
        {
            if (!m_model.LPTModule.IsOil())
                return null;
            int cellCnt = m_model.Grid.LC;
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;
            float[] values = new float[nc];

            if (timeIdx == 0)    // initial condition
            {
                values = GetIC(m_model, timeOpt, ID, cellIdx);
            }
            else
            {
                // The cast unboxes fixedLevel, so it has to hold a float; a boxed double or int
                // throws InvalidCastException.
                var drifters = GetData(time, timeOpt, (float)fixedLevel, cellIdx);
                if (drifters != null)
                {
                    values = GetOilData(m_model, timeOpt, drifters, ID, cellIdx);
                }

            }

            return values;

        }
        /// <summary>
        /// Same as GetValues, and also sets Layers. Layers is left unchanged at time index 0 or
        /// when no drifters were read.
        /// </summary>
        public virtual float[] GetLayeredValues(double time, int timeIdx, int timeOpt, object fixedLevel, ref int[] Layers, int[] cellIdx = null)
        {
            if (!m_model.LPTModule.IsOil())
                return null;
            int cellCnt = m_model.Grid.LC;
            int nc = cellIdx == null ? cellCnt : cellIdx.Length;
            float[] values = new float[nc];

            if (timeIdx == 0)    // initial condition
            {
                values = GetIC(m_model, timeOpt, ID, cellIdx);
            }
            else
            {
                var drifters = GetData(time, timeOpt, (float)fixedLevel, cellIdx);
                if (drifters != null)
                {
                    values = GetOilData(m_model, timeOpt, drifters, ID, cellIdx);
                    // LayerFound runs after GetData, which is when Depth and BotElv for this read
                    // are in place.
                    Layers = LayerFound(m_model, timeOpt, drifters, ID, cellIdx);
                }
            }

            return values;

        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // cellIdx is forwarded, so the result covers the requested cells, or all LC cells when null.
            float[] values = GetValues(time, timeIdx, lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);
            // Wraps the single surface field as one row.
            if (values != null)
                return [values];

            return null;
        }

        /// <summary>
        /// Builds one array of KC layers per cell position. All entries are NaN except the drifter
        /// layer, which holds the cell's value. For example, with kc 5, layer 2 and value 0.3 the
        /// result is [NaN, NaN, 0.3, NaN, NaN].
        /// </summary>
        protected internal override float[][] GetProfileValues(double time, int timeIdx, FieldRequest request, int[] cellIdx)
        {
            if ((ViewOpt & VIEW_2DV) == 0)
                return null;

            // Passes the Layers field by ref so the layers found are kept on the instance.
            float[] values = GetLayeredValues(time, timeIdx, request.TimeOption, request.TimeLen, ref Layers, cellIdx);
            if (values == null)
                return null;
            int kc = m_model.Grid.KC;
            float[][] data = new float[values.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                data[i] = new float[kc];
                Array.Fill(data[i], float.NaN);

                // A missing layer entry falls back to layer 0. Layer KC from FindLayer is out of
                // range, so that cell stays all NaN.
                int layerCount = Layers == null || i >= Layers.Length ? 0 : Layers[i];
                if (layerCount >= 0 && layerCount < kc)
                    data[i][layerCount] = values[i];
            }
            return data;
        }

        /// <summary>
        /// Time series probe for lagrangian particle tracking (LPT) results
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            FieldRequest lyrOpts, int[] cellIdx)
        {
            // Check for null
            if (m_out == null)
                return null;

            // Same series probe as the base class. The result always comes from GetTSData, not
            // from the oil aggregation methods.
            float[][][] values = null;
            int timeCnt = timeIdxEnd - timeIdxBegin + 1;
            int cellCnt = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;


            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref values, cellCnt, timeCnt, 3);

            int timeStart = lyrOpts.TimeOption == 2 ? 0 : timeIdxBegin;
            // Same window rule as the base class: start at timeIdxBegin, or run from the first to
            // the last LPT time for the entire track.
            int timeEnd = lyrOpts.TimeOption == 2 && m_model.LPTModule != null ? m_model.LPTModule!.Times.Length - 1 : timeIdxEnd;

            if (timeStart < 0)
                timeStart = 0;
            if (timeStart > timeEnd)
                timeStart = timeEnd;   // get last values

            // Keeps the caller's open state, as the base class does.
            bool isOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpen)
                m_out.Open();

            values = GetTSData(timeStart, ref timeEnd,
                lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);

            if (m_out != null && !isOpen)
                m_out.Close();

            return values;

        }
    }
    /// <summary>
    /// Shows the group density of the oil in each cell.
    /// </summary>
    public class OilDensity : OilParams
    {
        public OilDensity(Model model) : base(model, EVRALIX.Common.Enums.Parameters.OilDensity)
        {
            Name = "Oil Density";
            Desc = "Oil Density";
            m_units = [new UnitDensityKilogramPerCubicMeter(), new UnitDensityPoundPerCubicFoot()];
            // The abbreviation comes from the first unit.
            Abbr = m_units[0].Abbr;
        }
    }

    public class OilThickness : OilParams
    {
        public OilThickness(Model model) : base(model, EVRALIX.Common.Enums.Parameters.OilThickness)
        {
            Name = "Oil Thickness";
            Desc = "Oil Thickness";
            Abbr = "";

            // Millimeter first, matching the ×1000 metre-to-millimetre scaling in the thickness
            // sums.
            m_units = [new UnitLengthMillimeter(), new UnitLengthInch()];
        }
    }

    public class OilVolume : OilParams
    {
        public OilVolume(Model model) : base(model, EVRALIX.Common.Enums.Parameters.OilVolume)
        {

            Name = "Oil Volume";
            Desc = "Oil Volume";
            Abbr = "";

            // Summed drifter volume per cell.
            m_units = [new UnitVolumeCubicMeter(), new UnitVolumeGallon()];

        }
    }

    public class OilVolume_Thickness : OilParams
    {
        public OilVolume_Thickness(Model model) : base(model, EVRALIX.Common.Enums.Parameters.OilVolume_Thickness)
        {
            Name = "Oil Volume per unit area";
            Desc = "Oil Volume per unit area";
            Abbr = "";

            // Drifter volume divided by cell area; both unit slots are the same.
            m_units = [new UnitVolumeCubicMeterPerSquareMeter(), new UnitVolumeCubicMeterPerSquareMeter()];

        }
    }

    public class OilWeight : OilParams
    {
        public OilWeight(Model model) : base(model, EVRALIX.Common.Enums.Parameters.OilWeight)
        {
            Name = "Oil Weight";
            Desc = "Oil Weight";
            Abbr = "";

            // Group density times volume divided by area, summed per cell.
            m_units = [new UnitDensityKilogramPerCubicMeter(), new UnitDensityPoundPerCubicFoot()];

        }
    }

    public class ParticlePosition : LagrangianParticleTracking
    {
        public ParticlePosition(Model model) : base(model, EVRALIX.Common.Enums.Parameters.ParticlePosition)
        {
            Name = "Position";
            Desc = "Particle Position";
            Abbr = "";
            m_units = [new UnitLengthMeter(), new UnitLengthMeter()];
            // ViewOpt 0 offers no views, so these position parameters are not drawn.
            ViewOpt = 0;
        }
    }

    public class ParticlePositionX : LagrangianParticleTracking
    {
        public ParticlePositionX(Model model) : base(model, EVRALIX.Common.Enums.Parameters.ParticlePositionX)
        {
            Name = "X Position";
            Desc = "Particle X Position";
            Abbr = "";
            m_units = [new UnitLengthMeter(), new UnitLengthMeter()];
            ViewOpt = 0;
        }
    }

    public class ParticlePositionY : LagrangianParticleTracking
    {
        public ParticlePositionY(Model model) : base(model, EVRALIX.Common.Enums.Parameters.ParticlePositionY)
        {
            Name = "Y Position";
            Desc = "Particle Y Position";
            Abbr = "";
            m_units = [new UnitLengthMeter(), new UnitLengthMeter()];
            ViewOpt = 0;
        }
    }

    public class ParticlePositionZ : LagrangianParticleTracking
    {
        public ParticlePositionZ(Model model) : base(model, EVRALIX.Common.Enums.Parameters.ParticlePositionZ)
        {
            Name = "Z Position";
            Desc = "Particle Z Position";
            Abbr = "";
            m_units = [new UnitLengthMeter(), new UnitLengthMeter()];
            ViewOpt = 0;
        }
    }

    /// <summary>
    /// Grid display parameter with dimensionless units.
    /// </summary>
    public class ModelGrid : Parameter
    {
        /// <summary>
        /// Chains to the main constructor with the Grid ID.
        /// </summary>
        public ModelGrid(Model model) : this(model, EVRALIX.Common.Enums.Parameters.Grid)
        {
        }

        public ModelGrid(Model model, EVRALIX.Common.Enums.Parameters id) : base(model, id)
        {
            Name = "Model Grid";
            Desc = "Model Grid";
            Abbr = "";
            Group = Group.MODEL_GRID;
            m_NC = 1;
            m_NK = 1;
            m_units = [new EVRALIX.Common.UnitConversion.UnitDimensionless(), new EVRALIX.Common.UnitConversion.UnitDimensionless()];
            m_ValidMin = 0;

            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_2DV | VIEW_2DH | VIEW_3D;

        }

        /// <summary>
        /// Drawn as the grid in both plan and 3D views.
        /// </summary>
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.Grid;

        public override ViewLayerKind LayerKind3D => LayerKind2DH;
    }
}
