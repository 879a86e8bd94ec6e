/*
 * Manages a jet/plume boundary group: a list of BcJetPlumeCell entries plus one
 * JetPlumeBoundaryGroup that holds the group-level settings (flow and withdraw/return series ids,
 * constant flow, concentrations, multiplier). Cells reach those settings through c.Group.Options,
 * so a cell's Group must point at the group that owns it. GetBC_Flow turns the chosen series into
 * per-cell, per-layer inflows and adds the constant flow to the returned total. Deletion removes
 * the referenced series from the model lists and has AdjustOtherBC update other groups. The second
 * partial part sums constant loads, each weighted by the group constant flow and counted once per
 * cell.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static EVRALIX.Common.Numerics.Interpolation2D;
using static EVRALIX.Common.Numerics.MathHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public partial class JetPlumeBcGroup : BoundaryGroup<BcJetPlumeCell>, IBoundaryGroupWithOptions<JetPlumeBoundaryGroup>, ICleanable<JetPlumeBcGroup>, IBoundaryGroup
    {
        # region Properties -----------------------
        /// <summary>
        /// Series1 index (i.e. WRSER for WuithdrawReturn, QSER for FlowDataSeries)
        /// </summary>
        public int PrimaryId => Cells.FirstOrDefault()?.Group?.Options?.FlowSeriesId ?? 0;

        /// <summary>
        /// Series1 index (i.e. TSERC for salinity, TSERT for Tracer, etc.)
        /// </summary>
        public int SecondaryId => Cells.FirstOrDefault()?.Options.SecondaryId ?? 0;

        /// <summary>
        /// Group-level settings shared by every cell through c.Group.Options; Clone re-points cell
        /// groups so the clone reads its own copy.
        /// </summary>
        public JetPlumeBoundaryGroup Options { get; set; }

        #endregion

        #region Methods -------------------

        public List<JetPlumeBoundaryCell> GetGroupCells()
        {
            // Projects each cell's Options into a new list; the list is new but holds the same
            // option objects the cells use.
            return this.Cells.Select(c=>c.Options).ToList();
        }
        #endregion

        # region Constructors -----------------

        public JetPlumeBcGroup(Model model, int idx) : base(model, idx)
        {
            // Both counts are at least 1, so the concentration arrays keep one slot even with no
            // tracer classes or with water quality off.
            var nDye = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            var nWQ = model.IsWaterQualityOn ? model.WQModule.NWQV : 1;
            Type = BoundaryType.JetPlumeBC;
            this.Options ??= new JetPlumeBoundaryGroup();
            // Sizes the constant concentration arrays to the tracer, cohesive, non-cohesive,
            // chemical and water quality class counts of the model.
            this.Options.ConstantConcentration.ResizeArrays(nDye, model.NSED, model.NSND, model.ChemFate.ClassCount, nWQ);
            // An unnamed group gets a default name, e.g. idx 3 gives "Jetplume_3".
            if (this.Options.Name == null || this.Options.Name == "")
            {
                this.Options.Name = "Jetplume_" + idx.ToString();
            }
        }

        public JetPlumeBcGroup(Model model, int idx, JetPlumeBoundaryGroup options)
            : this(model, idx)
        {
            // The given options replace the defaults built by the chained constructor; a null
            // argument throws.
            Options = options ?? throw new ArgumentNullException(nameof(options));

            if (options.GroupCells != null)
            {
                // Builds one cell per stored option entry, each bound to this group.
                foreach (var c in options.GroupCells)
                {
                    Cells.Add(new BcJetPlumeCell(model, c, this));
                }
            }
        }

        #endregion

        # region Interfaces ------------------

        public override string Name
        {
            get { return Options.Name; }
            set { Options.Name = value; }
        }

        public void CloneOption(IBaseBoundaryGroup options)
        {
            // Series indices are copied through DeepClone, not assigned, and concentrations go
            // through their own Clone.
            this.Options.SeriesIndices = DeepCopyByExpressionTrees.DeepClone(options.SeriesIndices, null);
            this.Options.ConstantConcentration.Clone(options.ConstantConcentration);
        }

        public object Clone()
        {
            // Passing cloned options makes the constructor create cells from them; those are
            // cleared at once so that CloneBaseTo supplies the cells.
            var clone = new JetPlumeBcGroup(this.Model, Index, Options.Clone());
            clone.Cells.Clear();
            CloneBaseTo(clone);
            clone.CloneOption(Options);
            // JetPlumeType is not part of Options, so it is copied separately.
            clone.JetPlumeType = this.JetPlumeType;
            foreach (var c in clone.Cells)
            {
                // Without this the cloned cells would still read series ids and constant flow from
                // the source group's options.
                c.Group = clone;
            }
            // Rebuilds the stored cell list so the clone's options describe the clone's own cells.
            clone.Options.GroupCells = clone.GetGroupCells();
            return clone;
        }

        public IList GetBoundaryCells()
        {
            return GetGroupCells();
        }

        /// <summary>
        /// Splits totalFlow over the wet cells in proportion to depth times area, in two passes:
        /// the first sums the weights, the second assigns. Example: two wet cells of area 100 and
        /// depths 2 and 4 give depthAreaSum 600, so they get 1/3 and 2/3 of totalFlow.
        /// </summary>
        public void DistributeConstFlows(float totalFlow)
        {
            float depthAreaSum = 0f;
            float areaSum = 0f;
            // A cell counts as wet only when deeper than twice the wetting depth; other cells keep
            // their previous ConstantFlowPerCell.
            float minDepth = m_model.HydroModule.ControlData.WettingDrying.WetDepth * 2f;

            foreach (var c in Cells)
            {
                var cell = m_model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                if (cell != null && cell.Depth > minDepth)
                {
                    float area = cell.DX * cell.DY;
                    areaSum += area;
                    depthAreaSum += cell.Depth * area;
                }
            }

            // With no wet cell nothing is assigned, which also avoids dividing by a zero sum.
            if (areaSum <= 0f)
            {
                DialogService.Show("None of the boundary cells in the group are wet!  No assignments made.");
                return;
            }

            int count = 0;
            foreach (var c in Cells)
            {
                var cell = m_model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                if (cell != null && cell.Depth > minDepth)
                {
                    count++;
                    c.Options.ConstantFlowPerCell = totalFlow * cell.Depth * cell.DX * cell.DY / depthAreaSum;
                }
            }

            DialogService.Show($"Distributed {totalFlow} across {count} cells");
        }

        public void DeleteFlowDataSeriesInBCJetPlume(Model m_model)
        {
            // One flag per flow series; ids are 1-based, hence the -1 below.
            var used = new bool[m_model.QSER.Count];
            foreach (var c in Cells)
            {
                // Every cell reads the same group FlowSeriesId, so the loop marks that single id.
                if (MathHelpers.IsBetween(c.Group.Options.FlowSeriesId, 1, used.Length))
                {
                    used[c.Group.Options.FlowSeriesId - 1] = true;
                }
            }

            // Walks from the highest index down so each RemoveAt does not shift indices still to
            // be removed; after each removal other jet and flow groups are renumbered.
            for (int i = used.Length - 1; i >= 0; i--)
            {
                if (used[i])
                {
                    m_model.QSER.RemoveAt(i);
                    AdjustOtherBC(m_model, Type, i, DataSeriesType.Flow);
                    AdjustOtherBC(m_model, BoundaryType.FlowBC, i, DataSeriesType.Flow);
                }
            }
        }

        public void DeleteWRSeriesInBCJetPlume(Model m_model)
        {
            // Same scheme as the flow series, applied to the withdraw/return series list.
            var used = new bool[m_model.QWRSR.Count];
            foreach (var c in Cells)
            {
                if (MathHelpers.IsBetween(c.Group.Options.WRSeriesId, 1, used.Length))
                {
                    used[c.Group.Options.WRSeriesId - 1] = true;
                }
            }

            for (int i = used.Length - 1; i >= 0; i--)
            {
                if (used[i])
                {
                    m_model.QWRSR.RemoveAt(i);
                    AdjustOtherBC(m_model, Type, i, DataSeriesType.WithdrawReturn);
                    AdjustOtherBC(m_model, BoundaryType.WithdrawalReturnBC, i, DataSeriesType.WithdrawReturn);
                }
            }
        }

        public void DeleteBCSandSeries(Model model)
        {
            DeleteFlowDataSeriesInBCJetPlume(model);
            DeleteWRSeriesInBCJetPlume(model);
            // FindIndex gives -1 when this group's Index is not in BcGroupJet, and RemoveAt(-1)
            // throws, so the group must still be registered.
            model.BoundaryConditionRepository.BcGroupJet.RemoveAt(model.BoundaryConditionRepository.BcGroupJet.FindIndex(item => item.Index.Equals(Index)));
            DeleteConcentrationSeriesInGroup(model, Options.SeriesIndices);
        }

        public override void DeleteBCSandSeries(Model model, bool forced = false)
        {
            // Asks for confirmation unless forced; anything but Yes leaves the group and its
            // series untouched.
            if (!forced && ShowMessage(Options.Name) != DialogResult.Yes)
            {
                return;
            }

            DeleteBCSandSeries(model);
            base.DeleteBCSandSeries(model, forced);
        }

        /// <summary>
        /// Render the boundary location to the screen as lines.
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public override List<Polyline3D> Location(Grid grid)
        {
            return this.BuildPerCellPolylines(grid, System.Drawing.Color.Magenta);
        }

        protected override void WriteCellSpecificData(IniFile fi, string subSection, BoundaryCell cell, int k, IBaseBoundaryGroup options)
        {
            var c = (BcJetPlumeCell)cell;

            // Writes one key per cell, e.g. Cell_2 = "15 7" for column 15, row 7.
            fi.WriteString(subSection, $"Cell_{k}",
                $@"{c.Options.column_idx} {c.Options.row_idx}");
        }

        protected override (double, double, IBaseBoundaryGroup, TimeConstantConcentrations) WriteBCGroupTimeSeriesInfo(System.IO.StringWriter sw)
        {
            var timeBeg = 0.0;
            var timeEnd = 0.0;
            // Reads series ids from the first cell's group, so the group must hold at least one
            // cell.
            var cell = Cells[0];
            var qser = cell.Group.Options.FlowSeriesId - 1;
            var wrser = cell.Group.Options.WRSeriesId - 1;
            // The flow series takes priority; the withdraw/return series is used only when there
            // is no usable flow series.
            if (Model.QSER.Count > 0 && qser >= 0)
            {
                // An id past the end is clamped to the last series, e.g. FlowSeriesId 5 with 3
                // series reports series index 2.
                if (qser > Model.QSER.Count - 1)
                {
                    qser = Model.QSER.Count - 1;
                }

                Report.WriteTableRow(sw, "Point Source Table", Model.QSER[qser].Name, true);
                // The returned time range stays 0 to 0 when the series has no times.
                if (Model.QSER[qser].Times?.Length > 0)
                {
                    timeBeg = Model.QSER[qser].Times[0];
                    timeEnd = Model.QSER[qser].Times[Model.QSER[qser].Times.Length - 1];
                }
            }
            else if (Model.QWRSR.Count > 0 && wrser >= 0)
            {
                if (wrser > Model.QWRSR.Count - 1)
                {
                    wrser = Model.QWRSR.Count - 1;
                }

                Report.WriteTableRow(sw, "W/R Table", Model.QWRSR[wrser].Name, true);
                var series = Model.QWRSR[wrser];
                if (series?.Times != null && series.Times.Length > 0)
                {
                    timeBeg = series.Times[0];
                    timeEnd = series.Times[series.Times.Length - 1];
                }
            }

            // The flow shown is the group-level constant flow, printed with three decimals.
            var flow = cell?.Options != null ? cell.Group.Options.ConstantFlow : 0.0f;
            Report.WriteTableRow(sw, "Constant Flow", $"{flow:F3} m³/s", true);

            // No time-constant concentrations are returned for this group type.
            return (timeBeg, timeEnd, cell?.Group?.Options, null);
        }

        #endregion
        public void CleanUpBC(JetPlumeBcGroup group)
        {
            // Merges cells from another group with the same Index into this one and empties the
            // other group's list.
            if (this.Index == group.Index)
            {
                this.Cells.AddRange(group.Cells);
                group.Cells.Clear();
            }
        }

        public override void Remove(int col, int row)
        {
            // Only a cell of the jet/plume cell type is removed; a missing position is ignored.
            var cell = FindBcCell(col, row);
            if (cell != null)
            {
                if (cell is BcJetPlumeCell tmp)
                {
                    Cells.Remove(tmp);
                }
            }
        }

        public JetPlumeBcGroup FindBcGroupByName(BcJetPlumeCell bccell, string grpName)
        {
            foreach (var cell in Cells)
            {
                if (cell.Options.column_idx == bccell.Options.column_idx
                 && cell.Options.row_idx == bccell.Options.row_idx)
                {
                    // && binds tighter than ||, so the group matches when its name equals grpName,
                    // or when it is non-null and contains "Jet_" or is empty.
                    if (this.Options.Name == grpName || this.Options.Name != null && (this.Options.Name.Contains("Jet_") || this.Options.Name == ""))
                    {
                        return this;
                    }
                }
            }

            return null;
        }

        public override void UpdateICSERGroup(int sertype, int idx)
        {
            // Concentration series types are handled by the base class on the group's
            // SeriesIndices.
            if (BoundaryGroupBase.ConcentrationSeriesKey(sertype) is SeriesKey key)
            {
                base.DeleteEachSerieTypeInGroup(key, Options.SeriesIndices, idx);
            }
            // Type 0 is the flow series; the group id passes through RenumberSeriesId for the
            // deleted index.
            if (sertype == 0)
            {
               Options.FlowSeriesId = BoundaryGroupBase.RenumberSeriesId(Options.FlowSeriesId, idx);
            }
            // Type 9 updates the group withdraw/return id and each cell's SecondaryId.
            if (sertype == 9)
            {
                 Options.WRSeriesId = BoundaryGroupBase.RenumberSeriesId(Options.WRSeriesId, idx);
                foreach (var c in Cells)
                 {
                     c.Options.SecondaryId = BoundaryGroupBase.RenumberSeriesId(c.Options.SecondaryId, idx);
                 }
            }
        }

        /// <summary>
        /// Returns the total inflow of the group at time and fills Qk with one row per cell (in
        /// Cells order, indexed by m2) and one column per layer.
        /// </summary>
        public override double GetBC_Flow(Model model, double time, out double[][] Qk, int startIdx = 0, double HDP = -999)
           {
            double delqJet;
            double delSumqJet = 0.0;
            double rqsmul;
            double qJet;
            int k0;
            int m;
            int m2 = 0;
            int m3;
             var sumQin = 0.0;
            
            Qk = null;
            // Qk is rebuilt on every call, sized to the cell count by the layer count KC.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref Qk, this.CellCnt(), model.Grid.KC);

            foreach (var c in Cells)
            {
                delSumqJet = 0.0;
                Cell rWthdCell = model.Grid.Cell(c.Options.Withdrawal.Column, c.Options.Withdrawal.Row);
                // Layers are filled from the withdrawal cell's KL up to KC-1.
                k0 = rWthdCell.KL;

                // Series flow is read only when the group constant flow is positive; otherwise the
                // cell contributes just its constant flow.
                if (c.Group.Options.ConstantFlow > 0)
                {
                    // RQSMUL scales the series value using the withdrawal cell and the group
                    // FlowMultiplier.
                    rqsmul = RQSMUL(rWthdCell, this.Options.FlowMultiplier);

                    m = c.Group.Options.FlowSeriesId - 1;
                    // A flow series id in range is used; any other id falls back to the
                    // withdraw/return series.
                    if (m >= 0 && m <= model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries)
                    {

                        var series = model.QSER[m];
                        // Finds the first record pair whose later time is at or after the requested
                        // time and interpolates between the two records. The index found is carried
                        // on to the following cells as their starting point.
                        for (var n = startIdx; n < series.Times.Length - 1; n++)
                        {
                            if (time <= series.Times[n + 1])
                            {

                                for (m3 = k0; m3 < model.Grid.KC; m3++)
                                {
                                    delqJet = Interpolate_Linear(time, series.Times[n], series.Values[n, m3], series.Times[n + 1], series.Values[n + 1, m3]);
                                    delqJet *= rqsmul;
                                    delSumqJet += delqJet;
                                    Qk[m2][m3] += delqJet;
                                }

                                // Later cells start their search from this record, so times must
                                // be searched in increasing order across cells.
                                startIdx = n;
                                break;
                            }
                        }
                    }
                    else
                    {
                        m = c.Group.Options.WRSeriesId - 1;
                        WithdrawlReturnDataSeries wrQser = null;
                        if (m >= 0 && m <= model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries)
                        {
                            wrQser = model.QWRSR[m];
                        }

                        if (wrQser == null)
                        {
                            // Returns the total so far; the Qk rows of the remaining cells get no
                            // series flow.
                            return sumQin;
                        }

                        for (var n = startIdx; n < wrQser.Times.Length - 1; n++)
                        {
                            if (time <= wrQser.Times[n + 1])
                            {
                                for (m3 = k0; m3 < model.Grid.KC; m3++)
                                {
                                    // The withdraw/return series has one value column, so column 0
                                    // is used for every layer. Example: values 2 and 4 at times 0
                                    // and 10 give 3 at time 5, then times rqsmul.
                                    delqJet = Interpolate_Linear(time, wrQser.Times[n], wrQser.Values[n, 0], wrQser.Times[n + 1], wrQser.Values[n + 1, 0]);
                                    delqJet *= rqsmul;
                                    delSumqJet += delqJet;
                                    Qk[m2][m3] += delqJet;
                                }

                                startIdx = n;
                                break;
                            }
                        }
                    }
                }

                // The constant flow is added to the total but not spread into the Qk layers.
                delSumqJet += c.Group.Options.ConstantFlow;
                sumQin += delSumqJet;
                m2++;
              }
            return sumQin;
        }

        /// <summary>
        /// Adds the group constant flow once per cell, so n cells give n times that flow.
        /// </summary>
        public float GetConstantFlowAndSetLayers(Model model, out bool[] isLayers, out bool isShowC)
        {
            float cqs = 0f;
            var ksc = model.Grid.KC;
            isLayers = new bool[ksc];
            isShowC = false;

            foreach (var c in Cells)
            {
                cqs += (float)c.Group.Options.ConstantFlow;
                // isShowC turns true once the running sum is positive.
                isShowC |= cqs > 0f;

                // Every layer is marked once any cell exists; an empty group returns 0 with all
                // layers false.
                for (int k = 0; k < ksc; k++)
                {
                    isLayers[k] = true;
                }
            }
            return cqs;
        }

        public float GetFlowValue(Model model, FlowDataSeries qser, int i)
        {
            float cqs = 0f;
            foreach (var c in Cells)
            {
                // Each pass overwrites cqs, so the result is qser.Values[i, ColCnt-1] when there
                // are cells and columns, else 0.
                for (int k = 0; k < qser.ColCnt; k++)
                {
                    cqs = qser.Values[i, k];
                }
            }
            return cqs;
        }

        public float GetFlowValueAndSetLayers(Model model, FlowDataSeries qser, int i, out bool[] isLayers)
        {
            var ksc = model.Grid.KC;
            isLayers = new bool[ksc];
            float cqs = 0f;
            foreach (var c in Cells)
            {
                var cell = model.Grid.Cell(c.Options.column_idx, c.Options.row_idx);
                // Scales by the cell's own location, not its withdrawal cell as in GetBC_Flow.
                var rqsmul = RQSMUL(cell, Options.FlowMultiplier);

                for (int k = 0; k < ksc; k++)
                {
                    cqs += rqsmul * qser.Values[i, k];
                    // A layer is marked when record i has a positive value in that column.
                    if (!isLayers[k] && qser.Values[i, k] > 0f)
                    {
                        isLayers[k] = true;
                    }
                }
            }
            return cqs;
        }

        /// <summary>
        /// Collects, from time1 onward, the next series time at or after timenext each pass.
        /// Example: times 0, 10, 20 with time1 0 and time2 20 return [0, 0, 10, 20] with nUnique 4.
        /// </summary>
        public List<double> GetUniqueTimes(Model model, double time1, double time2, out int nUnique)
        {
            int n;
            int krs = -1;
            int ks = 0;
            nUnique = 1;
            double timenext = time1;
            double tmin = 0.0;
            double prevt = -1.0;
            List<double> t = new List<double>();
            t.Add(time1);
            do
            {
                ks = 0;
                krs = -1;
                foreach (var c in Cells)
                {
                    n = c.Group.Options.FlowSeriesId - 1;
                    // krs skips a series already scanned by the previous cell; with all cells
                    // sharing the group id, each pass scans one series.
                    if (n >= 0 && n < model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries && n != krs)
                    {
                        krs = n;
                        for (var i = 0; i < model.QSER[n].Times.Length; i++)
                        {
                            if (model.QSER[n].Times[i] >= timenext)
                            {
                                // Keeps the smallest qualifying time over all scanned series as
                                // tmin.
                                if (ks == 0)
                                {
                                    tmin = model.QSER[n].Times[i];
                                    ks = 1;
                                    break;
                                }
                                else if (tmin <= model.QSER[n].Times[i])
                                { break; }
                                else
                                {
                                    tmin = model.QSER[n].Times[i];
                                    break;
                                }
                            }
                        }
                    }
                }
                t.Add(tmin);
                // t.ElementAt(nUnique) is the entry just added; the tiny offset moves the search
                // past it.
                timenext = t.ElementAt(nUnique) + 0.0000001;

                // When no later time exists, tmin keeps its last value, timenext repeats and the
                // loop stops with nUnique decremented.
                if (timenext == prevt)
                { nUnique -= 1; break; }

                nUnique += 1;
                prevt = timenext;
            } while (timenext < time2);
            return t;
        }
    }

    #region // sum sal, dye, ssc, toxic, wq ------------------------------------------------
    public partial class JetPlumeBcGroup : BoundaryGroup<BcJetPlumeCell>, IBoundaryGroupWithOptions<JetPlumeBoundaryGroup>
    {
        protected override float GetConstantSalinity()
        {
            // Each cell adds salinity times group constant flow, e.g. 2 cells, salinity 30 and
            // flow 0.5 give 30.
            return (float)Cells.Sum(cell => Options.ConstantConcentration.Salinity * cell.Group.Options.ConstantFlow);
        }

        protected override float GetConstantDye()
        {
            // Uses the raw tracer class count, so with no tracer classes the sum is 0 even though
            // the array holds one slot.
            var nDye = this.Model.TracerModule.ClassCount;
            return (float)Cells.Sum(cell =>
            {
                float tmp = 0;
                for (int i = 0; i < nDye; i++)
                {
                    tmp += Options.ConstantConcentration.Tracers[i];
                }

                return tmp * cell.Group.Options.ConstantFlow;
            });
        }

        protected override float GetConstantSED()
        {
            return (float)Cells.Sum(cell =>
            {
                float tmp = 0;
                for (int i = 0; i < this.Model.NSED; i++)
                {
                    // Sums the cohesive classes for each cell, then weights by the group constant
                    // flow.
                    tmp += Options.ConstantConcentration.CohesiveSediment[i];
                }
                return tmp * cell.Group.Options.ConstantFlow;
            });
        }

        protected override float GetConstantTOX()
        {
            // Sums the chemical class concentrations per cell and multiplies by the group constant
            // flow.
            return (float)Cells.Sum(cell => cell.Group.Options.ConstantFlow *
                                             Enumerable.Range(0, this.Model.ChemFate.ClassCount).Sum(n => Options.ConstantConcentration.Chemfate[n]));
        }

        protected override float GetConstantSND()
        {
            return (float)Cells.Sum(cell =>
            {
                float tmp = 0;
                // Stops at the smaller of NSND and the array length, so a short array is not read
                // past its end.
                for (int i = 0; i < this.Model.NSND && i < Options.ConstantConcentration.NonCohesiveSediment.Count(); i++)
                {
                    tmp += Options.ConstantConcentration.NonCohesiveSediment[i];
                }

                return tmp * cell.Group.Options.ConstantFlow;
            });
        }

        protected override float SumConstant()
        {
            // Total constant inflow: group constant flow counted once per cell.
            return (float)Cells.Sum(cell => cell.Group.Options.ConstantFlow);
        }
        #endregion
    }
}
