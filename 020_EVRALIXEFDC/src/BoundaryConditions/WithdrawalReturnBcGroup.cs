/*
 * Manages a withdrawal/return boundary group: a list of BcWRPair cells, each linking a withdrawal
 * cell to a return cell, backed by a WRBoundaryGroup options object whose GroupCells holds the
 * pairs' option records. The constructors size the constant-concentration arrays from the model's
 * module counts and wrap each stored pair record in a BcWRPair that points back to the group.
 * Other members write per-pair INI data and report rows, remove the group from the repository's
 * BcGroupWR list, renumber series ids, and evaluate flows. For flow, each pair picks a series in
 * model.QWRSR by its 1-based FlowSeriesId, and GetBC_Flow, GetEffectiveFlowSeriesInfo and
 * GetUniqueTimes all read those same series.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FDataByKeys = System.Collections.Generic.Dictionary<EVRALIX.Common.Enums.SeriesKey, int>;
using Polyline3D = EVRALIX.Common.Geometry.Polyline3D;


namespace EVRALIX.EFDC.BoundaryConditions
{
    public class WithdrawalReturnBcGroup : BoundaryGroup<BcWRPair>, IBoundaryGroupWithOptions<WRBoundaryGroup>, IBoundaryGroup, 
                                            IOptionsData<WRBoundaryGroup>, ICleanable<WithdrawalReturnBcGroup> 
    {
        public WRBoundaryGroup Options { get; set; }
        /// <summary>
        /// Flow series id of the first pair; FirstOrDefault yields null on an empty group, so the
        /// result falls back to 0.
        /// </summary>
        public int PrimaryId => Cells.FirstOrDefault()?.Options.FlowSeriesId ?? 0;
        /// <summary>
        /// Builds a new list, but its entries are the pairs' own option objects, so edits through
        /// the list reach the pairs.
        /// </summary>
        public List<WRBoundaryPair> GetGroupCells() => Cells.Select(c => c.Options).ToList();
        public WithdrawalReturnBcGroup(Model model, int idx) : base(model, idx)
        {
            // Falls back to 1 when no tracer classes are configured, so the concentration arrays
            // keep at least one tracer slot.
            int nc = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1; // number tracer classes including conservative
            int nq = model.IsWaterQualityOn ? model.WQModule.NWQV : 0;

            Type = BoundaryType.BC_WITHDRAWAL_RETURN;
            // Options has not been assigned yet on this path, so a default object is created here
            // before it is sized and named.
            Options ??= new WRBoundaryGroup();
            Options.ConstantConcentration.ResizeArrays(nc, model.NSED, model.NSND, model.ChemFate.ClassCount, nq);
            if (string.IsNullOrEmpty(Options.Name))
            {
                // Default name from the group index, e.g. idx 3 gives "WR_3"; FindBcGroupByName
                // treats any name containing "WR_" as a match.
                Options.Name = "WR_" + idx;
            }
        }
        public WithdrawalReturnBcGroup(Model model, int idx, WRBoundaryGroup options) : this(model, idx)
        {
            // The chained constructor has already sized and named a default object; that object is
            // discarded here, so the passed options are used exactly as given.
            Options = options ?? throw new ArgumentNullException(nameof(options));
            if (Options.GroupCells != null)
            {
                foreach (var wr in Options.GroupCells)
                {
                    // Each stored pair record gets a BcWRPair wrapper holding a back-reference to
                    // this group.
                    Cells.Add(new BcWRPair(model, wr, this));
                }
            }
        }

        public override string Name { get => Options.Name; set => Options.Name = value; }

        /// <summary>
        /// Deep-clones the series indices and copies the constant concentrations from any group
        /// options type, not just WR options.
        /// </summary>
        public void CloneOption(IBaseBoundaryGroup options)
        {
            Options.SeriesIndices = options.SeriesIndices.DeepClone();
            Options.ConstantConcentration.Clone(options.ConstantConcentration);
        }
        public object Clone()
        {
            // Passing cloned options makes the constructor build pairs from the cloned GroupCells;
            // these are cleared at once, before CloneBaseTo runs.
            var clone = new WithdrawalReturnBcGroup(Model, Index, Options.Clone());
            clone.Cells.Clear();
            CloneBaseTo(clone);
            clone.CloneOption(Options);
            // Every pair now in the clone's Cells is repointed at the clone, and GroupCells is
            // then rebuilt from those pairs so the clone's options and cells agree.
            foreach (var cell in clone.Cells)
            {
                cell.Group = clone;
            }

            clone.Options.GroupCells = clone.GetGroupCells();
            return clone;
        }

        /// <summary>
        /// Removes the first group in BcGroupWR whose Index equals this one; if none matches,
        /// FindIndex returns -1 and RemoveAt throws ArgumentOutOfRangeException.
        /// </summary>
        public void DeleteBCSandSeries(Model model)
        {
            model.BoundaryConditionRepository.BcGroupWR.RemoveAt(model.BoundaryConditionRepository.BcGroupWR.
                FindIndex(item => item.Index.Equals(Index)));
        }

        public override void DeleteBCSandSeries(Model model, bool forced = false)
        {
            if (!forced)
            {
                // Any answer other than Yes cancels the whole deletion, including the base step.
                if (ShowMessage(Options.Name) != DialogResult.Yes)
                {
                    return;
                }
            }
            // The group leaves the repository list before the base deletion runs.
            DeleteBCSandSeries(model);
            base.DeleteBCSandSeries(model, forced);
        }
        public override List<Polyline3D> Location(Grid grid)
        {
            return BuildPerCellPolylines(grid, Color.Red);
        }

        protected override void WriteCellSpecificData(IniFile fi, string subSection,
            BoundaryCell cell, int k, IBaseBoundaryGroup options) 
        {
            BcWRPair c = (BcWRPair)cell;
            // Space-separated withdrawal column, row and layer followed by return column and row,
            // e.g. "12 7 3 14 7"; no return layer is written.
            string name = $"{c.Options.Withdrawal.column_idx} {c.Options.Withdrawal.row_idx} {c.Options.Withdrawal.Layer} " +
             $"{c.Options.Return.column_idx} {c.Options.Return.row_idx}";
            fi.WriteString(subSection, $"Cell_{k}", name);
            // Key suffix k matches the Cell_k entry, so each pair's flow series id sits next to
            // its cell line.
            fi.WriteInteger(subSection, "SeriesQ_" + k.ToString(), c.Options.FlowSeriesId);
        }

        // WR-specific report overrides: no constituent reports, and a group-level section with
        // the flow-series table, the first pair's values and the momentum flux options.

        protected override bool HasConstituentReports => false;
        protected override string CellCountLabel => "Number of Cell Pairs";
        protected override string CellNounPlural => "pairs";

        /// <summary>
        /// Returns the flow series' first and last times, which stay 0 unless the control is
        /// TimeSeries and the summarized series has times, plus this group's Options and no
        /// constant concentrations.
        /// </summary>
        protected override (double, double, IBaseBoundaryGroup, TimeConstantConcentrations) WriteBCGroupTimeSeriesInfo(StringWriter sw)
        {
            double firstTime = 0, lastTime = 0;
            // Cells[0] needs at least one pair; an empty group throws here, before the later count
            // check is reached.
            BcWRPair firstPair = Cells[0];
            // The time control is taken from the first pair's group options and cast to
            // WRControlType to pick which rows follow.
            WRControlType control = (WRControlType)firstPair.Group.Options.TimeControl.Option;

            Report.WriteTableRow(sw, "Time Control", EnumHelper.GetDescription(control), true);

            if (control == WRControlType.TimeSeries)
            {
                // Summarize the W/R time-series assignments by flow-series id.
                CellSeriesSummary flow = SummarizeCellSeries(c => c.Options.FlowSeriesId,
                    id => GetFlowSeriesName(id), null);
                Report.WriteTableRow(sw, "W/R Table", flow.Description, true);
                Report.WriteTableRow(sw, "Constant Flow (1st pair)", $"{firstPair.Options.ConstantFlow:G6} m³/s", true);

                // Report the time span of the summarized flow series.
                WithdrawlReturnDataSeries flowSeries = GetFlowSeries(flow.SeriesId);
                if (flowSeries?.Times != null && flowSeries.Times.Length > 0)
                {
                    firstTime = flowSeries.Times[0];
                    lastTime = flowSeries.Times[^1];
                }
            }
            else if (control == WRControlType.Upstream || control == WRControlType.Difference)
            {
                // Upstream and Difference controls report a control rule, looked up by the 1-based
                // TimeControl.Index.
                Report.WriteTableRow(sw, "Control Rule", GetControlRuleName(firstPair.Group.Options.TimeControl.Index), true);
            }

            // Writes discharge-modifier rows only when at least one pair enables them.
            WriteDischargeModifierInfo(sw);

            // Momentum options are reported at the group level, from the first pair.
            if (Cells.Count > 0)
            {
                Report.WriteTableRow(sw, "Withdrawal Cell Momentum Options",
                    EnumHelper.GetDescription((WithdrawalCellMomentumOptions)firstPair.Options.Withdrawal.MomentumFluxOption), true);
                Report.WriteTableRow(sw, "Return Cell Momemtum Options",
                    EnumHelper.GetDescription((ReturnCellMomentumOptions)firstPair.Options.Return.MomentumFluxOption), true);
            }

            return (firstTime, lastTime, Options, null);
        }

        private void WriteDischargeModifierInfo(StringWriter sw)
        {
            // A pair with null DischargeModifiers counts as disabled.
            int enabledCount = Cells.Count(c => c.Options.DischargeModifiers?.Enable ?? false);
            if (enabledCount == 0)
            {
                return;
            }

            // Values are shown from the first enabled pair, which need not be Cells[0].
            DischargeModifiers modifiers = Cells
                .First(c => c.Options.DischargeModifiers?.Enable ?? false)
                .Options.DischargeModifiers;

            CellSeriesSummary modifierSeries = SummarizeCellSeries(
                c => c.Options.DischargeModifiers.FlowSeriesId,
                id => GetFlowSeriesName(id),
                c => c.Options.DischargeModifiers?.Enable ?? false);

            // E.g. 2 enabled pairs out of 5 gives "Used by 2 of 5 pairs"; 5 of 5 gives "Used".
            Report.WriteTableRow(sw, "Discharge Modifiers",
                enabledCount == Cells.Count ? "Used" : $"Used by {enabledCount} of {Cells.Count} pairs", true);
            Report.WriteTableRow(sw, "Discharge Modifier Table", modifierSeries.Description, true);
            Report.WriteTableRow(sw, "Discharge Modifier Constant Flow (1st pair)", $"{modifiers.ConstantFlow:G6} m³/s", true);
        }

        /// <summary>
        /// Maps a 1-based id to QWRSR, e.g. id 1 gives QWRSR[0]; returns null for 0, negative or
        /// too-large ids, or when the model or list is null.
        /// </summary>
        private WithdrawlReturnDataSeries GetFlowSeries(int flowSeriesId)
        {
            if (Model?.QWRSR == null || flowSeriesId < 1 || flowSeriesId > Model.QWRSR.Count)
            {
                return null;
            }

            return Model.QWRSR[flowSeriesId - 1];
        }

        private string GetFlowSeriesName(int flowSeriesId)
        {
            string name = GetFlowSeries(flowSeriesId)?.Name;
            // A missing series or a blank name is reported as Constants.NONE_SERIES_NAME.
            return string.IsNullOrWhiteSpace(name) ? Constants.NONE_SERIES_NAME : name;
        }

        private string GetControlRuleName(int index)
        {
            // Same 1-based lookup and fallback as the flow series name, applied to QCTRULES.
            if (Model?.QCTRULES == null || index < 1 || index > Model.QCTRULES.Count)
            {
                return Constants.NONE_SERIES_NAME;
            }

            string name = Model.QCTRULES[index - 1]?.Name;
            return string.IsNullOrWhiteSpace(name) ? Constants.NONE_SERIES_NAME : name;
        }
        public override void Remove(int col, int row)
        {
            BoundaryCell cell = FindBcCell(col, row); 
            // Only a BcWRPair is removed, and only from Cells; Options.GroupCells still holds its
            // record until it is rebuilt with GetGroupCells.
            if (cell is BcWRPair wrcell)
            {
                Cells.Remove(wrcell);
            }
        }
        public void CleanUpBC(WithdrawalReturnBcGroup group)
        {
            // Pairs move from the other group only when both share an Index; the moved pairs keep
            // their existing Group reference.
            if (Index == group.Index)
            {
                Cells.AddRange(group.Cells);
                group.Cells.Clear();
            }
        }
    
        /// <summary>
        /// Returns the pairs' option records, not the BcWRPair objects.
        /// </summary>
        public IList GetBoundaryCells() => GetGroupCells(); // The WR cells are the WR Boundary pairs
        /// <summary>
        /// Returns zero-based ids (Cell.ID - 1) of each pair's withdrawal cell; pairs whose
        /// withdrawal indices find no grid cell are skipped, so the array can be shorter than
        /// Cells, and return cells are not included.
        /// </summary>
        public override int[] GetBCCells(Model model)
        {
            List<int> ids = new List<int>();
            foreach (var pair in Cells)
            {
                Cell cell = model.Grid.Cell(pair.Options.Withdrawal.column_idx, pair.Options.Withdrawal.row_idx);
                if (cell != null)
                {
                    ids.Add(cell.ID - 1);
                }
            }
            return ids.ToArray();
        }

        public WithdrawalReturnBcGroup FindBcGroupByName(BcWRPair bccell, string grpName)
        {
            foreach (var cell in Cells)
            {
                // Pairs match on withdrawal and return column and row only; layers are ignored.
                if (cell.Options.Withdrawal.column_idx == bccell.Options.Withdrawal.column_idx && cell.Options.Withdrawal.row_idx == bccell.Options.Withdrawal.row_idx &&
                    cell.Options.Return.column_idx == bccell.Options.Return.column_idx && cell.Options.Return.row_idx == bccell.Options.Return.row_idx)
                {
                    // A matching pair returns this group if the name equals grpName or is a
                    // default-style name (contains "WR_" or is empty); otherwise the search goes
                    // on and ends in null.
                    if(Options.Name == grpName || (Options.Name != null && (Options.Name.Contains("WR_") || Options.Name == "" )))
                    {
                        return this;
                    }
                }
            }
            return null;
        }
        public float GetFlowValue(WithdrawlReturnDataSeries qwr, int i)
        {
            float flow = 0;
            foreach (var pair in this.Cells)
            {
                // Adds the series value at row i once per pair, so 3 pairs reading 2.5 return 7.5.
                flow += qwr.Values[i, 0];
            }
            return flow;
        }

        /// <summary>
        /// Sums the pairs' ConstantFlow as float; isShowC turns true once the running sum exceeds
        /// 0, e.g. flows -2 then 3 give sum 1 and true. When the group has at least one pair, every
        /// layer in isLayers is set true.
        /// </summary>
        public float GetConstantFlowAndSetLayers(Model model, out bool[] isLayers, out bool isShowC)
        {
            float  flow = 0;
            int kmax = model.Grid.KC; ;
            isLayers = new bool[kmax];
            isShowC = false;
            foreach (var pair in this.Cells)
            {
                flow = flow + (float)pair.Options.ConstantFlow;
                isShowC = isShowC || flow > 0;
                Cell cell = model.Grid.Cell(pair.Options.Withdrawal.column_idx, pair.Options.Withdrawal.row_idx);
                for (int k = 0; k < kmax; k++)
                {
                    isLayers[k] = true;
                }
            }
            return flow;
        }

        public override void UpdateICSERGroup(int sertype, int idx)
        {
            // A negative sertype leaves both the group series and the pair ids unchanged.
            if (sertype < 0 || this == null)
            {
                return;
            }
            SeriesKey key;
            // Only types that map to a concentration key clear that key's entries in the group's
            // SeriesIndices.
            if (BoundaryGroupBase.ConcentrationSeriesKey(sertype) is SeriesKey ck)
            {
                key = ck;
                DeleteEachSerieTypeInGroup(key, Options.SeriesIndices, idx);
            }

            foreach (var cell in Cells)
            {
                // For sertype 9, each pair's flow series ids are renumbered against idx.
                if (sertype == 9)
                {
                    RenumberWRSeries(cell.Options, idx);
                }
            }
        }

        public static void RenumberWRSeries(WRBoundaryPair pair, int idx)
        {
            pair.FlowSeriesId = BoundaryGroupBase.RenumberSeriesId(pair.FlowSeriesId, idx);
            // The discharge-modifier series id is renumbered only when the pair has modifiers.
            if (pair.DischargeModifiers is not null)
            {
                pair.DischargeModifiers.FlowSeriesId = BoundaryGroupBase.RenumberSeriesId(pair.DischargeModifiers.FlowSeriesId, idx);
            }
        }
        /// <summary>
        /// Fills Qk with one row per pair and one column per layer, and returns the summed flow of
        /// all pairs. Each pair puts its ConstantFlow plus the interpolated series value in its
        /// withdrawal layer only. E.g. times [0,10], values [0,100], time 4, constant 5, layer 2:
        /// linear interpolation gives 40, so Qk[m][1] is 45 and the pair adds 45 to the total.
        /// </summary>
        public override double GetBC_Flow(Model model, double time, out double[][] Qk, int startIdx = 0, double HDP = -999)
        {
            double flow;
            double flow2;
            double flow1 = 0;
            double QBCk2;
            QBCk2 = 0;
            int firstLayerIdx = 0; // first layer that has flow 
            int mIdx = 0;
            int firstIdx = startIdx;
            Qk = null;
            ArrayResize.Resize2D(ref Qk, this.CellCnt(), model.Grid.KC);

            foreach (var pair in this.Cells)
            {
                flow2 = 0;
                Cell cell = model.Grid.Cell(pair.Options.Withdrawal.column_idx, pair.Options.Withdrawal.row_idx); ;
                // Scale applied to each interpolated value; fixed at 1 here, so flows are used as
                // interpolated.
                double ZSKNV = 1;

                // FlowSeriesId is 1-based; an id of 0 or less gives a negative index and is
                // treated as having no series.
                int idx = pair.Options.FlowSeriesId - 1;
                if (idx >= model.QWRSR.Count)
                {
                    idx = -1; // -1 indicates that there is no withdrawl return boundary series. 
                }
                for (int k = 0; k < model.Grid.KC; k++)
                {
                    // Layer is 1-based; if it lies outside 1..KC the row stays unset and no series
                    // value is added, but the constant flow still counts in the returned total.
                    if (pair.Options.Withdrawal.Layer - 1 == k)
                    {
                        Qk[mIdx][k] = pair.Options.ConstantFlow;
                    }
                }
                if (idx >= 0)
                {
                    WithdrawlReturnDataSeries qwr = model.QWRSR[idx];
                    // Scans from firstIdx for the first interval whose end time is at or after
                    // time; a time past the last series time matches no interval and adds only the
                    // constant flow.
                    for (int i = firstIdx; i < qwr.Times.Length - 1; i++)
                    {
                        if (time <= qwr.Times[i + 1])
                        {
                            for (int k = firstLayerIdx; k < model.Grid.KC; k++)
                            {
                                if (pair.Options.Withdrawal.Layer - 1 == k)
                                {
                                    flow = Interpolation2D.Interpolate_Linear(time, qwr.Times[i], qwr.Values[i, 0], qwr.Times[i + 1], qwr.Values[i + 1, 0]);
                                    flow = flow * ZSKNV;
                                    flow2 = flow2 + flow;
                                    Qk[mIdx][k] = Qk[mIdx][k] + flow;
                                }
                            }
                            startIdx = i;  // Optimization
                            break;
                        }
                    }
                }
                // The constant flow is added once per pair, on top of any series value.
                flow2 = flow2 + pair.Options.ConstantFlow;
                flow1 = flow1 + flow2;
                mIdx++;
            }
            return flow1;
        }

        /// <summary>
        /// Computes the effective flow-series info for this boundary group across its cells.
        /// </summary>
        public (int effectiveSeriesCount, int maxTimeCount, int maxFlowSeriesIndex,
                double initialTime1, double initialTime2) GetEffectiveFlowSeriesInfo(
            Model model, double initialTime1, double initialTime2)
        {
            // Per pair, a valid 0-based series index (below the JSON NumberOfTimeSeries) counts as
            // effective when it has at least 2 rows and differs from the previous valid pair's
            // index. Only consecutive repeats are skipped, so ids 1,1,2,1 count 3.
            // maxFlowSeriesIndex records the position of the pair with the most rows (the first
            // one on ties), not its series index.
            int effectiveSeriesCount = 0;
            int flowSeriesIndex = -1;
            int lastFlowSeriesIndex = -1;
            int maxTimeCount = 0;
            int maxFlowSeriesIndex = 0;
            int nAt = 0;
            double it1 = initialTime1;
            double it2 = initialTime2;
            foreach (var pair in this.Cells)
            {
                flowSeriesIndex = pair.Options.FlowSeriesId - 1;
                if (flowSeriesIndex >= 0 && flowSeriesIndex < model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries)
                {
                    if (model.QWRSR[flowSeriesIndex].RowCnt >= 2)
                    {
                        if (lastFlowSeriesIndex != flowSeriesIndex)
                        {
                            effectiveSeriesCount = effectiveSeriesCount + 1;
                        }
                    }
                    if (maxTimeCount < model.QWRSR[flowSeriesIndex].RowCnt)
                    {
                        maxTimeCount = model.QWRSR[flowSeriesIndex].RowCnt;
                        maxFlowSeriesIndex = nAt;
                    }
                    lastFlowSeriesIndex = flowSeriesIndex;
                    // The incoming window is only widened, to the earliest first time and the
                    // latest last time of the series used.
                    it1 = Math.Min(it1, model.QWRSR[flowSeriesIndex].Times[0]);
                    it2 = Math.Max(it2, model.QWRSR[flowSeriesIndex].Times.Last());
                    // A valid pair with positive constant flow makes the count at least 1 even
                    // when no series has 2 rows.
                    if (effectiveSeriesCount == 0 && pair.Options.ConstantFlow > 0)
                    {
                        effectiveSeriesCount = 1;
                    }
                }
                nAt = nAt + 1;
            }
            return (effectiveSeriesCount, maxTimeCount, maxFlowSeriesIndex, it1, it2);
        }

        /// <summary>
        /// Returns the sorted unique union of time stamps across all WR flow series
        /// in this boundary group within the given time window, capped at time2.
        /// </summary>
        public List<double> GetUniqueTimes(Model model, double time1, double time2, out int nUnique)
        {
            // time1 is always the first entry, and nUnique counts only the entries added after it.
            List<double> ret = new List<double> { time1 };
            // Starting just past time1 keeps a series point lying exactly at time1 from being
            // added a second time.
            double t_off = time1 + 1e-7;  // offset so no data point is skipped
            double tmin = time1 - 0.00001;
            nUnique = 0;
            while (t_off < time2)
            {
                double dtmin = double.MaxValue;
                int lastIndex = -1;
                foreach (var pair in this.Cells)
                {
                    int flowSeriesIndex = pair.Options.FlowSeriesId - 1;
                    if (flowSeriesIndex >= 0 && flowSeriesIndex < model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries)
                    {
                        // Only a series repeated by the immediately preceding pair is skipped;
                        // lastIndex resets every pass.
                        if (flowSeriesIndex != lastIndex)
                        {
                            lastIndex = flowSeriesIndex;
                            var times = model.QWRSR[flowSeriesIndex].Times;
                            for (int i = 0; i < times.Length; i++)
                            {
                                // Takes the first time at or past t_off in each series, which
                                // assumes its Times are ascending.
                                if (times[i] >= t_off)
                                {
                                    dtmin = Math.Min(dtmin, times[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
                // Stops when no series has a later time or the found time repeats tmin; the time2
                // test applies only before each search, so the last added time can lie past time2.
                // E.g. time1 0, time2 10 and times [0,5,20] give [0,5,20] with nUnique 2.
                if (dtmin == double.MaxValue || Math.Abs(dtmin - tmin) < 1e-10) break;
                ret.Add(dtmin);
                ++nUnique;
                tmin = t_off = dtmin + 1e-7;  // jump past dtmin so next search finds the NEXT unique time, not this same one
            }
            return ret;
        }
    }
}
