/*
 * Holds a group of point-source boundary cells that share one options object: the group's name,
 * its constant concentrations, its flow multiplier and its concentration series indices. Each cell
 * refers to a flow series in the model's QSER list by a 1-based id, where 0 or less means none.
 * Flows are built from each cell's constant rate plus its interpolated series value, scaled by the
 * multiplier factor and the cell's flow fraction, and split over the grid layers. Deleting the
 * group first removes the series its cells use and tells point-source and atmospheric groups which
 * indices went away, and only then drops the group from the repository. Other helpers classify the
 * open side of the group, write cell data to INI files and weight the group concentrations by each
 * cell's constant flow.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;
using static EVRALIX.EFDC.Constants;
using System.Collections;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class PointSourceBcGroup : BoundaryGroup<BcPtSrcCell>, IBoundaryGroupWithOptions<PointSourceBoundaryGroup>, ICleanable<PointSourceBcGroup>, IBoundaryGroup
    {
        // 1-based flow series id of the first cell in this point source group.
        public int PrimaryId
        {
            get
            {
                // An empty group has no first cell, so the id falls back to 0, which the flow code
                // here treats as "no series".
                var firstCell = Cells.FirstOrDefault();
                return firstCell?.Options.FlowSeriesId ?? 0;
            }
        }

        /// <summary>
        /// Group-wide settings shared by every cell; GroupCells in it is the stored form of the
        /// cell list that the second constructor reads.
        /// </summary>
        public PointSourceBoundaryGroup Options { get; set; }

        /// <summary>
        /// Builds a new list of each cell's options in cell order; Clone writes it back into
        /// Options.GroupCells so the stored list matches the live cells.
        /// </summary>
        public List<PointSourceBoundaryCell> GetGroupCells()
        {
            return Cells.Select(c => c.Options).ToList();
        }

        public PointSourceBcGroup(Model model, int idx) : base(model, idx)
        {
            // At least one dye slot is kept even when the tracer module has no classes, so the
            // Tracers array is never sized 0.
            var nDye = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            var nWq = model.IsWaterQualityOn ? model.WQModule.NWQV : 0;
            // If Options is still null, a fresh options object is made so the resize below has a
            // target.
            if (Options == null) Options = new PointSourceBoundaryGroup();
            Type = BoundaryType.point_source;
            // Sizes the constant concentration arrays to the model's current dye, sediment, sand,
            // chemical and water quality class counts.
            Options.ConstantConcentration.ResizeArrays(nDye, model.NSED, model.NSND, model.ChemFate.ClassCount, nWq);
            // A missing or empty name becomes "Flow_" plus the index, e.g. idx 3 gives "Flow_3";
            // FindBcGroupByName treats any name containing "Flow_" as a match.
            if (Options.Name == null || Options.Name == "") Options.Name = "Flow_" + idx;
        }

        /// <summary>
        /// Chains to the first constructor, which sizes the default options, then replaces Options
        /// with the given object, whose arrays and name are kept as given; a null options argument
        /// throws ArgumentNullException.
        /// </summary>
        public PointSourceBcGroup(Model model, int idx, PointSourceBoundaryGroup options) : this(model, idx)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            if (options.GroupCells != null)
            {
                foreach (var pts in options.GroupCells)
                {
                    // Each stored cell becomes a live cell tied back to this group.
                    Cells.Add(new BcPtSrcCell(model, pts, this));
                }
            }
        }

        /// <summary>
        /// The name lives in Options, so renaming the group also changes what WriteCellSpecificData
        /// and FindBcGroupByName see.
        /// </summary>
        public override string Name
        {
            get => Options.Name;
            set => Options.Name = value;
        }

        /// <summary>
        /// Distributes the total constant flow across the wet cells of the group in proportion to their water volume.
        /// </summary>
        /// <param name="totalFlow">The total flow.</param>
        public void DistributeConstFlows(float totalFlow)
        {
            var row_idx = 0;
            var column_idx = 0;
            var totalFlowVolume = totalFlow;
            var pondVolume = 0.0f;
            var pondAreaWet = 0.0f;
            var currentArea = 0.0f;
            // Cells whose depth is at or below twice the wetting depth count as dry and get no
            // share of the flow.
            var thresholdDepth = m_model.HydroModule.ControlData.WettingDrying.WetDepth * 2;

            var nwetcells = 0;

            // First pass: sums the wet plan area and the wet volume (depth times DX times DY) over
            // the group's grid cells.
            for (var j = 0; j < Cells.Count; j++)
            {
                var cell = new BoundaryCell(m_model);
                cell = Cells[j];
                row_idx = (cell as BcPtSrcCell).Options.row_idx;
                column_idx = (cell as BcPtSrcCell).Options.column_idx;
                if (m_model != null)
                {
                    var cellNew = m_model.Grid.Cell(column_idx, row_idx);
                    if (cellNew != null)
                    {
                        if (cellNew.Depth > thresholdDepth)
                        {
                            currentArea = cellNew.DX * cellNew.DY;
                            pondAreaWet += currentArea;
                            pondVolume += (cellNew.Depth * currentArea);
                        }
                    }
                }
            }

            // With no wet cell the pond volume is zero, so the method stops before dividing and
            // leaves every rate as it was.
            if (pondAreaWet <= 0.0f)
            {
                DialogService.Show("None of the boundary cells in the group are wet!  No assignments made.");
                return;
            }

            nwetcells = 0;
            // Second pass: each wet cell's share is its volume over the pond volume. Example: two
            // wet cells of area 100 with depths 1 and 3 give a pond volume of 400; a total of 8
            // gives rates 2 and 6. Dry cells keep their previous ConstantFlowRate.
            for (int j = 0; j < Cells.Count; j++)
            {
                var bCell = Cells[j];
                row_idx = bCell.Options.column_idx;
                column_idx = bCell.Options.row_idx;
                if (m_model != null)
                {

                    var cellNew = m_model.Grid.Cell(row_idx, column_idx);
                    if (cellNew != null)
                    {
                        if (cellNew.Depth > thresholdDepth)
                        {
                            nwetcells++;
                            bCell.Options.ConstantFlowRate = (totalFlowVolume * cellNew.Depth * cellNew.DX * cellNew.DY) / pondVolume;
                        }
                    }
                }
            }

            DialogService.Show($"Distributed {totalFlowVolume} across {nwetcells} cells");
        }

        /// <summary>
        /// Deletes the flow data series in bc flow.
        /// </summary>
        /// <param name="m_model">The Model model.</param>
        public void DeleteFlowDataSeriesInBCFlow(Model m_model)
        {
            // One flag per series in QSER; slot k stands for series id k + 1.
            var allQserSers = new bool[m_model.QSER.Count];

            foreach (var c in Cells)
            {
                if (MathHelpers.IsBetween(c.Options.FlowSeriesId, 1, allQserSers.Length))
                {
                    allQserSers[c.Options.FlowSeriesId - 1] = true;
                }
            }

            // Removal runs from the highest index down, so removing one series does not shift the
            // slots of flagged series still to be removed; flags at 1 and 4 remove 4 first, then
            // 1.
            for (var k = allQserSers.Length - 1; k >= 0; k--)
            {
                if (allQserSers[k])
                {
                    m_model.QSER.RemoveAt(k);
                    // After each removal, the point-source and atmospheric groups are told that
                    // index k is gone, so their series ids can be renumbered.
                    AdjustOtherBC(m_model, this.Type, k, DataSeriesType.FlowSeries);
                    AdjustOtherBC(m_model, BoundaryType.atmospheric, k, DataSeriesType.FlowSeries);
                }
            }
        }

        /// <summary>
        /// Deletes the BC sand series.
        /// </summary>
        /// <param name="model">The model.</param>
        public void DeleteBCSandSeries(Model model)
        {
            // The order matters: series are removed while this group's cells still name them, then
            // the group leaves the repository, then its concentration series go. This group must
            // be in BcGroupPointSource; otherwise FindIndex gives -1 and RemoveAt throws.
            DeleteFlowDataSeriesInBCFlow(model);
            model.BoundaryConditionRepository.BcGroupPointSource.RemoveAt(model.BoundaryConditionRepository.BcGroupPointSource
                .FindIndex(item => item.Index.Equals(this.Index)));
            DeleteConcentrationSeriesInGroup(model, Options.SeriesIndices);
        }

        /// <summary>
        /// Deletes the bc sand series.
        /// </summary>
        /// <param name="model">The Model model.</param>
        /// <param name="forced">If to force to delete it or not.</param>
        public override void DeleteBCSandSeries(Model model, bool forced = false)
        {
            // Unless forced, the user is asked to confirm, and any answer other than Yes leaves
            // everything in place.
            if (!forced && ShowMessage(Options.Name) != DialogResult.Yes) return;
            DeleteBCSandSeries(model);
            base.DeleteBCSandSeries(model, forced);
        }

        /// <summary>
        /// Polyline to represent point source group on the map.
        /// </summary>
        public override List<Polyline3D> Location(Grid grid) => BuildMarkerPolyline(grid, SymbolStyle.Flow);

        protected override void ApplyFlowMultiplier(int val)
        {
            // Stored on the options and later passed to RQSMUL when series flows are scaled.
            Options.FlowMultiplier = val;
        }

        protected override void WriteCellSpecificData(IniFile fi, string subSection, BoundaryCell cell, int k, IBaseBoundaryGroup options)
        {
            var c = (BcPtSrcCell)cell;
            // Per-cell keys carry the cell number k, e.g. Cell_2, SeriesQ_2, QSF_2 and Q_2 for k =
            // 2.
            fi.WriteString(subSection, @"Cell_" + k, $"{c.Options.column_idx} {c.Options.row_idx}");
            fi.WriteInteger(subSection, "SeriesQ_" + k, c.Options.FlowSeriesId);
            fi.WriteDouble(subSection, "QSF_" + k, c.Options.FlowFraction);
            fi.WriteDouble(subSection, "Q_" + k, c.Options.ConstantFlowRate);
            // The concentration keys have no cell suffix and come from the group options, so every
            // cell writes the same values to the same keys.
            fi.WriteDouble(subSection, "Conc_1", options.ConstantConcentration.Salinity);
            fi.WriteDouble(subSection, "Conc_2", options.ConstantConcentration.Temperature);

            // One key per tracer class, numbered from 1: Conc_3_1, Conc_3_2 and so on.
            for (var i = 0; i < this.Model.TracerModule.ClassCount; i++)
            {
                fi.WriteDouble(subSection, $"Conc_3_{i + 1}", options.ConstantConcentration.Tracers[i]);
            }

            fi.WriteDouble(subSection, "Conc_4", options.ConstantConcentration.ShellfishLarvae);
        }

        protected override (double, double, IBaseBoundaryGroup, TimeConstantConcentrations) WriteBCGroupTimeSeriesInfo(StringWriter sw)
        {
            double start = 0.0;
            double end = 0.0;

            // Summarizes the series the cells name; the series id it yields is the one whose first
            // and last times are reported.
            var seriesSummary = SummarizeCellSeries(c => c.Options.FlowSeriesId, GetFlowSeriesName);
            Report.WriteTableRow(sw, "Point Source Table", seriesSummary.Description);

            var qdata = GetFlowSeries(seriesSummary.SeriesId);
            // Start and end stay 0 when there is no such series or it has no records.
            if (qdata?.Times != null && qdata.Times.Length > 0)
            {
                start = qdata.Times[0];
                end = qdata.Times[qdata.Times.Length - 1];
            }

            // The reported constant flow is the sum of every cell's constant rate, shown with
            // three decimals.
            var flow = Cells.Sum(x => x.Options.ConstantFlowRate);
            Report.WriteTableRow(sw, "Constant Flow", $"{flow:F3} m³/s");

            return (start, end, Options, null);
        }

        private FlowDataSeries GetFlowSeries(int flowSeriesId)
        {
            // Turns a 1-based id into a QSER index, e.g. id 1 reads QSER[0]; ids below 1, ids past
            // the list and a missing model or list all give null.
            if (this.Model?.QSER == null || flowSeriesId < 1 || flowSeriesId > this.Model.QSER.Count)
            {
                return null;
            }

            return this.Model.QSER[flowSeriesId - 1];
        }

        private string GetFlowSeriesName(int flowSeriesId)
        {
            var qdata = GetFlowSeries(flowSeriesId);
            // A missing series or a blank name both show as NONE_SERIES_NAME.
            return string.IsNullOrWhiteSpace(qdata?.Name) ? NONE_SERIES_NAME : qdata.Name;
        }

        public override void Remove(int col, int row)
        {
            // Nothing is removed when no cell sits at that column and row, or when the cell found
            // is not a point-source cell.
            var cell = FindBcCell(col, row);
            if (cell is BcPtSrcCell psbcCell)
                Cells.Remove(psbcCell);
        }

        public void CleanUpBC(PointSourceBcGroup group)
        {
            // Groups merge only when their indices match: the other group's cells move here and
            // its list is emptied, so no cell stays listed in both.
            if (Index == group.Index)
            {
                Cells.AddRange(group.Cells);
                group.Cells.Clear();
            }
        }

        /// <summary>
        /// The open face of the group: the side on which most of its cells have no neighbour.
        /// </summary>
        public BoundaryType FindOpenFace()
        {
            // Counts, per side, the cells with no neighbour there: slot 0 is south, 1 west, 2
            // north and 3 east.
            int[] grpSideCnts = new int[4];
            System.Array.Clear(grpSideCnts, 0, grpSideCnts.Length);

            // A cell's column and row must name a grid cell; a missing grid cell is skipped and
            // counts toward no side.
            foreach (BcPtSrcCell cell in Cells)
            {
                Cell grid = m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                if (grid != null)
                {
                    if (grid.South == null)
                        grpSideCnts[0] += 1;

                    if (grid.West == null)
                        grpSideCnts[1] += 1;

                    if (grid.North == null)
                        grpSideCnts[2] += 1;

                    if (grid.East == null)
                        grpSideCnts[3] += 1;
                }
            }

            int smallestSide = 4;
            int greatestSide = -1;
            int smallestIdx = -1;
            int greatestIdx = -1;
            // Strict comparisons keep the first index on ties.
            for (int i = 0; i < 4; i++)
            {
                if (smallestSide > grpSideCnts[i])
                {
                    smallestSide = grpSideCnts[i];
                    smallestIdx = i;
                }
                if (greatestSide < grpSideCnts[i])
                {
                    greatestSide = grpSideCnts[i];
                    greatestIdx = i;
                }
            }

            // Without any open sides the group stays a flow boundary.
            BoundaryType grpType = BoundaryType.Flow;
            // When no cell lacks a neighbour on any side, or the group is empty, the type stays
            // Flow.
            if (greatestSide == 0)
                return grpType;

            // If one side has distinctly more boundary cells than the other sides
            // then it is assigned to the type of boundary indicated by the direction index.
            if (grpSideCnts[(greatestIdx - 2 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx - 1 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx + 1 + 4) % 4] < greatestSide
                && grpSideCnts[(greatestIdx + 2 + 4) % 4] < greatestSide)
            {
                switch (greatestIdx)
                {
                    case 0:
                        grpType = BoundaryType.South;
                        return grpType;
                    case 1:
                        grpType = BoundaryType.West;
                        return grpType;
                    case 2:
                        grpType = BoundaryType.North;
                        return grpType;
                    case 3:
                        grpType = BoundaryType.East;
                        return grpType;
                }
            }

            // If one side has distinctly fewer boundary cells than the other sides,
            // then the group is assigned the boundary type of the opposite direction.
            if (grpSideCnts[(smallestIdx - 2 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx - 1 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx + 1 + 4) % 4] > smallestSide
                && grpSideCnts[(smallestIdx + 2 + 4) % 4] > smallestSide)
            {
                switch (smallestIdx)
                {
                    case 0:
                        grpType = BoundaryType.North;
                        return grpType;
                    case 1:
                        grpType = BoundaryType.East;
                        return grpType;
                    case 2:
                        grpType = BoundaryType.South;
                        return grpType;
                    case 3:
                        grpType = BoundaryType.West;
                        return grpType;
                }
            }

            // With neither a distinct maximum nor a distinct minimum, the group stays Flow.
            return grpType;
        }

        /// <summary>
        /// The same cell option list as GetGroupCells, exposed through the non-generic IList
        /// interface.
        /// </summary>
        public IList GetBoundaryCells() => GetGroupCells();

        public void CloneOption(IBaseBoundaryGroup options)
        {
            // Series indices are deep-cloned so the two groups do not share one index table; the
            // concentrations are copied from the source.
            Options.SeriesIndices = options.SeriesIndices.DeepClone();
            Options.ConstantConcentration.Clone(options.ConstantConcentration);
        }

        public object Clone()
        {
            // The second constructor builds cells from the cloned options, so they are cleared and
            // the cells are then taken from CloneBaseTo.
            var group = new PointSourceBcGroup(Model, Index, Options.Clone());
            group.Cells.Clear();
            CloneBaseTo(group);
            group.CloneOption(Options);
            // Each copied cell is pointed at the new group so its Group link does not lead back to
            // the source.
            foreach (var disBcCell in group.Cells)
            {
                ((BcPtSrcCell)disBcCell).Group = group;
            }
            // Rebuilds the stored cell list from the new cells so saving the clone writes its own
            // cells.
            group.Options.GroupCells = group.GetGroupCells();

            return group;
        }

        public override int[] GetBCCells(Model model)
        {
            List<int> cells = new List<int>();
            foreach (BcPtSrcCell cell in Cells)
            {
                // Cells outside the grid are skipped, so the array can be shorter than Cells; the
                // ids stored are zero-based (grid ID minus 1).
                var modelCell = model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                if (modelCell != null)
                    cells.Add(modelCell.ID - 1);
            }

            return cells.ToArray();
        }

        public PointSourceBcGroup FindBcGroupByName(BcPtSrcCell bccell, string grpName)
        {
            foreach (var cell in Cells)
            {
                // Only a group holding a cell at the same column and row can match.
                if (cell.Options.column_idx == bccell.Options.column_idx && cell.Options.row_idx == bccell.Options.row_idx)
                {
                    // A match is an exact name or any name containing "Flow_", so a default-named
                    // group matches whatever grpName is asked for.
                    if ((Options.Name == grpName) || ((Options.Name != null) &&
                        (Options.Name.Contains("Flow_") || Options.Name == "")))
                        return this;
                }
            }

            return null;
        }

        public override void UpdateICSERGroup(int sertype, int idx)
        {
            // Concentration series types that map to a key are renumbered in the group's series
            // indices first.
            var tsKey = ConcentrationSeriesKey(sertype);
            if (tsKey.HasValue) DeleteEachSerieTypeInGroup(tsKey.Value, Options.SeriesIndices, idx);
            foreach (var cell in Cells)
            {
                // Series type 0 is flow: each cell's flow series id is renumbered against the
                // changed index idx.
                if (cell != null && sertype == 0)
                {
                    cell.Options.FlowSeriesId =
                        RenumberSeriesId(cell.Options.FlowSeriesId, idx);
                }
            }
        }

        public override double GetBC_Flow(Model model, double time, out double[][] Qk, int startIdx = 0, double HDP = -999.0d)
        {
            Qk = null;
            // One row per cell and one column per layer, filled in cell order through cnt.
            ArrayResize.Resize2D(ref Qk, CellCnt(), model.Grid.KC);

            var totalFlow = 0.0d;
            var cnt = 0;
            var startSeries = -1;
            foreach (var bCellObj in Cells)
            {
                var q = 0.0d;
                // Every cell must lie in the grid; its DZC layer values split the constant rate
                // over the layers.
                var cell = model.Grid.Cell(bCellObj.Options.column_idx, bCellObj.Options.row_idx);
                for (var k = 0; k < model.Grid.KC; k++)
                {
                    Qk[cnt][k] = bCellObj.Options.ConstantFlowRate * cell.DZC[k];
                }

                // Only cells with a series id, a valid index and a positive flow fraction add a
                // series flow.
                if (bCellObj.Options.FlowSeriesId > 0)
                {
                    var rqsmul = RQSMUL(cell, Options.FlowMultiplier);

                    var qIndex = bCellObj.Options.FlowSeriesId - 1;

                    if (qIndex >= 0 && qIndex < model.QSER.Count && bCellObj.Options.FlowFraction > 0)
                    {
                        var qser = model.QSER[qIndex];
                        // The search starts at startIdx, and startIdx is then carried into the
                        // next cell that uses the same series, so such cells never look at records
                        // before the one the previous cell matched.
                        if (startSeries >= 0 && startSeries != qIndex) startIdx = 0;
                        // Finds the first record at or after time. If time is past the last
                        // record, no series flow is added for that cell.
                        for (var i = startIdx; i < qser.Times.Length; i++)
                        {
                            if (time <= qser.Times[i])
                            {
                                for (var k = 0; k < model.Grid.KC; k++)
                                {
                                    // At i == 0 the time is at or before the first record, so the
                                    // first two records are used. Example: records at 0 and 10
                                    // with values 2 and 4 give 3 at time 5.
                                    var qbt = i == 0 ?
                                         // linear interpolation
                                        Interpolation2D.Interpolate_Linear(time, qser.Times[i], qser.Values[i, k], qser.Times[i + 1], qser.Values[i + 1, k]) :
                                        Interpolation2D.Interpolate_Linear(time, qser.Times[i - 1], qser.Values[i - 1, k], qser.Times[i], qser.Values[i, k]);

                                    // The interpolated layer value is scaled by the multiplier
                                    // factor and the cell's flow fraction before it goes into both
                                    // the layer array and the cell total.
                                    qbt *= rqsmul * bCellObj.Options.FlowFraction;
                                    q += qbt;
                                    Qk[cnt][k] += qbt;
                                }

                                startIdx = i;
                                startSeries = qIndex;
                                break;
                            }
                        }
                    }
                }

                // The constant rate joins the cell total once here, while the layer array received
                // it split by DZC above.
                q += (bCellObj.Options.ConstantFlowRate);
                totalFlow += q;
                cnt++;
            }

            return totalFlow;
        }

        /// <summary>
        /// Gets the time record.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="tStart">The t start.</param>
        public double GetTimeRecord(Model model, double tStart)
        {
            // The tiny offset skips a record sitting at tStart, so the search finds the next
            // record strictly after it.
            var TimeUse = tStart + 1.0e-7;
            var TimeInc = tStart - 1.0e-5;
            var dt = 0.0;
            var nSeriesCount = 0;
            var QSERSIdx = -1;
            foreach (var cell in Cells)
            {
                var QSERSIndx = cell.Options.FlowSeriesId - 1;
                // Ids are checked against the psbc time series count, and a cell naming the same
                // series as the cell just before it is skipped.
                if (!(QSERSIndx < 0 || QSERSIndx >= model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries ||
                      QSERSIndx == QSERSIdx))
                {
                    QSERSIdx = QSERSIndx; // Multiple cells can point to the same QSER, we only need to find this out once
                    var times = model.QSER[QSERSIndx].Times;
                    for (var n = 0; n < times.Length; n++)
                    {
                        if (!(times[n] >= TimeUse)) continue;
                        // The first series found sets dt; each later series replaces it only with
                        // an earlier time. Example: next records at 3.0 and 2.5 give 2.5. With no
                        // later record anywhere, 0 is returned.
                        if (nSeriesCount != 0 && !(dt > times[n])) break;
                        dt = times[n];
                        nSeriesCount += 1;
                        break;
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Gets the flow value of the cell on time-index.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="qser">The qser.</param>
        /// <param name="timeIndex">Index of the time.</param>
        public float GetFlowValue(Model model, FlowDataSeries qser, int timeIndex)
        {
            // The given series is used for every cell, whatever series each cell names; only each
            // cell's multiplier factor and fraction differ.
            var kc = model.Grid.KC;
            var sum = 0f;
            foreach (var c in Cells)
            {
                var cell = model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                var rqsmul = RQSMUL(cell, Options.FlowMultiplier);
                var flowFrac = c.Options.FlowFraction;
                for (var i = 0; i < kc; i++)
                {
                    // Sums the record at timeIndex over all layers, so the result is the group's
                    // depth-total flow for that record.
                    sum += (float)(qser.Values[timeIndex, i] * rqsmul * flowFrac);
                }
            }

            return sum;
        }

        /// <summary>
        /// Counts the unique series and the largest series row count from the provided bc point source group.
        /// </summary>
        /// <param name="model">The model object.</param>
        /// <param name="totalConstantFlow">The total constant flow.</param>
        /// <param name="isLayerUsed">Layer useage indicator determined by the layering scheme of the bc cells.</param>
        /// <returns>Tuple has the unique series count in the bc point source group and the largest series row count.</returns>
        public (int, int) CountUniqueSeries(Model model, ref float totalConstantFlow, bool[] isLayerUsed)
        {
            var scnt = 0;
            var rCount = 0;
            var bigSeries = 0;
            var tsCnt = -1;
            var ts = 0;
            foreach (var pointSource in Cells)
            {
                // totalConstantFlow is passed by reference and only added to, so it accumulates
                // across groups.
                totalConstantFlow = totalConstantFlow + (float)pointSource.Options.ConstantFlowRate;
                var cell = model.Grid.Cell(pointSource.Options.column_idx, pointSource.Options.row_idx);
                // Under GVC, layers from the cell's KL minus 1 upward are marked used; otherwise
                // every layer is marked.
                var lStart = model.IsEFDC_GVC && cell != null ? Math.Max(cell.KL - 1, 0) : 0;
                for (var j = lStart; j < isLayerUsed.Length; j++)
                {
                    isLayerUsed[j] = true;
                }

                if (pointSource.Options.FlowSeriesId <= 0) continue;
                if (pointSource.Options.FlowSeriesId > model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries)
                    continue;
                var wqpser = model.QSER[pointSource.Options.FlowSeriesId- 1];
                // Series with fewer than two rows are left out of both counts.
                if (wqpser.RowCnt < 2) continue;
                // Counts changes of series id between consecutive counted cells, so ids 1,1,2
                // count 2 and ids 1,2,1 count 3.
                if (tsCnt != pointSource.Options.FlowSeriesId) scnt++;
                if (wqpser.RowCnt > rCount)
                {
                    rCount = wqpser.RowCnt;
                    // The second value is the position, among the counted cells, of the first cell
                    // whose series has the most rows; a count of 0 is reported as 1.
                    bigSeries = ts;
                }

                tsCnt = pointSource.Options.FlowSeriesId;
                ts++;
            }

            return (scnt > 0 ? scnt : 1, bigSeries);
        }

        /// <summary>
        /// Load concentration value for the point source.
        /// param(model) : Model
        /// param(iParam) : Parameter ID from 1 to 7
        /// return : concentration value
        /// </summary>
        public override double LoadPlt_Const(Model model, int iParam)
        {
            // iParam picks the constituent; for tracers, chemicals and sediments the result is the
            // mean over the classes. A switched-off module and iParam 4 both return 0.
            TimeConstantConcentrations conc = Options.ConstantConcentration;
            double cnt = 0;
            if (iParam == 1 && model.IsSalinityOn)
            {
                cnt = conc.Salinity;
            }
            else if (iParam == 2 && model.IsTemperatureOn)
            {
                cnt = conc.Temperature;
            }
            else if (iParam == 3 && model.TracerModule.Enabled)
            {
                if (conc.Tracers != null)
                {
                    for (int i = 0; i < model.TracerModule.ClassCount; i++)
                    {
                        cnt += conc.Tracers[i];
                    }
                    cnt /= model.TracerModule.ClassCount;
                }
            }
            else if (iParam == 4 && model.IsShellfishOn)
            {
            }
            else if (iParam == 5)
            {
                if (conc.Chemfate != null)
                {
                    for (int i = 0; i < model.ChemFate.ClassCount; i++)
                    {
                        cnt += conc.Chemfate[i];
                    }
                    cnt /= model.ChemFate.ClassCount;
                }
            }
            else if (iParam == 6)
            {
                if (conc.Chemfate != null)
                {
                    for (int i = 0; i < model.NSED; i++)
                    {
                        cnt += conc.CohesiveSediment[i];
                    }
                    cnt /= model.NSED;
                }
            }
            else if (iParam == 7)
            {
                if (conc.Chemfate != null)
                {
                    for (int i = 0; i < model.NSND; i++)
                    {
                        cnt += conc.NonCohesiveSediment[i];
                    }
                    cnt /= model.NSND;
                }
            }
            return cnt;
        }


        /// <summary>
        /// Gets the flow data defined for the cells.
        /// </summary>
        public double[][] GetFlowData(Model model)
        {
            var bcCells = Cells.Count;
            var flowData = new double[bcCells][];
            int K;
            var i = 0;

            foreach (var bcCell in Cells)
            {
                // Cells without a valid series keep a null row, and rows stay in cell order so
                // GetFlow can index them by cell position.
                var quseid = bcCell.Options.FlowSeriesId - 1;
                if (quseid >= 0 && quseid < model.QSER?.Count)
                {
                    var rcount = model.QSER[quseid].RowCnt;
                    flowData[i] = new double[rcount];
                    for (var rc = 0; rc < rcount; rc++)
                    {
                        flowData[i][rc] = 0.0d;
                        // K entries select layers: 0 adds all layers, 1 to KC adds that one layer
                        // (1-based), and other values add nothing. Example: K = {2, 3} adds
                        // Values[rc,1] and Values[rc,2]. With no K list, all layers are summed.
                        if (bcCell.K != null && bcCell.K.Length >= 1)
                        {
                            for (var l = 0; l < bcCell.K.Length; l++)
                            {
                                K = bcCell.K[l];
                                if (K == 0)
                                {
                                    for (var k = 0; k < model.Grid.KC; k++)
                                    {
                                        flowData[i][rc] += model.QSER[quseid].Values[rc, k];
                                    }
                                }
                                else if (K > 0 && K <= model.Grid.KC)
                                {
                                    flowData[i][rc] += model.QSER[quseid].Values[rc, K - 1];
                                }
                            }
                        }
                        else
                        {
                            for (var k = 0; k < model.Grid.KC; k++)
                            {
                                flowData[i][rc] += model.QSER[quseid].Values[rc, k];
                            }
                        }
                    }
                }

                i++;
            }

            return flowData;
        }

        /// <summary>
        /// Gets the flow.
        /// </summary>
        /// <param name="qser">The qser.</param>
        /// <param name="flowvalue">The flowvalue.</param>
        /// <param name="blegacy">if set to <c>true</c> [blegacy].</param>
        /// <param name="Time1">The time1.</param>
        /// <param name="Time2">The time2.</param>
        public double GetFlow(FlowDataSeries qser, double[][] flowvalue, bool blegacy, double Time1, double Time2)
        {
            var flowValue = 0.0d;
            var t = 0.0;
            var h = 0.0d;
            var sum = 0.0d;

            // Without a series the result is a neutral 1.0 rather than a flow.
            if (qser == null) return 1.0d;
            var cell = 0;
            if (blegacy)
            {
                // Legacy mode integrates from Time1 to Time2 with the trapezoid rule, doubling the
                // 24 steps until a step is at most 0.5. Example: a span of 30 gives widths 1.25,
                // then 0.625, then 0.3125 with 96 steps.
                var tstep = 24;
                var d2 = (Time2 - Time1) / tstep;
                while (d2 > 0.5)
                {
                    tstep *= 2;
                    d2 = (Time2 - Time1) / tstep;
                }

                foreach (var bcCell in Cells)
                {
                    t = Time1;
                    sum = 0.0d;
                    var st1 = qser.FindSeriesIndex(0, t);
                    var st2 = 0;
                    var v = flowvalue[cell][st1];

                    for (var i = 0; i < tstep; i++)
                    {
                        t += d2;
                        // Record values are looked up at each step time, searching from the record
                        // found at Time1; each cell's integral is scaled by its flow fraction.
                        st2 = qser.FindSeriesIndex(st1, t);
                        h = flowvalue[cell][st2];
                        sum += ((v + h) / 2) * d2;
                        v = h;
                    }

                    cell++;
                    flowValue += (sum * bcCell.Options.FlowFraction);
                }
            }
            else
            {
                cell = 0;
                foreach (var bcCell in Cells)
                {
                    t = Time1;
                    var st1 = qser.FindSeriesIndex(0, t);
                    // Non-legacy mode returns the rate at Time1 times each fraction, while legacy
                    // mode returns an integral over time.
                    flowValue += flowvalue[cell][st1] * bcCell.Options.FlowFraction;
                    cell++;
                }
            }

            return flowValue;
        }

        /// <summary>
        /// Find the WQ series index 
        /// </summary>
        public bool FindWQSeriesIndex(Model model, int WQSeriesIdx, out Profile_Construction psInfo)
        {
            var retVal = false;

            // WQSeriesIdx is stored 1-based, e.g. 0 becomes 1.
            psInfo = new Profile_Construction { WQSeriesIdx = WQSeriesIdx + 1 };

            if (Cells == null || model?.QSER == null || model.QSER.Count == 0)
            {
                return retVal;
            }

            // The group needs a positive eutrophication series index to report a flow series.
            if (Options == null || Options.SeriesIndices[SeriesKey.Eutrophication] <= 0) return false;

            foreach (var cell in Cells)
            {
                // Only the first cell can set FlowSeriesIdx, so the result is true only when that
                // cell names a valid series; nseries ends as the cell count.
                if (psInfo.nseries == 0 &&
                    MathHelpers.IsBetween(cell.Options.FlowSeriesId - 1, 0, model.QSER.Count))
                {
                    psInfo.FlowSeriesIdx = cell.Options.FlowSeriesId;
                    retVal = true;
                }

                psInfo.nseries++;
            }

            return retVal;
        }



        /// <summary>
        /// Each cell adds the group concentration times its own constant rate, which equals
        /// concentration times the summed rate.
        /// </summary>
        protected override float GetConstantSalinity() => Cells.Sum(cell => Options.ConstantConcentration.Salinity * cell.Options.ConstantFlowRate);

        /// <summary>
        /// All tracer classes are summed before weighting. Example: tracers 1 and 2 with rates 3
        /// and 5 give 3 × 8 = 24.
        /// </summary>
        protected override float GetConstantDye()
        {
            int nDye = Model.TracerModule.ClassCount;
            return Cells.Sum(cell =>
            {
                var sum = 0f;
                for (var c = 0; c < nDye; c++)
                    sum += Options.ConstantConcentration.Tracers[c];

                return sum * cell.Options.ConstantFlowRate;
            });
        }

        protected override float GetConstantSED() => Cells.Sum(cell =>
        {
            var sum = 0f;
            for (var c = 0; c < Model.NSED; c++)
                sum += Options.ConstantConcentration.CohesiveSediment[c];

            return sum * cell.Options.ConstantFlowRate;
        });
        protected override float GetConstantSND() => Cells.Sum(cell =>
        {
            var sum = 0f;
            // Sand classes stop at whichever is smaller: NSND or the length of the array.
            for (var c = 0; c < Model.NSND && c < Options.ConstantConcentration.NonCohesiveSediment.Count(); c++)
                sum += Options.ConstantConcentration.NonCohesiveSediment[c];

            return sum * cell.Options.ConstantFlowRate;
        });
        protected override float GetConstantTOX() => Cells.Sum(cell =>
        {
            var sum = 0f;
            for (var c = 0; c < Model.ChemFate.ClassCount; c++)
                sum += Options.ConstantConcentration.Chemfate[c];

            return sum * cell.Options.ConstantFlowRate;
        });

        protected override float SumConstant() => Cells.Sum(cell => cell.Options.ConstantFlowRate);

        /// <summary>
        /// True when any cell names a series id from 1 up to the psbc time series count.
        /// </summary>
        protected override bool IsQSERUsed() => Cells.Any(cell => cell.Options.FlowSeriesId > 0 && cell.Options.FlowSeriesId <= Model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries);
    }
}
