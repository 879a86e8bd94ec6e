/*
 * Loads a DrifterSet product into the layer's drifter tracks and handles picking and color-range
 * upkeep. Push checks the product, takes its times and per-step bottom elevation and depth arrays,
 * and binds the initial seeds once. It then writes either each drifter's current position into
 * slot 1 (TimeOption 0) or the whole recording into slots 1..n. Slot 0 holds the seed and slot t +
 * 1 holds snapshot t, an offset that the color and depth lookups rely on. While the ramp is
 * automatic, placement widens m_min and m_max from float.MaxValue/MinValue sentinels, and
 * SetAutoColorRange then applies them.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EFDC
{
    // Binds a DrifterSet field product onto the LPT layer.
    public partial class LPTLayer : IDrifterFieldLayer, IFieldLayer
    {
        /// <summary>Per-cell volume from the last bound set.</summary>
        public float[] CellVolumes { get { return m_bound?.CellVolumes; } }

        /// <summary>
        /// The interface's Name and Labels pass straight through to the base layer members.
        /// </summary>
        string IFieldLayer.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        LabelList IFieldLayer.Labels
        {
            get { return base.Labels; }
            set { base.Labels = value; }
        }

        public override void Push(FieldProduct product)
        {
            // A null product or one that is not a DrifterSet throws. A set with no values returns
            // before anything changes, leaving the previous binding in place.
            if (product == null) throw new ArgumentNullException("product");
            var set = product as DrifterSet;
            if (set == null) throw new ArgumentException(
                $"{GetType().Name} takes a {nameof(DrifterSet)}, not a {product.GetType().Name}.", "product");
            if (!product.HasValues) return;

            // Kept for CellVolumes and for the tolerance used by ValidDrifter2DV.
            m_bound = set;
            // A null cell subset means the whole grid; the bind methods call ReDraw only in that
            // case.
            var cellIdx = product.Request?.CellSubset;

            // Animation steps.
            if (Times == null) Times = set.Times;

            // Bottom elevation / water depth per timestep.
            Depth = set.Depth;
            // Depth and BotElv are indexed [step][cell], and the coloring and clipping code reads
            // them per step.
            BotElv = set.BotElv;

            // Initial setting is constant for all time steps, so bind it once.
            if (set.Time.Index == 0 || ShowIP) BindInitial(set.Initial, cellIdx);

            // TimeOption 0 uses only the first snapshot; every other option lays out all snapshots
            // as tracks.
            if (TimeOption == 0 && set.Snapshots != null) BindCurrentPositions(set, set.Snapshots[0], cellIdx);
            else if (set.Snapshots != null) BindTracks(set, cellIdx);

            // Per-cell particle counts.
            Data = set.CellCounts;
        }

        /// <summary>Track slot 0 = initial seed positions, constant for every timestep, bound once.</summary>
        private void BindInitial(IReadOnlyList<DrifterPosition> initial, int[] cellIdx)
        {
            // Once IsBindIC is set, later pushes skip the seed binding entirely.
            if (IsBindIC) return;

            // Seed the color range from the initial positions.
            if (ColorRamp.IsAuto)
            {
                // Sentinels let the first position seen set both limits.
                m_min = float.MaxValue;
                m_max = float.MinValue;
                foreach (DrifterPosition drf in Drifters)
                {
                    // Every drifter is cut down to two slots with slot 1 zeroed, so only the seed
                    // remains until a snapshot is placed.
                    ResizeDrifter(drf, 2);
                    drf.L[1] = 0; drf.X[1] = 0; drf.Y[1] = 0; drf.Z[1] = 0;
                    drf.Volume[1] = 0;
                }

                if (initial != null)
                {
                    foreach (DrifterPosition sample in initial)
                    {
                        // Only elevation and depth coloring widen the range from the seeds.
                        SetColorByDrifterIC(sample);
                    }
                }

                // Layer, group and time coloring then replace the range with fixed extents.
                SetColorBy();
            }
            // With a manual ramp this copies the ramp's limits back into m_min/m_max instead.
            SetAutoColorRange();

            if (cellIdx == null) ReDraw();

            IsBindIC = true;
        }

        /// <summary>TimeOption==0: every drifter's current position becomes track slot 1 of a pseudo-track.</summary>
        private void BindCurrentPositions(DrifterSet set, IReadOnlyList<DrifterPosition> snapshot, int[] cellIdx)
        {
            // The drifters are reset even when the snapshot is empty, so with no data every
            // drifter is left not current.
            ParticleCount = 0;
            InitDrifters(2);
            if (snapshot == null || snapshot.Count == 0) return;

            for (int j = 0; j < snapshot.Count; j++)
            {
                // Each sample goes to slot 1 with t 0. With timelen 1, t + 1 equals timelen, so
                // each placed drifter's TimeIdx is set to the layer's step.
                PlacePosition(set, snapshot[j], 1, t: 0);
            }

            // Counts every drifter in the list, not only those a snapshot placed.
            ParticleCount = Drifters?.Count ?? 0;

            if (ColorRamp.IsAuto) SetColorBy();
            SetAutoColorRange();
            if (IsAutoScaleView) AutoScaleView();
            if (cellIdx == null) ReDraw();
        }

        /// <summary>TimeOption 1-3: place the whole recording as tracks.</summary>
        private void BindTracks(DrifterSet set, int[] cellIdx)
        {
            // Arrays are sized trackLen + 1: slot 0 for the seed and slots 1..trackLen for the
            // snapshots. For example, 24 snapshots give 25 slots.
            IReadOnlyList<IReadOnlyList<DrifterPosition>> snapshots = set.Snapshots;
            int trackLen = snapshots.Count;

            try
            {
                if (trackLen > 0)
                {
                    InitDrifters(trackLen + 1);

                    if (ColorRamp.IsAuto)
                    {
                        m_min = float.MaxValue;
                        m_max = float.MinValue;
                    }

                    for (int t = 0; t < trackLen; t++)
                    {
                        // A null snapshot is skipped, leaving zeros in that slot, which the bake
                        // treats as a gap.
                        if (snapshots[t] == null) continue;
                        for (int j = 0; j < snapshots[t].Count; j++)
                        {
                            // Passing trackLen as timelen stamps TimeIdx only on drifters that
                            // appear in the last snapshot.
                            PlacePosition(set, snapshots[t][j], trackLen, t);
                        }
                    }

                    if (ColorRamp.IsAuto) SetColorBy();
                    SetAutoColorRange();
                    if (IsAutoScaleView) AutoScaleView();
                }
            }
            catch (Exception)
            {
                // A degenerate set leaves the layer blank rather than crashing the render.
            }

            // Runs even when the bind failed and was caught, so the layer is redrawn with whatever
            // was placed.
            if (cellIdx == null) ReDraw();
        }

        private void PlacePosition(DrifterSet set, DrifterPosition sample, int timelen, int t)
        {
            // Sample IDs are 1-based, like the IDs given in the constructor; an ID outside the
            // list is ignored.
            int id = sample.ID - 1;
            if (id < 0 || id >= Drifters.Count) return;

            // A one-slot scratch drifter receives the sample through GetT at slot 0, and its
            // slot-0 fields are copied into the real drifter below. RowOf gives the row index used
            // for clipping and depth coloring.
            DrifterPosition drf = new DrifterPosition(m_model, 1);
            drf.GetT(sample, 0);
            int li = set.RowOf(drf);

            // "Used Range" filtering: skip positions outside the range
            if (IsClipRange && !ClipRangeLPT(drf, li, t)) return;

            // Resized only when the length differs, so repeated placements for the same drifter do
            // not resize again.
            if (Drifters[id].L.Length != timelen + 1) ResizeDrifter(Drifters[id], timelen + 1);

            // The exit flag is cleared before placement and set again below if the position has
            // left the grid.
            if (ShowExit) Drifters[id].isExitPos = false;
            if (Drifters[id].isInit)
            {
                Drifters[id].InitDrifter();
            }
            Drifters[id].isCurPos = true;
            // Only the last slot stamps the drifter with the layer's current step, which
            // GetDrifterSnapshots compares against.
            if (t + 1 == timelen) Drifters[id].TimeIdx = TimeIdx;

            Drifters[id].L[t + 1] = drf.L[0];
            Drifters[id].X[t + 1] = drf.X[0];
            Drifters[id].Y[t + 1] = drf.Y[0];
            Drifters[id].Z[t + 1] = drf.Z[0];
            Drifters[id].Volume[t + 1] = drf.Volume[0];

            // The range is widened before the release-window test, so drifters hidden below still
            // count toward it.
            if (ColorRamp.IsAuto) SetColorByDrifter(Drifters[id], li, t);

            // L of at least 1 means the position is in a grid cell. Such a drifter is hidden when
            // its DayStart..DayEnd lies entirely outside the module's DrifterBeg..DrifterEnd
            // window.
            if (Drifters[id].L[t + 1] >= 1)
            {
                Drifters[id].isExitPos = false;

                // A particle outside the release window is not drawn
                if (Drifters[id].DayStart > m_model.LPTModule.DrifterEnd || Drifters[id].DayEnd < m_model.LPTModule.DrifterBeg)
                {
                    Drifters[id].isCurPos = false;
                    return;
                }
            }
            else
            {
                // A position outside the grid marks the drifter exited, unless its life lies
                // entirely outside the module window.
                Drifters[id].isExitPos = true;
                if (Drifters[id].DayStart > m_model.LPTModule.DrifterEnd || Drifters[id].DayEnd < m_model.LPTModule.DrifterBeg) Drifters[id].isExitPos = false;
            }
        }

        /// <summary>
        /// Delegates to DrifterSet.Collects with the tolerance and tolerance line from the bound
        /// request; before any bind these are passed as null.
        /// </summary>
        public bool ValidDrifter2DV(DrifterPosition drifter, int t, int[] cellIdx, out int li)
        {
            return DrifterSet.Collects(drifter, t, cellIdx, m_bound?.Request?.Tolerance, m_bound?.Request?.ToleranceLine, out li);
        }

        /// <summary>
        /// Walks m_objects in order and returns the first match. A point matches by distance. A
        /// polyline matches on any nonzero result from IsCloseTo. A drifter is tested slot by slot,
        /// including slot 0 and empty slots, and the matching slot is stored in SelectedIdx.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            foreach (object lrf in m_objects)
            {
                if (lrf is Point3D)
                {
                    if (!point.IsCloseTo((Point3D)lrf, tolerance)) continue;
                    return lrf;
                }
                else if (lrf is Polyline3D)
                {
                    Polyline3D pline = (Polyline3D)lrf;
                    int rt = pline.IsCloseTo(point, tolerance);

                    if (rt > 0) return pline;
                    if (rt < 0) return pline;
                }
                else if (lrf is DrifterPosition)
                {
                    DrifterPosition d = (DrifterPosition)lrf;
                    for (int j = 0; j < d.X.Length; j++)
                    {
                        Point3D p = new Point3D(d.X[j], d.Y[j], d.Z[j]);
                        if (point.IsCloseTo(p, tolerance))
                        {
                            d.SelectedIdx = j;
                            return lrf;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Expands each Cell in the input into the drifters in Objects whose display slot lies
        /// inside it, and keeps drifters given directly. Other objects are ignored. A null input
        /// returns null, and duplicates are not removed.
        /// </summary>
        public List<object> SelectDrifters(Viewer viewer, List<object> objects)
        {
            List<object> objs = new List<object>();
            int SelIdx = 1;

            if (objects == null) return null;

            foreach (object o in objects)
            {
                if (o is Cell)
                {
                    Cell Cell = o as Cell;
                    foreach (object lrf in Objects)
                    {
                        if (lrf is DrifterPosition)
                        {
                            DrifterPosition d = (DrifterPosition)lrf;
                            // The display slot is 1 for TimeOption 0 and the last slot otherwise,
                            // matching the slot sizing of the two bind modes.
                            SelIdx = TimeOption == 0 ? 1 : d.X.Length - 1;
                            if (Cell.Contains(d.X[SelIdx], d.Y[SelIdx], false)) objs.Add(d);
                        }
                    }
                    continue;
                }

                if (o is DrifterPosition) objs.Add(o);
            }

            if (objs != null) return objs;
            else return null;
        }


        #region Rendering LPT
        /// <summary>
        /// Sets fixed extents for the discrete options and leaves elevation and depth ranges as
        /// they are, since those are widened from the data.
        /// </summary>
        private void SetColorBy()
        {
            if (LayerOption == Convert.ToInt32(LPTColorBy.byLayer))
            {
                // Layer coloring spans layers 1..m_kc and group coloring spans groups 1..count.
                m_min = 1.0f;
                m_max = m_kc;
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byGrp))
            {
                m_min = 1.0f;
                m_max = m_driftergroup.Count;
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
            {
                if (UseTimeRelease)
                {
                    // Release-time coloring spans the module's release window; elapsed coloring
                    // starts at 0. For example, DrifterBeg 100 and DrifterEnd 130 give 100..130 or
                    // 0..30.
                    m_min = (float)m_model.LPTModule.DrifterBeg;
                    m_max = (float)m_model.LPTModule.DrifterEnd;
                }
                else
                {
                    m_min = 0;
                    m_max = (float)m_model.LPTModule.DrifterEnd - (float)m_model.LPTModule.DrifterBeg;
                }
            }
        }

        /// <summary>
        /// Tests the sample's slot-0 value against the ramp's current min/max for the active
        /// option. Any exception, and any option not listed, yields false, which drops the position
        /// in PlacePosition.
        /// </summary>
        private bool ClipRangeLPT(DrifterPosition drf, int li, int t = 0)
        {
            bool valid = false;
            float value = 0f;


            try
            {
                if (LayerOption == Convert.ToInt32(LPTColorBy.byLayer))
                {
                    int k = 1;
                    Cell c = m_model.Grid.Cell(drf.L[0]);

                    if (c != null)
                    {

                        // Without a row index the cell's own zero-based index is used.
                        if (li < 0) li = c.ID - 1;
                        // Notes!!: Need to add logic to calculate layer for sigma-model
                        float depth = 0f;
                        float belv = 0f;
                        // At step 0 the cell's static depth and bottom are used; later steps use
                        // snapshot t's arrays. With neither, depth stays 0 and the layer is m_kc.
                        if (TimeIdx == 0)
                        {
                            depth = c.Depth;
                            belv = c.BELV;
                        }
                        else if (t < BotElv.Length && BotElv[t] != null && Depth[t] != null)
                        {
                            depth = Depth[t][li];
                            belv = BotElv[t][li]; ;
                        }

                        // Calculate depth averaged values using zero layer
                        if (depth <= 0.001)
                        {
                            k = m_kc;
                        }
                        else // Calculate water surface averaged values using non-zero layer thickness
                        {
                            float hc = (float)((float)drf.Z[0] - belv);
                            hc /= depth; //depth of current position from lower bound
                            float sumee = 0;
                            k = c.KL - 1;
                            for (; k < m_kc; k++)
                            {
                                sumee = sumee + m_model.Grid.DZCK(c.ID, k, 1.0f);
                                if (hc <= sumee) break;

                            }
                            k++;
                            if (k > m_kc) k = m_kc;
                        }
                    }


                    // The layer number is tested, so a ramp of 2..3 keeps only particles in layers
                    // 2 and 3.
                    valid = MathHelpers.IsBetween(k, ColorRamp.MinValue, ColorRamp.MaxValue);
                }
                else if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
                {
                    Cell c = m_model.Grid.Cell(drf.L[0]);
                    if (c != null)
                    {
                        if (TimeIdx == 0)
                        {
                            // Both branches use the sample's z. When neither applies, value stays
                            // 0 and is tested as such.
                            value = (float)drf.Z[0];
                        }
                        else if (t < BotElv.Length && BotElv[t] != null)
                        {
                            value = (float)drf.Z[0];
                        }
                        valid = MathHelpers.IsBetween(value, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }

                }
                else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
                {
                    Cell c = m_model.Grid.Cell(drf.L[0]);
                    if (c != null)
                    {
                        if (li < 0) li = c.ID - 1;
                        // Snapshot 0 uses static cell values, later ones the per-step arrays. The
                        // depth is bottom + water depth − z, as in SetColorBy.
                        if (t == 0)
                        {
                            value = c.BELV + c.Depth - (float)drf.Z[0];
                        }
                        else if (t < BotElv.Length && BotElv[t] != null && Depth[t] != null)
                        {
                            value = BotElv[t][li] + Depth[t][li] - (float)drf.Z[0];
                        }

                        valid = MathHelpers.IsBetween(value, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                }
                else if (LayerOption == Convert.ToInt32(LPTColorBy.byGrp))
                {
                    // Group numbers are 1-based. idx is the zero-based list index used for the
                    // lookup, and the 1-based group number is tested against the ramp.
                    int idx = drf.Group - 1;
                    // The group must exist in the module's list before its 1-based number is
                    // tested against the ramp.
                    if (MathHelpers.IsBetween(idx, 0, m_model.LPTModule.DrifterGroup.Count) && m_model.LPTModule.DrifterGroup[idx] != null)
                    {
                        valid = MathHelpers.IsBetween(drf.Group, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                }
                else if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
                {
                    if (UseTimeRelease)
                    {
                        valid = MathHelpers.IsBetween(drf.DayStart, ColorRamp.MinValue, ColorRamp.MaxValue);
                    }
                    else
                    {
                        if (m_model.LPTModule.Times != null)
                        {
                            // Elapsed time is measured at the layer's current step for every
                            // snapshot, not at snapshot t.
                            valid = MathHelpers.IsBetween(m_model.LPTModule.Times[TimeIdx] - drf.DayStart, ColorRamp.MinValue, ColorRamp.MaxValue);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return valid;
        }

        /// <summary>
        /// Widens m_min/m_max with slot i + 1 of a drifter, which holds snapshot i, so the per-step
        /// arrays are read at i. Only elevation and depth are handled.
        /// </summary>
        private void SetColorByDrifter(DrifterPosition drf, int li, int i = 0)
        {
            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
            {
                m_min = (float)Math.Min(m_min, drf.Z[i + 1]);
                m_max = (float)Math.Max(m_max, drf.Z[i + 1]);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                Cell c = m_model.Grid.Cell(drf.L[i + 1]);
                if (c == null) return;
                if (li == -1) li = c.ID - 1;
                if (BotElv == null || BotElv[i] == null || li > BotElv[i].Length) return;
                if (c != null && BotElv[i] != null && Depth[i] != null)
                {
                    // For example, bottom −5, depth 8 and z 1 give 2. The lower limit is clamped
                    // at 0 so particles above the surface do not pull the range negative.
                    double d = BotElv[i][li] + Depth[i][li] - drf.Z[i + 1];
                    m_min = (float)Math.Min(m_min, d);
                    if (m_min < 0) m_min = 0;
                    m_max = (float)Math.Max(m_max, d);
                }
            }
        }
        /// <summary>
        /// Same as SetColorByDrifter, but into the view range m_minView/m_maxView and for all five
        /// options. SetViewColorRange calls it with i 0, so slot 1 is used.
        /// </summary>
        private void SetColorByDrifterbyView(DrifterPosition drf, int li, int i = 0)
        {
            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
            {
                m_minView = (float)Math.Min(m_minView, drf.Z[i + 1]);
                m_maxView = (float)Math.Max(m_maxView, drf.Z[i + 1]);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                Cell c = m_model.Grid.Cell(drf.L[i + 1]);
                if (c == null) return;
                if (li == -1) li = c.ID - 1;
                if (li > BotElv[i].Length) return;
                if (c != null && BotElv[i] != null && Depth[i] != null)
                {
                    double d = BotElv[i][li] + Depth[i][li] - drf.Z[i + 1];
                    m_minView = (float)Math.Min(m_minView, d);
                    if (m_min < 0) m_min = 0;
                    m_maxView = (float)Math.Max(m_maxView, d);
                }
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byLayer))
            {
                int k = 1;
                Cell c = m_model.Grid.Cell(drf.L[i + 1]);
                if (c != null)
                {
                    if (li == -1) li = c.ID - 1;
                    // Notes!!: Need to add logic to calculate layer for sigma-model
                    float depth = 0f;
                    float belv = 0f;
                    if (i < BotElv.Length && BotElv[i] != null && Depth[i] != null)
                    {
                        depth = Depth[i][li];
                        belv = BotElv[i][li];
                    }

                    // Calculate depth averaged values using zero layer
                    if (depth <= 0.001)
                    {
                        k = m_kc;
                    }
                    else // Calculate water surface averaged values using non-zero layer thickness
                    {
                        float hc = (float)((float)drf.Z[i + 1] - belv);
                        hc /= depth; //depth of current position from lower bound
                        float sumee = 0;
                        k = c.KL - 1;
                        for (; k < m_kc; k++)
                        {
                            sumee = sumee + m_model.Grid.DZCK(c.ID, k, 1.0f);
                            if (hc <= sumee) break;

                        }
                        k++;
                        if (k > m_kc) k = m_kc;
                    }
                }
                // Layer numbers, group numbers and times widen the view range directly.
                m_minView = (float)Math.Min((double)m_minView, k);
                m_maxView = (float)Math.Max(m_maxView, k);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byGrp))
            {
                m_minView = (float)Math.Min(m_minView, drf.Group);
                m_maxView = (float)Math.Max(m_maxView, drf.Group);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byTime))
            {
                if (UseTimeRelease)
                {
                    m_minView = (float)Math.Min((double)m_minView, drf.DayStart);
                    m_maxView = (float)Math.Max((double)m_maxView, drf.DayStart);
                }
                else
                {
                    if (m_model.LPTModule.Times != null)
                    {
                        float value = (float)(m_model.LPTModule.Times[TimeIdx] - drf.DayStart);
                        m_minView = (float)Math.Min((double)m_minView, value);
                        m_maxView = (float)Math.Max((double)m_maxView, value);
                    }
                }
            }
        }

        /// <summary>
        /// Widens m_min/m_max from the seed in slot 0, with depth taken from the cell's static
        /// bottom and depth.
        /// </summary>
        private void SetColorByDrifterIC(DrifterPosition drf)
        {
            int i = 0;
            if (LayerOption == Convert.ToInt32(LPTColorBy.byElev))
            {
                m_min = (float)Math.Min(m_min, drf.Z[i]);
                m_max = (float)Math.Max(m_max, drf.Z[i]);
            }
            else if (LayerOption == Convert.ToInt32(LPTColorBy.byDepth))
            {
                Cell c = m_model.Grid.Cell(drf.L[i]);
                if (c != null)
                {
                    double d = c.BELV + c.Depth - drf.Z[i];
                    m_min = (float)Math.Min(m_min, d);
                    m_max = (float)Math.Max(m_max, d);
                }
            }
        }

        /// <summary>
        /// Resizes all five per-slot arrays together so they keep the same length.
        /// </summary>
        private void ResizeDrifter(DrifterPosition drf, int cnt)
        {
            ArrayResize.Resize1D<int>(ref drf.L, cnt);
            ArrayResize.Resize1D<double>(ref drf.X, cnt);
            ArrayResize.Resize1D<double>(ref drf.Y, cnt);
            ArrayResize.Resize1D<float>(ref drf.Z, cnt);
            ArrayResize.Resize1D<float>(ref drf.Volume, cnt);
        }

        /// <summary>
        /// Resets drifter flags before a bind. For track modes each drifter starts not current,
        /// with its exit flag preset from ShowExit unless its life lies outside the module window.
        /// It is sized to two slots at step 0, unless TimeOption is 2, and to cnt otherwise.
        /// TimeOption 0 leaves the sizes alone and clears the exit flag only for drifters not yet
        /// released.
        /// </summary>
        private void InitDrifters(int cnt)
        {
            if (TimeOption != 0)
            {
                foreach (DrifterPosition drf in Drifters)
                {
                    drf.isInit = true;
                    drf.isCurPos = false;
                    drf.isExitPos = ShowExit;
                    if (ShowExit)
                    {
                        if (drf.DayStart > m_model.LPTModule.DrifterEnd || drf.DayEnd < m_model.LPTModule.DrifterBeg) drf.isExitPos = false;
                    }

                    if (TimeIdx == 0 && TimeOption != 2) ResizeDrifter(drf, 2);
                    else ResizeDrifter(drf, cnt);
                }
            }
            else
            {
                foreach (DrifterPosition drf in Drifters)
                {
                    drf.isInit = true;
                    drf.isCurPos = false;
                    if (Time < drf.DayStart && drf.isExitPos) drf.isExitPos = false;
                }
            }
        }

        #endregion


    }
}
