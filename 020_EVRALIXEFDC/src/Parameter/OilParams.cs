/*
 * Oil-spill parameters built on particle tracking that turn drifter positions into per-cell
 * values: count, thickness, volume per area, weight per area, volume and density. GetValues picks
 * the source by time index: index 0 reads the drifters' initial state through GetIC, later indices
 * read snapshots from the inherited GetData and reduce them in GetOilData. The BuildLayer methods
 * call these and push the values into EE_Surface or EE_Surface_Oil layers; BuildLayer2DV also
 * finds each cell's vertical layer through LayerFound and FindLayer and stores it in the shared
 * Layers field. The public entry points GetValues, GetLayeredValues, GetOilSpillData and
 * GetOilSpillDataIC return null unless the tracking module reports oil. The five subclasses only
 * fix the parameter id, names and unit pair.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.Drawing;

using EVRALIX.EFDC.Util;
using EVRALIX.EFDC.Control;
using EVRALIX.EFDC.Logic;
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class OilParams : LagrangianParticleTracking
    {
        /// <summary>
        /// Written by reference in BuildLayer2DV through GetLayeredValues and then handed to the
        /// oil surface as InLayers; it keeps its last contents when a call does not overwrite it.
        /// </summary>
        public int[] Layers; //layers for each 2D (X, Y)

        public OilParams(Model model, Parameters id) : base(model, id)
        {
            Group = Group.LPT;
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Linear search of cellIdx for l; on a hit li is the position in cellIdx, which is the
        /// slot the caller writes, and on a miss li is -1. For cellIdx {4, 9, 12} and l 9, li is 1.
        /// </summary>
        bool ValidCell(int l, int[] cellIdx, out int li)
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
        /// Reduces drifter snapshots to one value per cell, or per entry of cellIdx when given.
        /// Each element of driftersData is one snapshot; with timeOpt 0 only the first is read,
        /// otherwise every snapshot adds into the same slots. The inherited Volume array is rebuilt
        /// here with the summed particle volume per slot.
        /// </summary>
        public float[] GetOilData(Model model, int timeOpt, List<DrifterPosition>[] driftersData, Parameters parId, int[] cellIdx = null)
        {
            int lc = model.Grid.LC;
            int dCnt = 0;
            int ID = 0;
            int N = (cellIdx == null) ? lc : cellIdx.Length;

            float[] vals = new float[N];
            Volume = new float[N];
            int LTotal = driftersData.Length;
            if (timeOpt == 0) LTotal = 1;
            double A = 0;
            float Vol = 0;
            int li = -1;
            bool valid = false;

            // Slots start as NaN so cells without particles stay blank; the first valid particle
            // in a slot sets it to 0 before adding.
            for (int i = 0; i < N; i++) vals[i] = float.NaN;

            // The diagnostic, when present, is reset for the number of snapshots to be read.
            if (m_diag != null)
                m_diag.Reset(LTotal);
            for (int k = 0; k < LTotal; k++)
            {
                if (parId == Parameters.LPT_Count)  //number of particles
                {
                    if (driftersData[k] == null) continue;
                    for (int l = 0; l < driftersData[k].Count; l++)
                    {
                        // IDs and cell numbers in a snapshot are one-based; both are shifted to
                        // zero-based, and an ID that ends below 0 is skipped.
                        ID = driftersData[k][l].ID - 1;
                        if (ID < 0) continue;
                        int L = driftersData[k][l].L[0] - 1;
                        if (cellIdx == null)
                        {
                            // A particle counts only with an ID inside the drifter list, a cell
                            // inside 0 to lc - 1, and X and Y that are nonzero after truncation to
                            // int.
                            valid = ID >= 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && (int)driftersData[k][l].X[0] != 0 && (int)driftersData[k][l].Y[0] != 0;
                            li = L;
                        }
                        else
                            valid = ValidCell(L, cellIdx, out li) && ID >= 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && (int)driftersData[k][l].X[0] != 0 && (int)driftersData[k][l].Y[0] != 0;
                        if (valid)
                        {
                            if (float.IsNaN(vals[li])) vals[li] = 0;
                            vals[li]++;
                            dCnt++;
                        }
                    }
                }
                else
                {
                    // A null snapshot is skipped, as in the count branch above.
                    if (driftersData[k] == null) continue;
                    for (int l = 0; l < driftersData[k].Count; l++)
                    {
                        ID = driftersData[k][l].ID - 1;
                        if (ID < 0) continue;
                        int L = driftersData[k][l].L[0] - 1;
                        // ID must index Drifters and its group must index DrifterGroup, because
                        // these lookups run before the validity test below.
                        int grp = model.LPTModule.Drifters[ID].Group - 1;
                        Cell c = model.Grid.Cell(L + 1);
                        if (cellIdx == null)
                        {
                            // Beyond the count rules, the cell must exist and the particle's group
                            // must be flagged OilSpill.
                            valid = c != null && ID >= 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && (int)driftersData[k][l].X[0] != 0 && (int)driftersData[k][l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                            li = L;
                        }
                        else
                            valid = ValidCell(L, cellIdx, out li) && c != null && ID > 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && (int)driftersData[k][l].X[0] != 0 && (int)driftersData[k][l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                        if (valid)
                        {
                            dCnt++;
                            Vol = driftersData[k][l].Volume[0];
                            if (float.IsNaN(vals[li])) vals[li] = 0;
                            // Area is the absolute polygon area of the cell's nodes, so node order
                            // cannot flip its sign.
                            A = Math.Abs(Common.Geometry.Geometry.PolyArea(c.Nodes, 0));
                            Volume[li] += Vol;
                            // Thickness adds Vol / A * 1000 per particle: two particles of volume
                            // 1 in a cell of area 500 give 2 + 2 = 4. Weight scales Vol / A by the
                            // group density, volume adds plain Vol, and density overwrites the
                            // slot so the last particle read sets it.
                            if (parId == Parameters.LPT_Thickness) vals[li] += (float)((Vol / A) * 1000.0);
                            else if (parId == Parameters.LPT_Volume_Thickness) vals[li] += (float)((Vol / A));
                            else if (parId == Parameters.LPT_Weight) vals[li] += (float)(model.LPTModule.DrifterGroup[grp].Density * Vol / A);
                            else if (parId == Parameters.LPT_Volume) vals[li] += Vol;  //Cubic Meter, U.S. Gallon
                            else if (parId == Parameters.LPT_Density) vals[li] = (float)(model.LPTModule.DrifterGroup[grp].Density);
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Returns, per slot, the vertical layer of the last valid oil particle read there, with
        /// the same snapshot and validity rules as GetOilData; the count parameter yields all
        /// zeros, and slots with no particle stay 0.
        /// </summary>
        public int[] LayerFound(Model model, int timeOpt, List<DrifterPosition>[] dvalues, Parameters parId, int[] cellIdx = null)
        {
            int lc = model.Grid.LC;
            int dCnt = 0;
            int ID = 0;
            int kc = model.Grid.KC;
            int N = (cellIdx == null) ? lc : cellIdx.Length;
            int[] vals = new int[N];

            int LTotal = dvalues.Length;
            if (timeOpt == 0) LTotal = 1;
            int li = -1;
            bool valid = false;

            if (m_diag != null)
                m_diag.Reset(LTotal);
            for (int k = 0; k < LTotal; k++)
            {
                if (parId != Parameters.LPT_Count)
                {
                    for (int l = 0; l < dvalues[k].Count; l++)
                    {
                        ID = dvalues[k][l].ID - 1;
                        if (ID < 0) continue;
                        int L = dvalues[k][l].L[0] - 1;
                        int grp = model.LPTModule.Drifters[ID].Group - 1;
                        // As in GetOilData, the grid's Cell lookup takes L + 1 and the slot is L.
                        Cell c = model.Grid.Cell(L + 1);
                        if (cellIdx == null)
                        {
                            valid = c != null && ID > 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && dvalues[k][l].X[0] != 0 && dvalues[k][l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                            li = L;
                        }
                        else
                            valid = ValidCell(L, cellIdx, out li) && c != null && ID > 0 && ID < model.LPTModule.Drifters.Count && L >= 0 && L < lc && dvalues[k][l].X[0] != 0 && dvalues[k][l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                        if (valid)
                        {
                            dCnt++;
                            if (float.IsNaN(vals[li])) vals[li] = 0;
                            // FindLayer is given time index 0, so the layer is found against the
                            // cell's static Depth and BELV rather than the BotElv and Depth
                            // series.
                            vals[li] = FindLayer(model, L + 1, dvalues[k][l].Z[0], 0, BotElv, Depth, li);
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Maps an elevation z to a layer index: height above the bottom is divided by depth to get
        /// a fraction, and DZCK values are summed from index c.KL - 1 upward until the sum reaches
        /// it. For bottom -3, depth 10 and z 2 the fraction is 0.5; with DZCK 0.25 per layer and KL
        /// 1 the sum reaches 0.5 at index 1, which is returned. A missing cell gives 1, depth of
        /// 0.001 or less gives KC, and a fraction above the whole sum also ends at KC.
        /// </summary>
        private int FindLayer(Model model, int cellid, float z, int timeIdx, float[][] BotElv, float[][] Depth, int li)
        {
            int kl = 1;
            Cell c = m_model.Grid.Cell(cellid);
            if (c != null)
            {
                float depth = 0;
                float bot = 0;
                // Later indices read the BotElv and Depth rows for timeIdx - 1 at slot li; when a
                // row is missing, depth stays 0 and the result is KC.
                if (timeIdx == 0)
                {
                    depth = c.Depth;
                    bot = c.BELV;
                }
                else if (timeIdx - 1 < BotElv.Length && BotElv[timeIdx - 1] != null && Depth[timeIdx - 1] != null)
                {
                    depth = Depth[timeIdx - 1][li];
                    bot = BotElv[timeIdx - 1][li];
                }
                if (depth <= 0.001)
                    kl = model.Grid.KC;
                else
                {
                    float hz = (float)(z - (bot));
                    hz = hz / depth;
                    float hz1 = 0;
                    kl = c.KL - 1;
                    for (; kl < model.Grid.KC; kl++)
                    {
                        hz1 += model.Grid.DZCK(c.ID, kl, 1);
                        if (hz <= hz1) break;
                    }
                }
            }
            return kl;
        }

        /// <summary>
        /// Wrapper over GetOilData that takes the time option from the layer, using 0, first
        /// snapshot only, when the layer is null; the array allocated first is replaced by
        /// GetOilData's result.
        /// </summary>
        public float[] GetOilSpillData(Model model, ref EFDC_Layer layer, List<DrifterPosition>[] dvalues, Parameters parId, int[] cellIdx = null)
        {
            if (!model.LPTModule.IsOil())
                return null;
            int N = model.Grid.LC;
            N = (cellIdx == null) ? N : cellIdx.Length;
            float[] vals = new float[N];
            int optTime = (layer == null) ? 0 : layer.TimeOption;

            vals = GetOilData(model, optTime, dvalues, parId, cellIdx);
            return vals;
        }

        /// <summary>
        /// Same shape as GetOilSpillData, but values come from the drifters' initial state through
        /// GetIC.
        /// </summary>
        public float[] GetOilSpillDataIC(Model model, ref EFDC_Layer layer, Parameters parId, int[] cellIdx = null)
        {
            if (!model.LPTModule.IsOil())
                return null;
            int N = model.Grid.LC;
            N = (cellIdx == null) ? N : cellIdx.Length;
            float[] vals = new float[N];
            int optTime = (layer == null) ? 0 : layer.TimeOption;

            vals = GetIC(model, optTime, parId, cellIdx);
            return vals;
        }

        /// <summary>
        /// Builds initial-condition values straight from the tracking module's drifter list. Unlike
        /// GetOilData, each drifter's L is used as stored: the cell is Cell(L), the slot is L - 1
        /// when no cellIdx is given, and L itself is matched against cellIdx.
        /// </summary>
        public virtual float[] GetIC(Model model, int timeOpt, Parameters parId, int[] cellIdx = null)
        {
            int lc = model.Grid.LC;
            int dCnt = 0;
            int ID = 0;
            int N = (cellIdx == null) ? lc : cellIdx.Length;
            float[] vals = new float[N];
            int LTotal = 1;
            int li = -1;
            double A = 0;
            bool valid = false;

            for (int i = 0; i < N; i++)
                vals[i] = float.NaN;
            for (int k = 0; k < LTotal; k++)
            {
                if (parId == Parameters.LPT_Count)  //number of particles
                {
                    for (int l = 0; l < model.LPTModule.Drifters.Count; l++)
                    {
                        int L = model.LPTModule.Drifters[l].L[0];
                        if (cellIdx == null)
                        {
                            valid = L > 0 && L < lc && (int)model.LPTModule.Drifters[l].X[0] != 0 && (int)model.LPTModule.Drifters[l].Y[0] != 0;
                            li = L - 1;
                        }
                        else
                            valid = ValidCell(L, cellIdx, out li) && L > 0 && L < lc && (int)model.LPTModule.Drifters[l].X[0] != 0 && (int)model.LPTModule.Drifters[l].Y[0] != 0;
                        if (valid)
                        {
                            if (float.IsNaN(vals[li])) vals[li] = 0;
                            vals[li]++;
                            dCnt++;
                        }
                    }
                }
                else
                {
                    for (int l = 0; l < model.LPTModule.Drifters.Count; l++)
                    {
                        int L = model.LPTModule.Drifters[l].L[0];
                        int grp = model.LPTModule.Drifters[l].Group - 1;
                        Cell c = model.Grid.Cell(L);
                        if (cellIdx == null)
                        {
                            valid = c != null && L > 0 && L < lc && (int)model.LPTModule.Drifters[l].X[0] != 0 && (int)model.LPTModule.Drifters[l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                            li = L - 1;
                        }
                        else
                            valid = ValidCell(L, cellIdx, out li) && L > 0 && c != null && L > 0 && L < lc && (int)model.LPTModule.Drifters[l].X[0] != 0 && (int)model.LPTModule.Drifters[l].Y[0] != 0 && model.LPTModule.DrifterGroup[grp].OilSpill;
                        if (valid)
                        {
                            dCnt++;
                            // Each particle carries an equal share of its group's volume: a group
                            // volume of 100 over 50 drifters gives 2 per particle.
                            float Vol = (float)model.LPTModule.DrifterGroup[grp].Volume / (float)model.LPTModule.DrifterGroup[grp].NumDrifters;
                            A = Math.Abs(Common.Geometry.Geometry.PolyArea(c.Nodes, 0));
                            if (float.IsNaN(vals[li])) vals[li] = 0;
                            if (parId == Parameters.LPT_Thickness) vals[li] += (float)((Vol / A) * 1000.0);
                            else if (parId == Parameters.LPT_Volume_Thickness) vals[li] += (float)(Vol / A);
                            else if (parId == Parameters.LPT_Weight) vals[li] += (float)(model.LPTModule.DrifterGroup[grp].Density * Vol / A);
                            else if (parId == Parameters.LPT_Volume) vals[li] += Vol;  //Cubic Meter, U.S. Gallon
                            else if (parId == Parameters.LPT_Density) vals[li] = (float)(model.LPTModule.DrifterGroup[grp].Density);
                        }
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Time index 0 uses GetIC; any other index asks GetData for snapshots and reduces them
        /// with GetOilData. If GetData returns null, the zero-filled array of length N is returned,
        /// not NaN. fixedLevel must box a float, since unboxing with (float) throws for any other
        /// boxed type.
        /// </summary>
        public virtual float[] GetValues(double time, int timeIdx, int timeOpt, object fixedLevel, int[] cellIdx = null)
        {
            if (!m_model.LPTModule.IsOil())
                return null;
            int lc = m_model.Grid.LC;
            int N = (cellIdx == null) ? lc : cellIdx.Length;
            float[] vals = new float[N];
            if (timeIdx == 0)
                vals = GetIC(m_model, timeOpt, ID, cellIdx);
            else
            {
                List<DrifterPosition>[] dvalues = GetData(time, timeOpt, (float)fixedLevel, cellIdx);
                if (dvalues != null)
                    vals = GetOilData(m_model, timeOpt, dvalues, ID, cellIdx);
            }
            return vals;
        }

        /// <summary>
        /// Same as GetValues but also writes each slot's layer from LayerFound into Layers; at time
        /// index 0, or when GetData returns null, Layers is left as it was.
        /// </summary>
        public virtual float[] GetLayeredValues(double time, int timeIdx, int timeOpt, object fixedLevel, ref int[] Layers, int[] cellIdx = null)
        {
            if (!m_model.LPTModule.IsOil())
                return null;
            int lc = m_model.Grid.LC;
            int N = (cellIdx == null) ? lc : cellIdx.Length;
            float[] vals = new float[N];
            if (timeIdx == 0)
                vals = GetIC(m_model, timeOpt, ID, cellIdx);
            else
            {
                List<DrifterPosition>[] dvalues = GetData(time, timeOpt, (float)fixedLevel, cellIdx);
                if (dvalues != null)
                {
                    vals = GetOilData(m_model, timeOpt, dvalues, ID, cellIdx);
                    Layers = LayerFound(m_model, timeOpt, dvalues, ID, cellIdx);  //get Z
                }
            }
            return vals;
        }

        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Exits unless the 3D flag is set; values come from GetValues with lyrOpts.TimeLen as
            // the fixed level.
            if ((ViewOpt & VIEW_3D) == 0) return;
            m_lyrOpt = lyrOpts.LayerOption;
            m_clsOpt = timeIdx;
            float[] vals = GetValues(time, timeIdx, lyrOpts.TimeOption, lyrOpts.TimeLen);
            if (vals != null)
            {
                // The default ramp is a single colour at alpha 127 with opacity 50.
                Color color = Color.FromArgb(127, 0, 250, 255);
                OneColorScheme colorRamp = new OneColorScheme(color);

                colorRamp.Opacity = 50;
                // A new layer is an EE_Surface shaded as SurfaceShade; for an existing layer
                // UpdateSetting is called with the layer's ramp, and the layer's own ramp is used
                // when it has one.
                if (layer == null)
                    layer = new EE_Surface(0, m_model, this, vals, false, View3DType.SurfaceShade);
                else
                    colorRamp.UpdateSetting(layer.ColorRamp);
                ((EE_Surface)layer).UpdateData3D(vals, layer.ColorRamp ?? colorRamp, cellIdx);
                ((EE_Surface)layer).Update3D(viewer, time, timeIdx, null, cellIdx);
                if (!layer.IsUserChanged)
                    layer.Name = Name;
                // Both polygon faces are filled so the surface shows from either side.
                layer.FrontMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
                layer.BackMode = OpenTK.Graphics.OpenGL.PolygonMode.Fill;
                layer.Parameter = this;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.Group = Group;
                layer.TimeOption = lyrOpts.TimeOption;
                layer.TimeLen = lyrOpts.TimeLen;
                layer.TimeIdx = timeIdx;
                layer.Time = time;
                layer.IsView3D = true;
            }
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // Exits unless the 2DH flag is set.
            if ((ViewOpt & VIEW_2DH) == 0) return;
            m_lyrOpt = lyrOpts.LayerOption;
            m_clsOpt = lyrOpts.TimeOption;

            float[] vals = GetValues(time, timeIdx, lyrOpts.TimeOption, lyrOpts.TimeLen);
            if (vals != null)
            {
                // The surface is tied to the parameter the model registers under this ID, not
                // necessarily this instance.
                Parameter parameter = m_model.GetParameter(ID);
                // An existing layer must be an EE_Surface_Oil or the explicit cast throws; a null
                // layer stays null and is created on the next line.
                EE_Surface_Oil surface = (EE_Surface_Oil)layer;
                if (surface == null)
                    surface = new EE_Surface_Oil(0, m_model, parameter, vals, false);
                surface.TimeIdx = timeIdx;
                surface.Parameter = parameter;
                surface.LayerOption = lyrOpts.LayerOption;
                surface.TimeOption = lyrOpts.TimeOption;
                surface.TimeLen = lyrOpts.TimeLen;
                layer = surface;
                layer.Parameter = parameter;
                layer.Group = parameter.Group;
                layer.FixedLayer = true;
                layer.Model = surface.Model;
                layer.TimeIdx = timeIdx;
                layer.IsLegendOn = true;
                (layer as EE_Surface_Oil).Update2DH(vals);
            }
        }

        /// <summary>
        /// Layers found alongside the values are given to the surface as InLayers before its 2DV
        /// update. The result is a single row holding vals, and that row is null when no values
        /// were produced.
        /// </summary>
        public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if ((ViewOpt & VIEW_2DV) == 0) return null;
            m_clsOpt = lyrOpts.TimeOption;
            float[] vals = GetLayeredValues(time, timeIdx, lyrOpts.TimeOption, lyrOpts.TimeLen, ref Layers, cellIdx);
            if (vals != null)
            {
                Parameter parameter = m_model.GetParameter(ID);
                EE_Surface_Oil surface = (EE_Surface_Oil)layer;
                if (surface == null)
                    surface = new EE_Surface_Oil(0, m_model, parameter, vals, false);
                surface.TimeIdx = timeIdx;
                surface.Model = m_model;
                surface.Parameter = parameter;
                surface.Name = parameter.Name;
                surface.TimeOption = lyrOpts.TimeOption;
                surface.TimeLen = lyrOpts.TimeLen;
                layer = surface;
                layer.Parameter = parameter;
                layer.Group = parameter.Group;
                layer.FixedLayer = true;
                layer.Model = surface.Model;
                layer.TimeIdx = timeIdx;
                layer.IsLegendOn = true;
                (layer as EE_Surface_Oil).InLayers = Layers;
                (layer as EE_Surface_Oil).Update2DV(vals, cellIdx);
            }
            float[][] vals2d = new float[1][];
            vals2d[0] = vals;
            return vals2d;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            // Without an output source there is no series to read.
            if (m_out == null) return null;
            float[][][] v = null;
            int len = timeIdxEnd - timeIdxBegin + 1;
            int cLen = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // v is sized cLen by len by 3 here and then replaced by GetTSData's result.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref v, cLen, len, 3);
            int tBegin = lyrOpts.TimeOption == 2 ? 0 : timeIdxBegin;
            // Time option 2 reads the full time range of the tracking run. Other options start
            // at timeIdxBegin.
            int tEnd = lyrOpts.TimeOption == 2 && m_model.LPTModule != null ? m_model.LPTModule.Times.Length - 1 : timeIdxEnd;
            // tBegin is clamped into 0 to tEnd; for TimeOption 2 with 11 tracking times the range
            // read is 0 to 10.
            if (tBegin < 0) tBegin = 0;
            if (tBegin > tEnd) tBegin = tEnd;
            // The output is opened only if it was closed and is closed again afterwards, so a
            // source already open stays open.
            bool ts_open = m_out != null ? m_out.IsOpened : false;
            if (m_out != null)
                if (!ts_open) m_out.Open(false);
            v = GetTSData(tBegin, ref tEnd, lyrOpts.TimeOption, lyrOpts.TimeLen, cellIdx);
            if (m_out != null)
                if (!ts_open) m_out.Close();
            return v;
        }
    }

    /// <summary>
    /// Abbr is taken from the first unit, kilograms per cubic metre; the second unit is pounds per
    /// cubic foot.
    /// </summary>
    public class OilDensity : OilParams
    {
        public OilDensity(Model model) : base(model, Parameters.LPT_Density)
        {
            Name = "Oil Density";
            Desc = "Oil Density";
            m_units = new Units[2];
            m_units[0] = new UnitDensityKilogramPerCubicMeter();
            m_units[1] = new UnitDensityPoundPerCubicFoot();
            Abbr = m_units[0].Abbr;
        }
    }

    /// <summary>
    /// Thickness values carry the factor of 1000 applied in GetOilData and GetIC; the first unit is
    /// millimetre, the second inch.
    /// </summary>
    public class OilThickness : OilParams
    {
        public OilThickness(Model model) : base(model, Parameters.LPT_Thickness)
        {
            Name = "Oil Thickness";
            Desc = "Oil Thickness";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitLengthMillimeter();
            m_units[1] = new UnitLengthInch();
        }
    }

    /// <summary>
    /// Values are summed particle volumes per cell, in cubic metres or gallons.
    /// </summary>
    public class OilVolume : OilParams
    {
        public OilVolume(Model model) : base(model, Parameters.LPT_Volume)
        {
            Name = "Oil Volume";
            Desc = "Oil Volume";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitVolumeCubicMeter();
            m_units[1] = new UnitVolumeGallon();
        }
    }

    /// <summary>
    /// Both unit slots hold the same cubic metre per square metre unit, the plain Vol / A result.
    /// </summary>
    public class OilVolume_Thickness : OilParams
    {
        public OilVolume_Thickness(Model model) : base(model, Parameters.LPT_Volume_Thickness)
        {
            Name = "Oil Volume per unit area";
            Desc = "Oil Volume per unit area";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitVolumeCubicMeterPerSquareMeter();
            m_units[1] = new UnitVolumeCubicMeterPerSquareMeter();
        }
    }

    /// <summary>
    /// Uses the same density unit pair as OilDensity.
    /// </summary>
    public class OilWeight : OilParams
    {
        public OilWeight(Model model) : base(model, Parameters.LPT_Weight)
        {
            Name = "Oil Weight";
            Desc = "Oil Weight";
            Abbr = "";
            m_units = new Units[2];
            m_units[0] = new UnitDensityKilogramPerCubicMeter();
            m_units[1] = new UnitDensityPoundPerCubicFoot();
        }
    }
}
