/*
 * Computes, for the active grid cells inside one or more polygons (or all active cells), the flow
 * of one point-source series that closes a storage-based water balance, and writes that flow into
 * the series. SetExtent must run first. It fills the cell set, the bed-level tables and the list
 * of point-source cells inside, adds warnings, and picks the update series. Compute then steps
 * through the period and turns averaged water levels into stored volumes. It subtracts the known
 * point-source, rain and evaporation volumes and keeps what remains as a stepped flow series.
 * ApplyToSeries then writes that stepped series into the update series, keeping the rows that lie
 * outside the period.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;

namespace EVRALIX.EE {
    /// <summary>
    /// A bounded part of the model grid whose storage-based water balance gives the flow of one update series:
    /// the storage change from the averaged water level minus point-source inflows, rain and evaporation.
    /// </summary>
    public class BalanceRegion {
        public string Name;
        /// <summary>
        /// Plan area of the region in grid units, the sum of DX*DY over the selected cells;
        /// SetExtent recomputes it, although Json.NET still writes it out.
        /// </summary>
        public double Area;
        [JsonIgnore]
        private TimeSeriesData LevelSeries;
        [JsonIgnore]
        public FlowDataSeries UpdateSeries;
        public string UpdateSeriesName;
        [JsonIgnore]
        public List<FlowDataSeries> DataSeries;
        [JsonIgnore]
        public List<PointSourceBcGroup> BoundaryGroups;
        [JsonIgnore]
        public string ExtentError;
        [JsonIgnore]
        public double MinWetArea;
        [JsonIgnore]
        public double MaxWetArea;
        [JsonIgnore]
        public double RainVolume;
        [JsonIgnore]
        public double EvapVolume;
        /// <summary>
        /// Sum of the flow fractions of the region's point-source cells that use the update series;
        /// ApplyToSeries divides each region flow by it. It stays 0 until Compute succeeds.
        /// </summary>
        private float m_updateFactor;
        /// <summary>
        /// Start and rounded-up end of the last computed period; ApplyToSeries replaces the
        /// update-series rows between them and keeps the rest.
        /// </summary>
        private double m_periodBegin;
        private double m_periodEnd;
        public string FilePolygon = string.Empty;
        public string FileLevel = string.Empty;
        /// <summary>
        /// Length of the level-averaging window in minutes; Compute divides it by 1440 to get days.
        /// </summary>
        public double AveragingDuration = 10d;
        /// <summary>
        /// Index into model.QSER of the series that receives the computed flow; a point-source cell
        /// refers to it as FlowSeriesId UpdateIndex + 1.
        /// </summary>
        public int UpdateIndex = -1;
        [JsonIgnore]
        public int[] CellIndices = Array.Empty<int>();
        [JsonIgnore]
        public List<string> Warnings = new List<string>();
        [JsonIgnore]
        public List<double> ResultTimes = new List<double>();
        [JsonIgnore]
        public List<double> ResultFlows = new List<double>();
        [JsonIgnore]
        public List<double> ResultRain = new List<double>();
        [JsonIgnore]
        public List<double> ResultEvap = new List<double>();
        /// <summary>
        /// Set of grid-list positions of the region's cells, used for fast membership tests. Other
        /// code looks up a cell by its ID minus one, so that value must match the cell's position
        /// in Grid.Cells.
        /// </summary>
        private HashSet<int> m_cellSet = new HashSet<int>();
        /// <summary>
        /// Stepped result of the last Compute, two points per interval holding the same flow;
        /// ApplyToSeries reads it.
        /// </summary>
        private readonly List<double> m_seriesTimes = new List<double>();
        private readonly List<float> m_seriesValues = new List<float>();
        [JsonIgnore]
        public double GapTime = double.NaN;
        /// <summary>
        /// Every point-source cell that lies inside the region, paired with its group, so Compute
        /// can add up volumes per group.
        /// </summary>
        private readonly List<(PointSourceBcGroup, BcPtSrcCell)> m_bcCells = new List<(PointSourceBcGroup, BcPtSrcCell)>();
        private readonly HashSet<PointSourceBcGroup> m_partialGroups = new HashSet<PointSourceBcGroup>();
        private double[] m_bedLevels = Array.Empty<double>();
        /// <summary>
        /// Prefix sums over the cells sorted by bed level: m_cumArea[n] is the area of the n lowest
        /// cells and m_cumAreaBed[n] is the sum of area times bed level over them. Index 0 holds 0.
        /// </summary>
        private double[] m_cumArea = Array.Empty<double>();
        private double[] m_cumAreaBed = Array.Empty<double>();

        public BalanceRegion() {
            DataSeries = new List<FlowDataSeries>();
            BoundaryGroups = new List<PointSourceBcGroup>();
        }

        [JsonIgnore]
        public bool IsWholeDomain {
            get { return string.IsNullOrEmpty(FilePolygon); }
        }

        [JsonIgnore]
        public bool HasLevel {
            get { return LevelSeries != null && LevelSeries.Data != null && LevelSeries.Data.Count > 1; }
        }

        [JsonIgnore]
        public string ExtentText {
            get {
                if (!IsWholeDomain)
                    return FilePolygon;
                return "Whole domain";
            }
        }

        public bool IsPartial(PointSourceBcGroup group) {
            return m_partialGroups.Contains(group);
        }

        public bool ContainsCell(int k) {
            return m_cellSet.Contains(k);
        }

        public bool Overlaps(BalanceRegion other) {
            // Both regions need a completed SetExtent, because the test reads this region's
            // indices and the other region's cell set.
            return CellIndices.Any(other.ContainsCell);
        }

        /// <summary>
        /// Maps a column and row to a grid cell and tests it through ID minus one; a null cell
        /// counts as outside.
        /// </summary>
        private bool Contains(Model model, int col, int row) {
            Cell cell = model.Grid.Cell(col, row);
            return cell != null && m_cellSet.Contains(cell.ID - 1);
        }

        /// <summary>
        /// Rebuilds all region state from the polygon file. It returns false and sets ExtentError
        /// for a missing file, a file with no polygon of at least three points, or a polygon that
        /// holds no active cell centroid.
        /// </summary>
        public bool SetExtent(Model model) {
            // Everything derived from an earlier extent is cleared first, so a failed call leaves
            // no stale cells, groups or series.
            ExtentError = null;
            Warnings.Clear();
            BoundaryGroups.Clear();
            DataSeries.Clear();
            m_bcCells.Clear();
            m_partialGroups.Clear();
            m_cellSet = new HashSet<int>();
            CellIndices = Array.Empty<int>();
            Area = 0d;

            List<EVRALIX.Common.Geometry.Polyline3D> polygons = null;
            if (!IsWholeDomain) {
                if (!File.Exists(FilePolygon)) {
                    ExtentError = "The polygon file does not exist: " + FilePolygon;
                    return false;
                }
                EVRALIX.Common.ViewLayers.OverlayLayer layer = new EVRALIX.Common.ViewLayers.OverlayLayer();
                layer.ReadFromFile(FilePolygon, false);
                polygons = layer.Objects.OfType<EVRALIX.Common.Geometry.Polyline3D>()
                    .Where(p => p.Points != null && p.Points.Count >= 3)
                    .ToList();
                if (polygons.Count == 0) {
                    ExtentError = "The file holds no polygon: " + FilePolygon;
                    return false;
                }
            }

            List<Cell> cells = model.Grid.Cells;
            List<int> inside = new List<int>();
            for (int i = 0; i < cells.Count; i++) {
                Cell cell = cells[i];
                if (!cell.IsActive)
                    continue;
                // A null polygon list means the whole domain, so every active cell is taken;
                // otherwise a cell counts when its centroid lies in any polygon.
                if (polygons == null || polygons.Any(p => p.Contains(cell.Centroid, false))) {
                    inside.Add(i);
                    Area += (double)cell.DX * (double)cell.DY;
                }
            }
            if (inside.Count == 0) {
                ExtentError = "No active cell lies inside the polygon.";
                return false;
            }

            CellIndices = inside.ToArray();
            m_cellSet = new HashSet<int>(inside);
            // The order matters. CollectPointSources fills DataSeries, which ResolveUpdateSeries
            // uses to accept or reject the update series.
            BuildHypsometry(cells);
            CollectPointSources(model);
            if (!IsWholeDomain)
                CheckClosure(model);
            CheckOtherBoundaries(model);
            ResolveUpdateSeries(model);
            return true;
        }

        /// <summary>
        /// Sorts the region's cells by bed level (BELV) and builds the prefix sums that WetArea and
        /// StoredVolume look up in logarithmic time.
        /// </summary>
        private void BuildHypsometry(List<Cell> cells) {
            int count = CellIndices.Length;
            (double Level, double CellArea)[] sorted = CellIndices
                .Select(k => ((double)cells[k].BELV, (double)cells[k].DX * (double)cells[k].DY))
                .OrderBy(c => c.Item1)
                .ToArray();
            m_bedLevels = new double[count];
            m_cumArea = new double[count + 1];
            m_cumAreaBed = new double[count + 1];
            for (int i = 0; i < count; i++) {
                m_bedLevels[i] = sorted[i].Level;
                m_cumArea[i + 1] = m_cumArea[i] + sorted[i].CellArea;
                m_cumAreaBed[i + 1] = m_cumAreaBed[i] + sorted[i].CellArea * sorted[i].Level;
            }
        }

        /// <summary>
        /// Binary search for the number of cells whose bed lies strictly below z. For bed levels 1,
        /// 2, 2, 3 and z = 2 it returns 1, because a cell whose bed equals z is dry.
        /// </summary>
        private int WetCount(double z) {
            int low = 0;
            int high = m_bedLevels.Length;
            while (low < high) {
                int mid = (low + high) / 2;
                if (m_bedLevels[mid] < z)
                    low = mid + 1;
                else
                    high = mid;
            }
            return low;
        }

        public double WetArea(double z) {
            return m_cumArea[WetCount(z)];
        }

        /// <summary>
        /// Volume of water above the wet beds: z times the wet area minus the sum of area times bed
        /// level. For 100 area at bed 1, 100 area at bed 3 and z = 4, this gives 4*200 - (100 +
        /// 300) = 400, which equals 3*100 + 1*100.
        /// </summary>
        public double StoredVolume(double z) {
            int wet = WetCount(z);
            return z * m_cumArea[wet] - m_cumAreaBed[wet];
        }

        /// <summary>
        /// Takes the series named by UpdateSeriesName if exactly one region series has that name;
        /// otherwise it falls back to UpdateIndex. The result is dropped unless it feeds a point
        /// source inside the region, and the index and name are then synced to it.
        /// </summary>
        private void ResolveUpdateSeries(Model model) {
            List<FlowDataSeries> named = string.IsNullOrEmpty(UpdateSeriesName)
                ? null
                : DataSeries.Where(s => s.Name == UpdateSeriesName).ToList();
            if (named != null && named.Count == 1) {
                UpdateSeries = named[0];
            }
            else {
                UpdateSeries = UpdateIndex >= 0 && UpdateIndex < model.QSER.Count ? model.QSER[UpdateIndex] : null;
                if (UpdateSeries != null && !DataSeries.Contains(UpdateSeries))
                    UpdateSeries = null;
            }
            GetBoundaryIds();
        }

        /// <summary>
        /// Keeps the point-source cells that lie inside the region, and without duplicates the flow
        /// series they use (FlowSeriesId is 1-based, and 0 or out of range adds none). A group with
        /// only some cells inside is marked partial and gets a warning.
        /// </summary>
        private void CollectPointSources(Model model) {
            foreach (PointSourceBcGroup group in model.BoundaryConditionRepository.BcGroupPointSource) {
                int count = 0;
                foreach (BcPtSrcCell cell in group.Cells) {
                    if (!Contains(model, cell.Options.column_idx, cell.Options.row_idx))
                        continue;
                    count++;
                    m_bcCells.Add((group, cell));
                    int seriesId = cell.Options.FlowSeriesId;
                    if (seriesId > 0 && seriesId <= model.QSER.Count && !DataSeries.Contains(model.QSER[seriesId - 1]))
                        DataSeries.Add(model.QSER[seriesId - 1]);
                }
                if (count == 0)
                    continue;
                BoundaryGroups.Add(group);
                if (count < group.Cells.Count) {
                    m_partialGroups.Add(group);
                    Warnings.Add(string.Format("Point source \"{0}\" has {1} of {2} cells inside the region; only those are counted.",
                        group.Name, count, group.Cells.Count));
                }
            }
        }

        /// <summary>
        /// Counts region cells that have any non-null neighbour outside the cell set; it runs only
        /// for polygon regions, since the whole domain has no inner edge.
        /// </summary>
        private void CheckClosure(Model model) {
            List<Cell> cells = model.Grid.Cells;
            int leaking = 0;
            foreach (int k in CellIndices) {
                Cell cell = cells[k];
                if (Leaks(cell.West) || Leaks(cell.East) || Leaks(cell.North) || Leaks(cell.South))
                    leaking++;
            }
            if (leaking > 0)
                Warnings.Add(string.Format("{0} region cells border active cells outside it. Flow across that edge is not counted, so the result is only valid if masks close it or the region is a separate water body.", leaking));
        }

        private bool Leaks(Cell neighbor) {
            return neighbor != null && !m_cellSet.Contains(neighbor.ID - 1);
        }

        /// <summary>
        /// Warns about boundary types whose flow Compute does not count. Open boundaries and jets
        /// are flagged when any cell lies inside. Structures and withdrawal/return pairs are
        /// flagged when exactly one of their two ends lies inside.
        /// </summary>
        private void CheckOtherBoundaries(Model model) {
            BoundaryConditionRepository repository = model.BoundaryConditionRepository;
            foreach (OpenBcGroup group in repository.BcGroupLevel) {
                if (group.Cells.Any(c => Contains(model, c.Options.column_idx, c.Options.row_idx)))
                    Warnings.Add(string.Format("Open boundary \"{0}\" is inside the region; its flow is not counted.", group.Name));
            }
            foreach (StructureBcGroup group in repository.BcGroupStruct) {
                if (group.Cells.Any(c => Contains(model, c.Options.column_idx, c.Options.row_idx) != Contains(model, c.Options.Downstream.Column, c.Options.Downstream.Row)))
                    Warnings.Add(string.Format("Hydraulic structure \"{0}\" moves water across the region edge; that flow is not counted.", group.Name));
            }
            foreach (WithdrawalReturnBcGroup group in repository.BcGroupWR) {
                if (group.Cells.Any(c => Contains(model, c.Options.Withdrawal.column_idx, c.Options.Withdrawal.row_idx) != Contains(model, c.Options.Return.column_idx, c.Options.Return.row_idx)))
                    Warnings.Add(string.Format("Withdrawal/return \"{0}\" moves water across the region edge; that flow is not counted.", group.Name));
            }
            foreach (JetPlumeBcGroup group in repository.BcGroupJet) {
                if (group.Cells.Any(c => Contains(model, c.Options.column_idx, c.Options.row_idx)))
                    Warnings.Add(string.Format("Jet/plume \"{0}\" is inside the region; its flow is not counted.", group.Name));
            }
        }

        /// <summary>
        /// Returns UpdateIndex on success, otherwise a negative code. The codes are -10 for a bad
        /// extent, -2 for a bad index, -3 for no point source, -4 for zero area, and -5 for no
        /// level series or no result. They continue with -14 when the levels do not span the
        /// period, -9 on cancel, -15 for a level gap and -8 when no cell inside uses the update
        /// series.
        /// </summary>
        public int Compute(Model model, double timeBegin, double timeEnd, double interval, double tolerance, SurfaceFluxSeries rain, SurfaceFluxSeries evap, BackgroundWorker bw = null, int part = 0, int parts = 1) {
            if (ExtentError != null || CellIndices.Length == 0)
                return -10;
            if (UpdateIndex < 0 || UpdateIndex >= model.QSER.Count)
                return -2;
            if (BoundaryGroups.Count < 1)
                return -3;
            if (Area <= 0d)
                return -4;
            if (!HasLevel)
                return -5;

            // Rounds the period up to whole intervals; the small epsilon stops a near-exact
            // multiple from adding a step. For begin 0, end 1.1 and interval 0.5: ceil(2.2) = 3,
            // so the period ends at 1.5, and the level series must reach that time.
            double periodEnd = timeBegin + Math.Ceiling((timeEnd - timeBegin) / interval - 1e-09) * interval;
            m_periodBegin = timeBegin;
            m_periodEnd = periodEnd;
            if (LevelSeries.Data[0].X > timeBegin + 1e-06 || LevelSeries.Data[LevelSeries.Data.Count - 1].X < periodEnd - 1e-06)
                return -14;

            // Per-group volumes, totals and result lists are reset, so each call reports only its
            // own period.
            foreach (PointSourceBcGroup group in BoundaryGroups)
                group.Volume = 0f;
            RainVolume = 0d;
            EvapVolume = 0d;
            MinWetArea = double.MaxValue;
            MaxWetArea = 0d;
            ResultTimes.Clear();
            ResultFlows.Clear();
            ResultRain.Clear();
            ResultEvap.Clear();

            float updateFraction = 0f;
            List<double> times = m_seriesTimes;
            List<float> values = m_seriesValues;
            times.Clear();
            values.Clear();
            m_updateFactor = 0f;
            int kc = model.Grid.KC;
            Dictionary<FlowDataSeries, int> cursors = new Dictionary<FlowDataSeries, int>();
            double window = AveragingDuration / 1440d;
            double time = timeBegin;
            int step = 0;
            int count = 0;
            int steps = Math.Max(1, (int)((timeEnd - timeBegin) / interval + 0.5));
            bool first = true;

            while (time < timeEnd) {
                if (bw != null && bw.WorkerReportsProgress) {
                    // Progress is scaled into this call's share of a multi-part job: (100*part +
                    // 100*step/steps) / parts.
                    bw.ReportProgress(Math.Min(100, (100 * part + 100 * step++ / steps) / Math.Max(1, parts)));
                    if (bw.CancellationPending)
                        return -9;
                }
                double t1 = time;
                // Each end is counted from the beginning, so rounding does not add up to one step too many.
                double t2 = timeBegin + ++count * interval;
                double level1 = AverageLevel(t1, window);
                double level2 = AverageLevel(t2, window);
                if (double.IsNaN(level1) || double.IsNaN(level2)) {
                    GapTime = double.IsNaN(level1) ? t1 : t2;
                    return -15;
                }
                // The storage change comes from the stored volumes at the two window-averaged
                // levels, so it includes cells that wet or dry during the step.
                double storageChange = StoredVolume(level2) - StoredVolume(level1);
                double wetArea1 = WetArea(level1);
                double wetArea2 = WetArea(level2);
                double meanWetArea = 0.5 * (wetArea1 + wetArea2);
                MinWetArea = Math.Min(MinWetArea, Math.Min(wetArea1, wetArea2));
                MaxWetArea = Math.Max(MaxWetArea, Math.Max(wetArea1, wetArea2));

                double knownVolume = 0d;
                foreach ((PointSourceBcGroup group, BcPtSrcCell cell) in m_bcCells) {
                    float fraction = cell.Options.FlowFraction;
                    // FlowSeriesId 0 means a constant rate; the volume is the rate times the
                    // fraction times the step in seconds.
                    if (cell.Options.FlowSeriesId == 0) {
                        float volume = (float)(fraction * 86400f * (t2 - t1) * cell.Options.ConstantFlowRate);
                        knownVolume += volume;
                        group.Volume += volume;
                    }
                    else if (cell.Options.FlowSeriesId > 0 && cell.Options.FlowSeriesId <= model.QSER.Count) {
                        FlowDataSeries series = model.QSER[cell.Options.FlowSeriesId - 1];
                        // Cells fed by the series being solved for add no known volume; on the
                        // first step their fractions are summed into updateFraction instead.
                        if (cell.Options.FlowSeriesId != UpdateIndex + 1) {
                            // Each series keeps its own read cursor across steps, so a series
                            // shared by several cells is not rescanned from the start.
                            cursors.TryGetValue(series, out int cursor);
                            float volume = (float)SeriesVolume(series, fraction, kc, t1, t2, ref cursor);
                            cursors[series] = cursor;
                            knownVolume += volume;
                            group.Volume += volume;
                            series.Inflow += volume;
                        }
                        else if (first) {
                            updateFraction += fraction;
                        }
                        // Factor is added only on the first step, so each cell counts once per
                        // call.
                        if (first)
                            series.Factor += fraction;
                    }
                }

                // Each flux is spread over either the mean wet area of the step or the full region
                // area, as its OverWetArea flag says.
                double rainVolume = (rain.OverWetArea ? meanWetArea : Area) * rain.Integrate(t1, t2);
                double evapVolume = (evap.OverWetArea ? meanWetArea : Area) * evap.Integrate(t1, t2);
                knownVolume += rainVolume - evapVolume;
                RainVolume += rainVolume;
                EvapVolume += evapVolume;

                // The flow closes the balance per second. For example, a storage change of 864000
                // with known volume 432000 over an interval of 1 gives (864000 - 432000) / 86400 =
                // 5.
                float flow = (float)((storageChange - knownVolume) / (86400d * interval));
                if (!float.IsNaN(flow)) {
                    // Each step becomes two points with the same flow, moved inward by tolerance
                    // to keep steps apart. Only a time that equals timeBegin or timeEnd is left in
                    // place.
                    times.Add(Math.Abs(t1 - timeBegin) < 1e-09 ? t1 : t1 + tolerance);
                    times.Add(Math.Abs(t2 - timeEnd) < 1e-09 ? t2 : t2 - tolerance);
                    values.Add(flow);
                    values.Add(flow);
                    ResultTimes.Add(t1);
                    ResultFlows.Add(flow);
                    ResultRain.Add(rainVolume / (86400d * interval));
                    ResultEvap.Add(evapVolume / (86400d * interval));
                }
                time = t2;
                first = false;
            }

            if (times.Count == 0)
                return -5;
            // The update series is reset from UpdateIndex even when no cell inside uses it, so the
            // code can be -8 with UpdateSeries set.
            UpdateSeries = model.QSER[UpdateIndex];
            if (updateFraction <= 0f)
                return -8;
            m_updateFactor = updateFraction;
            return UpdateIndex;
        }

        /// <summary>
        /// Integrates the interpolated flow of a series, times factor, from t1 to t2 using the
        /// trapezoid rule over every row time in between, and returns a volume in per-second units
        /// times days*86400. It gives 0 when the series has fewer than two rows or t1 lies outside
        /// its times.
        /// </summary>
        private static double SeriesVolume(FlowDataSeries series, float factor, int kc, double t1, double t2, ref int cursor) {
            int count = series.RowCnt;
            double[] times = series.Times;
            if (count < 2 || t1 < times[0] || t1 > times[count - 1])
                return 0d;

            // The cursor restarts at 1 when it is out of range or lies at or past t1, as happens
            // when time goes backwards.
            if (cursor < 1 || cursor > count || times[cursor - 1] >= t1)
                cursor = 1;
            while (cursor < count && times[cursor] < t1)
                cursor++;

            int flowCursor = cursor;
            double volume = 0d;
            double lastTime = t1;
            double lastFlow = FlowAt(series, factor, kc, t1, ref flowCursor);
            for (int i = cursor; i < count && times[i] < t2; i++) {
                if (times[i] <= lastTime)
                    continue;
                double flow = FlowAt(series, factor, kc, times[i], ref flowCursor);
                // A segment is skipped when either end is NaN.
                if (!double.IsNaN(lastFlow) && !double.IsNaN(flow))
                    volume += 0.5 * (lastFlow + flow) * (times[i] - lastTime) * 86400d;
                lastTime = times[i];
                lastFlow = flow;
            }
            double endFlow = FlowAt(series, factor, kc, t2, ref flowCursor);
            if (!double.IsNaN(lastFlow) && !double.IsNaN(endFlow))
                volume += 0.5 * (lastFlow + endFlow) * (t2 - lastTime) * 86400d;
            return volume;
        }

        /// <summary>
        /// Moves the cursor to the first row at or after t and linearly interpolates from the row
        /// before it. It gives 0 past the last row, and weight 0.5 when two rows share a time. It
        /// sums up to kc layer columns, one column for a 2D grid. The cursor must be at least 1
        /// when called.
        /// </summary>
        private static double FlowAt(FlowDataSeries series, float factor, int kc, double t, ref int cursor) {
            int count = series.RowCnt;
            double[] times = series.Times;
            while (cursor < count && times[cursor] < t)
                cursor++;
            if (cursor >= count)
                return 0d;

            int previous = cursor - 1;
            double span = times[cursor] - times[previous];
            double weight = Math.Abs(span) < 1e-09 ? 0.5 : (t - times[previous]) / span;
            int layers = kc < 2 ? 1 : Math.Min(kc, series.ColCnt);
            double flow = 0d;
            for (int i = 0; i < layers; i++)
                flow += (series.Values[previous, i] + weight * (series.Values[cursor, i] - series.Values[previous, i])) * factor;
            return (float)flow;
        }

        /// <summary>
        /// Averages the level over a window centred on t, clipped to the series range. Near an end
        /// the window shrinks and its centre shifts inward. It gives NaN only when the clipped
        /// window is empty.
        /// </summary>
        private double AverageLevel(double t, double window) {
            double first = LevelSeries.Data[0].X;
            double last = LevelSeries.Data[LevelSeries.Data.Count - 1].X;
            double from = Math.Max(t - window / 2d, first);
            double to = Math.Min(t + window / 2d, last);
            if (to < from)
                return double.NaN;
            return LevelSeries.Average((from + to) / 2d, to - from)[0];
        }

        /// <summary>
        /// Does nothing until a Compute has set a positive update factor. Rows of the update series
        /// inside the computed period are replaced by the stepped result; rows before and after it
        /// are kept in order.
        /// </summary>
        public void ApplyToSeries() {
            List<double> times = m_seriesTimes;
            List<float> values = m_seriesValues;
            if (UpdateSeries == null || times.Count == 0 || m_updateFactor <= 0f)
                return;

            float factor = m_updateFactor;
            int columns = UpdateSeries.ColCnt;
            List<(double, float[])> before = new List<(double, float[])>();
            List<(double, float[])> after = new List<(double, float[])>();
            for (int row = 0; row < UpdateSeries.RowCnt; row++) {
                double rowTime = UpdateSeries.Times[row];
                if (rowTime >= m_periodBegin - 1e-09 && rowTime <= m_periodEnd + 1e-09)
                    continue;
                float[] rowValues = new float[columns];
                for (int col = 0; col < columns; col++)
                    rowValues[col] = UpdateSeries.Values[row, col];
                (rowTime < m_periodBegin ? before : after).Add((rowTime, rowValues));
            }

            // RowCnt is set before writing, and the Times and Values arrays must already hold that
            // many rows.
            UpdateSeries.RowCnt = before.Count + times.Count + after.Count;
            int index = 0;
            foreach ((double rowTime, float[] rowValues) in before) {
                UpdateSeries.Times[index] = rowTime;
                for (int col = 0; col < columns; col++)
                    UpdateSeries.Values[index, col] = rowValues[col];
                index++;
            }

            double volume = 0d;
            double lastTime = times[0];
            double lastValue = values[0];
            for (int i = 0; i < times.Count; i++) {
                UpdateSeries.Times[index] = times[i];
                // Dividing by the summed fractions undoes the share each cell takes of the series.
                // For a region flow of 5 with fractions totalling 0.5, the series value is 10.
                float flow = values[i] / factor;
                // Weights split the flow across the columns when there is one per column;
                // otherwise the flow is split equally.
                if (UpdateSeries.Weights != null && UpdateSeries.Weights.Length == columns) {
                    for (int col = 0; col < columns; col++)
                        UpdateSeries.Values[index, col] = (float)(flow * UpdateSeries.Weights[col]);
                }
                else {
                    for (int col = 0; col < columns; col++)
                        UpdateSeries.Values[index, col] = (float)(flow / columns);
                }
                // Inflow is the trapezoid integral of the region flows before division by the
                // factor. The first point adds nothing, because lastTime starts at times[0].
                volume += 86400d * (times[i] - lastTime) * (values[i] + lastValue) / 2d;
                lastTime = times[i];
                lastValue = values[i];
                index++;
            }

            foreach ((double rowTime, float[] rowValues) in after) {
                UpdateSeries.Times[index] = rowTime;
                for (int col = 0; col < columns; col++)
                    UpdateSeries.Values[index, col] = rowValues[col];
                index++;
            }
            UpdateSeries.Inflow = (float)volume;
        }

        /// <summary>
        /// On any failure it returns false and keeps the previous series and file name.
        /// </summary>
        public bool LoadWaterLevelControlSeries(Model model, string fileName) {
            if (!File.Exists(fileName))
                return false;
            TimeSeriesData series = new TimeSeriesData(model.JsonInputData.RunControl.Timing.BaseDate);
            series.ReadFromFile(fileName, -1d, -1d);
            if (series.Data == null || series.Data.Count <= 1 || !series.IsTimeOrdered())
                return false;
            LevelSeries = series;
            FileLevel = fileName;
            return true;
        }

        public void GetBoundaryIds() {
            // Syncs the stored index and name with the chosen series, or -1 and null when none is
            // chosen.
            UpdateIndex = UpdateSeries != null ? UpdateSeries.ID : -1;
            UpdateSeriesName = UpdateSeries?.Name;
        }

        public override string ToString() {
            return Name;
        }
    }
}
