/*
 * Boundary group for hydraulic-structure cells that keeps its settings in a StructureBoundaryGroup
 * options object and wraps each options cell in a BcStructCell. Besides construction, cloning,
 * repository deletion and merging, it writes cell lists and report rows for flow control type,
 * time control series or rule, flow multiplier and navigation lock. Its flow methods find each
 * cell's FLOWTABLE entry by TableControlId, turn a level into a head, interpolate per-layer
 * discharge from the table and scale it by cell size. ProcessFlowTableGroup scans the primary
 * table to widen caller-held head ranges and sets a step width.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class StructureBcGroup : BoundaryGroup<BcStructCell>, IBoundaryGroupWithOptions<StructureBoundaryGroup>, ICleanable<StructureBcGroup>, IBoundaryGroup
    {
        #region properties
        /// <summary>
        /// TableControlId of the first cell, or 0 for an empty group; 0 makes ProcessFlowTableGroup
        /// return invalid.
        /// </summary>
        public int PrimaryId => Cells.FirstOrDefault()?.Options.TableControlId ?? 0;
        #endregion

        #region IBoundaryGroupWithOptions<StructureBoundaryGroup> Implementation
        public StructureBoundaryGroup Options { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// New list of each cell's options object in cell order; Clone stores it back into
        /// Options.GroupCells.
        /// </summary>
        public List<StructureBoundaryCell> GetGroupCells()
        {
            return Cells.Select(c => c.Options).ToList();
        }
        #endregion

        #region constructors
        public StructureBcGroup(Model model, int idx)
            : base(model, idx)
        {
            // WQN is NWQV when water quality is on and 0 otherwise; the concentration arrays are
            // sized from it together with the tracer count, NSED, NSND and the ChemFate class
            // count.
            int WQN = model.IsWaterQualityOn ? model.WQModule.NWQV : 0;
            Type = BoundaryType.Structure;

            if (Options == null)
                Options = new StructureBoundaryGroup();

            Options.ConstantConcentration.ResizeArrays(model.TracerModule.ClassCount, model.NSED, model.NSND, model.ChemFate.ClassCount, WQN);

            // An unnamed group gets "Struct_" plus its index, so index 4 gives "Struct_4".
            if (Options.Name == null || Options.Name == "")
                Options.Name = "Struct_" + idx.ToString();
        }

        /// <summary>
        /// Runs the basic constructor, then replaces its default options with the given object and
        /// wraps each of its GroupCells in a BcStructCell that belongs to this group.
        /// </summary>
        public StructureBcGroup(Model model, int idx, StructureBoundaryGroup options)
            : this(model, idx)
        {
            Options = options;

            if (options.GroupCells != null)
                foreach (var cell in options.GroupCells)
                    Cells.Add(new BcStructCell(model, cell, this));
        }
        #endregion

        #region BcGroup Implementation
        public override string Name
        {
            get => Options.Name;
            set => Options.Name = value;
        }

        public void CloneOption(IBaseBoundaryGroup options)
        {
            // SeriesIndices is deep-cloned and the constant concentrations are copied through
            // ConstantConcentration.Clone into this group's options.
            Options.SeriesIndices = options.SeriesIndices.DeepClone();
            Options.ConstantConcentration.Clone(options.ConstantConcentration);
        }

        /// <summary>
        /// Copies from cloned options, drops the cells the constructor wrapped, applies CloneBaseTo
        /// and the option copy, then points every resulting cell's Group at the copy and rebuilds
        /// GroupCells so the options and cells agree.
        /// </summary>
        public object Clone()
        {
            var newBCG = new StructureBcGroup(Model, Index, Options.Clone());
            newBCG.Cells.Clear();

            CloneBaseTo(newBCG);
            newBCG.CloneOption(Options);

            foreach (var cell in newBCG.Cells)
                cell.Group = newBCG;

            newBCG.Options.GroupCells = newBCG.GetGroupCells();
            return newBCG;
        }

        public void DeleteBCSandSeries(Model model)
        {
            // Matches by Index; if no entry matches, FindIndex gives -1 and RemoveAt throws.
            model.BoundaryConditionRepository.BcGroupStruct.RemoveAt(model.BoundaryConditionRepository.BcGroupStruct.FindIndex(item => item.Index.Equals(Index))
                );
        }

        public override void DeleteBCSandSeries(Model model, bool forced = false)
        {
            DeleteBCSandSeries(model);
            base.DeleteBCSandSeries(model, forced);
        }

        public override List<Polyline3D> Location(Grid grid)
        {
            return BuildPerCellPolylines(grid, Color.Black);
        }

        /// <summary>
        /// The stored code is what GetBC_HS_Flow later uses to scale flow by DY, DX, their sum or
        /// their product.
        /// </summary>
        protected override void ApplyFlowMultiplier(int val) => Options.FlowMultiplier = val;

        protected override void WriteCellSpecificData(IniFile fi, string subSection,
            BoundaryCell cell, int k, IBaseBoundaryGroup options)
        {
            var structCell = (BcStructCell)cell;
            // Four space-separated numbers: the cell's column and row, then the downstream column
            // and row, e.g. "12 30 13 30".
            var line = $"{structCell.Options.column_idx} {structCell.Options.row_idx} {structCell.Options.Downstream.Column} {structCell.Options.Downstream.Row}";
            fi.WriteString(subSection, $"Cell_{k}", line);
        }

        protected override bool HasConstituentReports => false;

        protected override (double, double, IBaseBoundaryGroup, TimeConstantConcentrations) WriteBCGroupTimeSeriesInfo(StringWriter sw)
        {
            double startTime = 0, endTime = 0;
            // Options are read through the first cell's group, so an empty group throws here.
            var groupOpts = ((StructureBcGroup)Cells[0].Group).Options;
            var tsControl = (ControlType)groupOpts.TimeControl.Type;
            var flowType = (FlowControlType)groupOpts.Option;

            Report.WriteTableRow(sw, "Flow Control Type", flowType.GetDescription(), false);

            Report.WriteTableRow(sw, "Time Control", ((ControlType)groupOpts.TimeControl.Type).GetDescription(), true);

            if (IsTimeSeriesControl(tsControl))
            {
                var controlSeries = GetTimeControlSeries(groupOpts.TimeControl.DataIndex);
                Report.WriteTableRow(sw, "Control Time Series", controlSeries?.Name ?? Constants.NONE_SERIES_NAME, true);
                // A missing series or an empty time array leaves both returned times at 0.
                if (controlSeries?.Times != null && controlSeries.Times.Length > 0)
                {
                    startTime = controlSeries.Times[0];
                    endTime = controlSeries.Times[controlSeries.Times.Length - 1];
                }
            }
            else if (IsRuleControl(tsControl))
            {
                Report.WriteTableRow(sw, "Control Rule", GetTimeControlRuleName(groupOpts.TimeControl.DataIndex), true);
            }

            // The flow multiplier row is left out for culverts, sluice gates, weirs and orifices.
            if (flowType != FlowControlType.Culvert && flowType != FlowControlType.SluiceGate && 
                flowType != FlowControlType.Weir && flowType != FlowControlType.Orifice)
                Report.WriteTableRow(sw, "Flow Multiplier", ((BoundaryFlowMultiplier)groupOpts.FlowMultiplier).GetDescription(), false);

            WriteNavigationLockInfo(sw, flowType, groupOpts);

            // Returns the control series' first and last times, these options, and no
            // time-constant concentrations.
            return (startTime, endTime, Options, null);
        }

        private static bool IsTimeSeriesControl(ControlType controlType) =>
            controlType == ControlType.TimeSeriesLinear || controlType == ControlType.TimeSeriesBlock;

        private ControlDataSeries GetTimeControlSeries(int dataIndex)
        {
            // DataIndex is 1-based: 1 maps to QCTLSER[0], while 0, negative or too-large values,
            // or a missing list, give null.
            if (Model?.QCTLSER == null || dataIndex < 1 || dataIndex > Model.QCTLSER.Count)
                return null;
            return Model.QCTLSER[dataIndex - 1];
        }

        private static bool IsRuleControl(ControlType controlType) =>
            controlType == ControlType.Upstream || controlType == ControlType.Difference;

        private string GetTimeControlRuleName(int dataIndex)
        {
            // Same 1-based lookup into QCTRULES; an out-of-range index, a null entry or a blank
            // name all give the none name.
            if (Model?.QCTRULES == null || dataIndex < 1 || dataIndex > Model.QCTRULES.Count)
                return Constants.NONE_SERIES_NAME;
            var name = Model.QCTRULES[dataIndex - 1]?.Name;
            return string.IsNullOrWhiteSpace(name) ? Constants.NONE_SERIES_NAME : name;
        }

        /// <summary>
        /// Writes rows only for lock groups that have lock settings: a single row when dynamic
        /// flows are off, otherwise also the transition time to one decimal (90 gives "90.0 s") and
        /// the withdrawal/return group name.
        /// </summary>
        private void WriteNavigationLockInfo(StringWriter sw, FlowControlType flowType, StructureBoundaryGroup groupOptions)
        {
            if (flowType != FlowControlType.Lock)
                return;

            NavigationLock nl = groupOptions.NavigationLock;
            if (nl == null)
                return;

            if (!nl.UseDynamicFlows)
            {
                Report.WriteTableRow(sw, "Navigation Lock Filling/Draining", "Dynamic Flows Not Used", true);
                return;
            }

            Report.WriteTableRow(sw, "Navigation Lock Filling/Draining", "Use Dynamic Flows", true);
            Report.WriteTableRow(sw, "Time to Fill/Drain the Lock", $"{nl.TransitionTime:F1} s", true);
            Report.WriteTableRow(sw, "Withdrawal/Return Group for Filling/Emptying",
                GetLockWRGroupName(nl.WithdrawalReturnSeriesId), true);
        }

        private string GetLockWRGroupName(int id)
        {
            // id is compared with each withdrawal/return group's Index, not used as a position; 0
            // or less gives the none name, and an unmatched 7 gives "7 - Not Found".
            if (id <= 0)
                return Constants.NONE_SERIES_NAME;

            var wrGroup = Model.BoundaryConditionRepository?.BcGroupWR?
                .FirstOrDefault(g => g.Index == id);

            return wrGroup != null ? wrGroup.Options.Name : id + " - Not Found";
        }


        public void CleanUpBC(StructureBcGroup group)
        {
            // Merges only a group with the same Index, moving its cells into this one and leaving
            // it empty.
            if (Index == group.Index)
            {
                Cells.AddRange(group.Cells);
                group.Cells.Clear();
            }
        }

        public System.Collections.IList GetBoundaryCells() => GetGroupCells();
        #endregion
        #region RELATED SERIES IN FRAME

        #region Set

        #endregion

        #region Get
        public override void Remove(int col, int row)
        {
            // Does nothing unless FindBcCell finds a cell at col, row and that cell is a
            // BcStructCell.
            BoundaryCell cellData = FindBcCell(col, row);
            if (cellData == null)
                return;

            var bcCell = cellData as BcStructCell;
            if (bcCell == null)
                return;

            Cells.Remove(bcCell);
        }

        public StructureBcGroup FindBcGroupByName(BcStructCell bccell, string grpName)
        {
            foreach (BcStructCell c in Cells)
            {
                if (c.CheckCell(bccell))
                {
                    // && binds tighter than ||, so a group named "Struct_3" or "" matches any
                    // grpName, while one named "Dam" matches only "Dam"; any cell passing
                    // CheckCell is enough.
                    if (Options.Name == grpName || Options.Name != null && (Options.Name.Contains("Struct_") || Options.Name == ""))
                        return this;
                }
            }
            return null;
        }

        public override void UpdateICSERGroup(int sertype, int idx)
        {
            if (this == null)
                return;

            // Concentration series types pass SeriesIndices and idx to DeleteEachSerieTypeInGroup;
            // sertype 13 sets each cell's TableControlId to RenumberSeriesId's result.
            var concKey = BoundaryGroupBase.ConcentrationSeriesKey(sertype);
            if (concKey is SeriesKey concentrationKey)
                DeleteEachSerieTypeInGroup(concentrationKey, Options.SeriesIndices, idx);

            foreach (var bcCell in Cells)
            {

                if (sertype == 13)
                    bcCell.Options.TableControlId = BoundaryGroupBase.RenumberSeriesId(bcCell.Options.TableControlId, idx);
            }
        }

        // gives total flow thru structure
        // HS
        public double GetBC_HS_Flow(Model model, int bcIdx, double waterLevel, double HDP = -999)
        {
            // Here "flow" holds a head, not a discharge: the given level plus the table's
            // TimeOffset and the cell's upstream OffsetHead, with the cell's BELV added for
            // options other than -2, -1 and 3, then multiplied by ValueScale.
            double flow = 0;
            double wl = 0;

            wl = waterLevel;

            double totflow = 0;

            // bcIdx is a position in Cells; TableControlId is 1-based into FLOWTABLE, so 0 or a
            // value past the count throws.
            var bcCell = Cells[bcIdx];
            var cell = model.Grid.Cell(bcCell.Options.column_idx, bcCell.Options.row_idx);

            // For options -2, -1 and 3, a level below the wet depth returns zero flow.
            if (Options.Option == -2 || Options.Option == -1 || Options.Option == 3)
            {
                flow = wl
                    + model.FLOWTABLE[bcCell.Options.TableControlId - 1].TimeOffset
                    + bcCell.Options.Upstream.OffsetHead;
                if (wl < model.HydroModule.ControlData.WettingDrying.WetDepth)
                    return 0;
            }
            else
            {
                flow = wl
                    + cell.BELV
                    + model.FLOWTABLE[bcCell.Options.TableControlId - 1].TimeOffset
                    + bcCell.Options.Upstream.OffsetHead;
            }

            flow *= model.FLOWTABLE[bcCell.Options.TableControlId - 1].ValueScale;

            // A head below the first HU entry gives zero; tables with InType 2 or more skip
            // interpolation, so their sum stays 0.
            if (flow < model.FLOWTABLE[bcCell.Options.TableControlId - 1].HU[0])
            {
                return 0;
            }
            else if (model.FLOWTABLE[bcCell.Options.TableControlId - 1].InType < 2)
            {
                int newRow = 0;

                // Finds the first row from 1 whose HU exceeds the head, clamped to the last row,
                // so rows newRow-1 and newRow bracket it; for HU 0, 1, 2 and head 1.5, newRow is
                // 2. A single-row table makes the index -1 and throws.
                for (newRow = 1; newRow < model.FLOWTABLE[bcCell.Options.TableControlId - 1].RowCnt; newRow++)
                {// the first could not equal so start with the second
                    if (flow < model.FLOWTABLE[bcCell.Options.TableControlId - 1].HU[newRow])
                    {// the first place that larger than the actual level 
                        break;
                    }
                }

                // in first row, if < first row give first row number else the last one or one right bottom the actual level
                if (newRow >= model.FLOWTABLE[bcCell.Options.TableControlId - 1].RowCnt)
                    newRow = model.FLOWTABLE[bcCell.Options.TableControlId - 1].RowCnt - 1;
                // newRow must be < rowcnt: therefore in normal case the actual level is right top of the newRow-Position of the interpolitaion list

                for (int k = cell.KL - 1; k < model.Grid.KC; k++)
                {
                    // Each layer from KL-1 through KC-1 interpolates QCTL[layer, row, 0] between
                    // the two bracketing rows; negative layer values are clamped to 0 before
                    // summing.
                    double flowk = Interpolation1D.Interpolate_Linear(flow,
                        (double)model.FLOWTABLE[bcCell.Options.TableControlId - 1].HU[newRow - 1],
                        (double)model.FLOWTABLE[bcCell.Options.TableControlId - 1].QCTL[k, newRow - 1, 0],
                        (double)model.FLOWTABLE[bcCell.Options.TableControlId - 1].HU[newRow],
                        (double)model.FLOWTABLE[bcCell.Options.TableControlId - 1].QCTL[k, newRow, 0]);

                    if (flowk < 0)
                        flowk = 0;
                    flowk *= 1;
                    totflow += flowk;
                }
            }

            // Codes 1 to 4 scale by DY, DX, DX+DY or DX*DY, and any other code leaves the sum
            // unscaled; a sum of 0.5 with DX 10, DY 20 and code 3 gives 15.
            var opt = Options.FlowMultiplier;
            if (opt == 1)
                totflow = totflow * cell.DY;
            else if (opt == 2)
                totflow = totflow * cell.DX;
            else if (opt == 3)
                totflow = totflow * (cell.DX + cell.DY);
            else if (opt == 4)
                totflow = totflow * cell.DX * cell.DY;

            return totflow;
        }

        public double GetBCGrp_HS_Flow(Model model, double waterLevel, double HDP = -999)
        {
            double totflow = 0;
            double wl = 0;
            int i = 0;

            foreach (var cell in Cells)
            {
                var cellItem = model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                // Each cell gets the level minus its own BELV, so level 5 over BELV 2 passes 3;
                // GetBC_HS_Flow adds BELV back for options other than -2, -1 and 3.
                wl = waterLevel - cellItem.BELV;
                totflow = totflow + GetBC_HS_Flow(model, i, wl, HDP);
                i++;
            }

            return totflow;
        }

        /// <summary>
        /// parse FLOWTABLE for the boundary group
        /// </summary>
        public (bool isValid, string message) ProcessFlowTableGroup(Model model, ref double StartWL, ref double EndWL, ref double StartWL2, ref double EndWL2,
            ref float ElevMin, ref float ElevMin2, ref double dur)
        {
            // HU, HD and QCTL come only from the primary table, the first cell's TableControlId,
            // whatever ids other cells hold. The ref values are running minima and maxima that the
            // caller seeds and each cell can widen. An unusable model, table list or primary id
            // returns (false, "").
            bool hfm = false;
            if (model == null || PrimaryId <= 0 || model.FLOWTABLE == null || PrimaryId > model.FLOWTABLE.Count) 
            { 
                return (false, "");
            }
            var tinf = model.FLOWTABLE[PrimaryId - 1];
            foreach (var cell in Cells)
            {

                // A negative TableControlId stops the scan for this cell and every later one.
                if (cell.Options.TableControlId < 0)
                    break;

                var c = model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                
                // HFM data will have all zero, so dump it 
                double db = 0;
                // Sums QCTL over all layers row by row until the total is non-zero, leaving i one
                // past that row; if rows 0 and 1 are zero and row 2 is not, i ends at 3.
                int i = 0;
                do
                {
                    for (int j = 0; j < model.Grid.KC; j++)
                        db += tinf.QCTL[j, i, 0];
                    i++;
                } while (db == 0 && i < tinf.RowCnt);

                double d;
                if (db != 0)
                {
                    // Values are HU scaled by TimeScale minus TimeOffset. If the entry at i is
                    // below StartWL, StartWL moves to the row before the first non-zero row: for i
                    // of 3 it reads HU[1], and for i of 1 it reads HU[0].
                    d = tinf.HU[Math.Min(i, tinf.RowCnt - 1)] * tinf.TimeScale - tinf.TimeOffset;

                    if (d < StartWL)
                    {
                        if (i > 1)
                            i--;
                        
                        StartWL = tinf.HU[i - 1] * tinf.TimeScale - tinf.TimeOffset;
                        ElevMin = (float)Math.Min(ElevMin, c.BELV);
                    }
                    
                    // EndWL grows to the scaled last HU entry.
                    d = tinf.HU[tinf.HU.Length - 1] * tinf.TimeScale - tinf.TimeOffset;
                    EndWL = Math.Max(EndWL, d);
                    // A second range from HD is tracked only for options above -1 other than 3
                    // whose own table has InType 2 or more. i carries over from the HU step, so 3
                    // may become 2 there and 1 here, which reads HD[0].
                    if (Options.Option > -1 && Options.Option != 3 && c != null && model.FLOWTABLE[cell.Options.TableControlId - 1].InType >= 2)
                    {
                        d = tinf.HD[Math.Min(i, tinf.RowCnt - 1)] * tinf.TimeScale - tinf.TimeOffset;
                        if (d < StartWL2)
                        {
                            if (i > 1)
                                i--;
                            StartWL2 = tinf.HD[i - 1] * tinf.TimeScale - tinf.TimeOffset;
                            ElevMin2 = (float)Math.Min(ElevMin2, c.BELV);
                        }

                        d = tinf.HD[tinf.HU.Length - 1] * tinf.TimeScale - tinf.TimeOffset;
                        EndWL2 = Math.Max(EndWL2, d);
                    }
                }
                
                // With a non-zero TimeOffset the minimum elevations are capped by -TimeOffset and
                // -ValueOffset; otherwise by the cell's BELV.
                if (tinf.TimeOffset != 0)
                {
                    ElevMin = (float)Math.Min(ElevMin, -tinf.TimeOffset);
                    ElevMin2 = (float)Math.Min(ElevMin2, -tinf.ValueOffset);
                }
                else
                {
                    ElevMin = (float)Math.Min(ElevMin, c.BELV);
                    ElevMin2 = (float)Math.Min(ElevMin2, c.BELV);
                }

                if (tinf.InType > 1)
                    hfm = false;
            }

            // The head range is split into 99 steps, so 0 to 9.9 gives 0.1. An empty or reversed
            // range returns false with an error message.
            if (EndWL > StartWL)
            {
                hfm = true;
                // The step is written to the caller's dur.
                dur = (EndWL - StartWL) / 99;
                return (hfm, "");
            }
            {
                hfm = false;
                // The error names the primary table.
                return (hfm, "Error: Badly formatted Head Control BC: " + tinf.Name);
            }
        }
        #endregion
        #endregion
    }
}
