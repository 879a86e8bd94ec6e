/*
 * Holds one open (water-level) boundary group: the group's Options (name, face, boundary-type
 * code, surface and bottom concentrations, concentration series ids) next to the BcLevelCell list
 * inherited from BoundaryGroup, where each cell carries 1-based ids into the model's level list
 * PSER and harmonic list HARSER. Deleting the group prunes the series its cells use from the
 * highest index down and calls AdjustOtherBC after each removal. Other members report the group as
 * table rows, merge its concentration series time spans into caller bounds, and compute the
 * boundary head as a level series value plus harmonic terms. It can also give cells without a
 * level series of their own one blended from their two nearest stationed neighbours. Generated
 * series are tagged with InterpolatedSeriesPrefix so a later run can reuse or remove them.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    #region Open Boundary Conditions
    /// <summary>
    /// Most members read Options without a null check, so both constructors make sure it is set
    /// before any cell is added.
    /// </summary>
    public class OpenBcGroup : BoundaryGroup<BcLevelCell>, IBoundaryGroupWithOptions<OpenBoundaryGroup>, ICleanable<OpenBcGroup>, IBoundaryGroup
    {
        // Identifies a level-series slot that was interpolated rather than supplied,
        // so a re-run never piles a fresh blend on top of an earlier one.
        public const string InterpolatedSeriesPrefix = "I:";

        /// <summary>
        /// Both ids come from the first cell only, and are 0 when there are no cells or Cells is
        /// null; other cells of the group may hold different ids.
        /// </summary>
        public int PrimaryId => this.Cells?.FirstOrDefault()?.Options.PrimaryId ?? 0;
        public int SecondaryId => this.Cells?.FirstOrDefault()?.Options.SecondaryId ?? 0;
        // BC values
        public OpenBoundaryGroup Options { get; set; }

        /// <summary>
        /// Builds a new list of each cell's OpenBoundaryCell record in cell order; Clone stores
        /// this list back into Options.GroupCells so the stored records match the live cells.
        /// </summary>
        public List<OpenBoundaryCell> GetGroupCells()
        {
            return Cells.Select(c => c.Options).ToList();
        }

        #region BoundaryGroup Members
        /// <summary>
        /// Unless forced, the deletion goes ahead only when the confirmation prompt for this
        /// group's name returns Yes; any other answer leaves the model unchanged.
        /// </summary>
        public override void DeleteBCSandSeries(Model model, bool forced = false)
        {
            if (!forced && ShowMessage(Options.Name) != System.Windows.Forms.DialogResult.Yes)
                return;

            // The one-argument overload prunes this group's series, removes the group from
            // BcGroupLevel and deletes its concentration series before the base class deletion
            // runs.
            DeleteBCSandSeries(model);
            base.DeleteBCSandSeries(model, forced);
        }
        public override List<Common.Geometry.Polyline3D> Location(Grid grid)
        {
            EVRALIX.Common.Geometry.SymbolStyle symbol;
            // North, East and South map to their own marker; every other face value, including one
            // outside the enum, is drawn with the West symbol.
            switch (Options.Face)
            {
                case FaceType.North:
                    symbol = Common.Geometry.SymbolStyle.North;
                    break;
                case FaceType.East:
                    symbol = Common.Geometry.SymbolStyle.East;
                    break;
                case FaceType.South:
                    symbol = Common.Geometry.SymbolStyle.South;
                    break;
                default:
                    symbol = Common.Geometry.SymbolStyle.West;
                    break;
            }
            return BuildMarkerPolyline(grid, symbol);
        }
        /// <summary>
        /// The stored value is read by WriteBCGroupTypeHeader as a boundary-type code, where 1 to 5
        /// have names and anything else is reported as the elevation, zero-tangential type.
        /// </summary>
        protected override void ApplyFlowMultiplier(int val)
        {
            //sets User defined value
            Options.FlowMultiplier = val;
        }
        protected override void WriteBCGroupTypeHeader(StringWriter sw)
        {
            //...Water or Solids
            Report.WriteTableRow(sw, "Boundary Orientation", Common.SystemHelpers.EnumHelper.GetDescription(Type), true);

            //...boundary options
            string description;
            // Example: a stored 0 (or 7, or -1) falls to the default and prints "Elevation
            // Specified, Zero Tangential"; only 1 to 5 get their own descriptions.
            switch (Options.FlowMultiplier)
            {
                case 1:
                    description = "Radiation Separation, Incoming Wave, Zero Tangential";
                    break;

                case 2:
                    description = "Radiation Separation, Incoming Wave, Free Tangential";
                    break;

                case 3:
                    description = "Elevation Specified, Free Tangential";
                    break;

                case 4:
                    description = "Radiation Separation, Anti-Reflection, Zero Tangential";
                    break;

                case 5:
                    description = "Radiation Separation, Anti-Reflection, Free Tangential";
                    break;
                default:
                    description = "Elevation Specified, Zero Tangential";
                    break;
            }

            Report.WriteTableRow(sw, "Boundary Type", description, true);

            //...Residual Flow Offset Method
            if (Options.FlowMultiplier == 4 || Options.FlowMultiplier == 5)
            {
                // The residual-flow row is written only for the anti-reflection codes 4 and 5.
                // Method 0 means no offset and 1 means the sum of non-OBC inflows; 2 and every
                // other value print the running-average description.
                switch (Options.ResidualFlowMethod)
                {
                    case 0:
                        description = "No Offset for Residual Flows";
                        break;

                    case 1:
                        description = "Residual Flows Based on Sum of All non-OBC Inflows";
                        break;

                    default:
                        description = "Residual Flows Based on Running Average Over Reference Period";
                        break;
                }

                Report.WriteTableRow(sw, "Residual Flow Offset Method", description, true);
            }
        }

        /// <summary>
        /// Returns the time span of the level series, with the group options and bottom
        /// concentrations for the caller's concentration table. When PSER is empty it returns zeros
        /// and two nulls without writing any rows.
        /// </summary>
        protected override (double, double, IBaseBoundaryGroup, TimeConstantConcentrations) WriteBCGroupTimeSeriesInfo(StringWriter sw)
        {
            // Nothing to report when the open BCs point at no level series (total 0).
            if (Model.PSER.Count == 0)
                return (0.0, 0.0, null, null);

            // The cells' PrimaryIds feed the level row and their SecondaryIds the harmonic row.
            // Each id goes through the matching name lookup below, so an id of 0 or one past the
            // list end shows as the none-series name.
            var levelSeries = SummarizeCellSeries(c => c.Options.PrimaryId, GetWaterLevelSeriesName);
            Report.WriteTableRow(sw, "Water Level Series", levelSeries.Description, true);

            var harmonicSeries = SummarizeCellSeries(c => c.Options.SecondaryId, GetHarmonicSeriesName);
            Report.WriteTableRow(sw, "Harmonic Series", harmonicSeries.Description, true);

            // The level series supplies the time range for the concentration table.
            var series = GetWaterLevelSeries(levelSeries.SeriesId);
            // Example: a series with Times [10.0, 10.5, 11.0] gives (10.0, 11.0). A missing series
            // or empty Times still returns Options and the bottom concentrations, with both times
            // set to 0.0.
            return series?.Times is { Length: > 0 } times
                ? (times[0], times[^1], Options, Options.BottomConcentration)
                : (0.0, 0.0, Options, Options.BottomConcentration);
        }

        // Series id -> name lookups against the open-boundary level and harmonic lists.
        // Ids are 1-based and 0 means none; a blank name is shown as "None".
        private WSELDataSeries GetWaterLevelSeries(int primaryId)
        {
            // Example: with two series, id 1 gives PSER[0] and id 2 gives PSER[1], while 0, 3 or a
            // null PSER give null.
            return primaryId >= 1 && Model?.PSER is { } series && primaryId <= series.Count
                ? series[primaryId - 1]
                : null;
        }

        /// <summary>
        /// A series with a null, empty or whitespace-only name is reported the same way as a
        /// missing series.
        /// </summary>
        private string GetWaterLevelSeriesName(int primaryId)
        {
            return GetWaterLevelSeries(primaryId) is { Name: { } name } && !string.IsNullOrWhiteSpace(name)
                ? name
                : Constants.NONE_SERIES_NAME;
        }

        /// <summary>
        /// The harmonic list is bounds-checked the same way as the level list; a null entry or
        /// blank name also yields the none-series name.
        /// </summary>
        private string GetHarmonicSeriesName(int secondaryId)
        {
            var name = secondaryId >= 1 && Model?.HARSER is { } harmonics && secondaryId <= harmonics.Count
                ? harmonics[secondaryId - 1]?.Name
                : null;
            return !string.IsNullOrWhiteSpace(name) ? name : Constants.NONE_SERIES_NAME;
        }
        #endregion

        /// <summary>
        /// Name has no storage of its own; it reads and writes Options.Name, so it needs Options to
        /// be set.
        /// </summary>
        public override string Name
        {
            get { return Options.Name; }
            set { Options.Name = value; }
        }

        public OpenBcGroup(Model model, int idx) : base(model, idx)
        {
            // Tracer arrays always get at least one slot: with zero tracer classes nTr is 1. Water
            // quality arrays are sized 0 when that module is off.
            int nTr = model.TracerModule.ClassCount > 0 ? model.TracerModule.ClassCount : 1;
            int nWQ = model.IsWaterQualityOn ? model.WQModule.NWQV : 0;

            this.Type = BoundaryType.OpenBc;
            // The base constructor may already have set Options; only a missing one is replaced.
            // Both concentration sets are then sized to the model's current class counts.
            Options ??= new OpenBoundaryGroup();
            Options.ConstantConcentration.ResizeArrays(nTr, model.NSED, model.NSND, model.ChemFate.ClassCount, nWQ);
            Options.BottomConcentration.ResizeArrays(nTr, model.NSED, model.NSND, model.ChemFate.ClassCount, nWQ);

            // Only a null, empty or literal "group" name is replaced, e.g. idx 3 gives "Open_3";
            // any other user name is kept.
            if (Options.Name == null || Options.Name == "" || Options.Name == "group")
                Options.Name = "Open_" + idx;
        }
        
        /// <summary>
        /// The chained constructor sizes and names its own OpenBoundaryGroup, and that object is
        /// then replaced by options. The supplied object's arrays and name are kept exactly as
        /// given. A null options throws ArgumentNullException.
        /// </summary>
        public OpenBcGroup(Model model, int idx, OpenBoundaryGroup options) : this(model, idx)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));

            this.Type = BoundaryType.OpenBc;

            if (options.GroupCells != null)
            {
                foreach (var cell in options.GroupCells)
                {
                    // Each stored cell record is wrapped in a BcLevelCell that refers back to this
                    // group, so the live cell list and Options.GroupCells start out describing the
                    // same cells.
                    this.Cells.Add(new BcLevelCell(model, cell, this.Type, this));
                }
            }
        }
        /// <summary>
        /// Gives the cell records as a non-generic list, built fresh on every call.
        /// </summary>
        public System.Collections.IList GetBoundaryCells()
        {
            return this.GetGroupCells();
        }
        /// <summary>
        /// Copies concentration series ids and surface concentrations from the given options.
        /// SeriesIndices gets a deep copy so later renumbering of either group does not reach the
        /// other; bottom concentrations are not touched here.
        /// </summary>
        public void CloneOption(IBaseBoundaryGroup options)
        {
            Options.SeriesIndices = options.SeriesIndices.DeepClone();
            Options.ConstantConcentration.Clone(options.ConstantConcentration);
        }
        public object Clone()
        {
            // The constructor builds cells from the cloned options, but those are cleared so the
            // cell list comes only from CloneBaseTo. Each cell is then pointed at the clone rather
            // than this group, and GroupCells is rebuilt from the clone's cells.
            var cloned = new OpenBcGroup(Model, Index, Options.Clone());
            cloned.Cells.Clear();

            CloneBaseTo(cloned);
            cloned.CloneOption(Options);
            foreach (var cell in cloned.Cells)
                cell.Group = cloned;

            cloned.Options.GroupCells = cloned.GetGroupCells();
            return cloned;
        }
        /// <summary>
        /// Returns the mean of surface and bottom values for one parameter code: 1 salinity, 2
        /// temperature, 3 tracers, 4 shellfish larvae, 5 chemical fate, 6 cohesive, 7 non-cohesive.
        /// Codes 1 to 4 need their module on; any unmatched case returns 0.
        /// </summary>
        public override double LoadPlt_Const(Model model, int iParam)
        {
            double valConst = 0;
            var constConcentration = Options.ConstantConcentration;
            var bottConcentration = Options.BottomConcentration;

            if (iParam == 1 && model.IsSalinityOn) valConst = (constConcentration.Salinity + bottConcentration.Salinity) / 2;
            else if (iParam == 2 && model.IsTemperatureOn) valConst = (constConcentration.Temperature + bottConcentration.Temperature) / 2;
            else if (iParam == 3 && model.TracerModule.Enabled)
            {
                // Multi-class parameters average each class's surface and bottom pair and then
                // average over classes. Example: tracer pairs (1,3) and (5,7) give 2 and 6, a sum
                // of 8, divided by 2 classes = 4.
                for (var i = 0; i < model.TracerModule.ClassCount; i++)
                {
                    valConst += (constConcentration.Tracers[i] + bottConcentration.Tracers[i]) / 2;
                }
                valConst /= model.TracerModule.ClassCount;
            }
            else if (iParam == 4 && model.IsShellfishOn) valConst = (constConcentration.ShellfishLarvae + bottConcentration.ShellfishLarvae) / 2;
            else if (iParam == 5)
            {
                for (var i = 0; i < model.ChemFate.ClassCount; i++)
                {
                    valConst += (constConcentration.Chemfate[i] + bottConcentration.Chemfate[i]) / 2;
                }
                valConst /= model.ChemFate.ClassCount;
            }
            else if (iParam == 6)
            {
                for (var i = 0; i < model.NSED; i++)
                {
                    valConst += (constConcentration.CohesiveSediment[i] + bottConcentration.CohesiveSediment[i]) / 2;
                }
                valConst /= model.NSED;
            }
            else if (iParam == 7)
            {
                for (var i = 0; i < model.NSND; i++)
                {
                    valConst += (constConcentration.NonCohesiveSediment[i] + bottConcentration.NonCohesiveSediment[i]) / 2;
                }
                valConst /= model.NSND;
            }

            return valConst;
        }
        /// <summary>
        /// Only a group with the same Index is merged: its cells are appended here and its own list
        /// emptied, so each cell is held by one group. Any other group is left alone.
        /// </summary>
        public void CleanUpBC(OpenBcGroup group)
        {
            if (this.Index == group.Index)
            {
                //clean up cells of the BCS 
                this.Cells.AddRange(group.Cells);
                group.Cells.Clear();
            }
        }
        public override void Remove(int col, int row)
        {
            // Nothing is removed unless a BcLevelCell exists at that column and row.
            var bcCell = FindBcCell(col, row);
            if (bcCell is BcLevelCell levelCell)
                Cells.Remove(levelCell);
        }
        /// <summary>
        /// Copies grid rows into the group's surface (constant) and bottom concentrations.
        /// </summary>
        public void UpdateConstantForOpenBCGroup(System.Windows.Forms.DataGridView dgvConst, BoundaryCell bcCell = null)
        {
            for (int r = 0; r < dgvConst.Rows.Count; r++)
            {
                var row = dgvConst.Rows[r];
                // Column layout: the first cell's Tag holds the constituent type, the second
                // cell's Tag the class index, the second cell's Value the surface value and the
                // third cell's Value the bottom value.
                var type = (ConstituentType)Convert.ToInt32(row.Cells[0].Tag);
                var tagIdx = Convert.ToInt32(row.Cells[1].Tag);
                var sConstVal = row.Cells[1].Value?.ToString();
                var sBottVal = row.Cells[2].Value?.ToString();
                // A row with either value blank is skipped entirely, so surface and bottom values
                // are only ever updated together.
                if (string.IsNullOrWhiteSpace(sConstVal) || string.IsNullOrWhiteSpace(sBottVal))
                    continue;

                var constConcentration = this.Options.ConstantConcentration;
                var bottConcentration = this.Options.BottomConcentration;
                var nconst = Common.Parse.ParseFltSafe(sConstVal);
                var nbott = Common.Parse.ParseFltSafe(sBottVal);

                // A value is stored only when its module is active in the model; rows for inactive
                // modules are parsed and then ignored. Multi-class constituents write at the row's
                // class index.
                switch (type)
                {
                    case ConstituentType.Salinity:
                        if (m_model.IsSalinityOn)
                        {
                            constConcentration.Salinity = nconst;
                            bottConcentration.Salinity = nbott;
                        }
                        break;
                    case ConstituentType.Temperature:
                        if (m_model.IsTemperatureOn)
                        {
                            constConcentration.Temperature = nconst;
                            bottConcentration.Temperature = nbott;
                        }
                        break;
                    case ConstituentType.Dye:
                        if (m_model.TracerModule.Enabled)
                        {
                            constConcentration.Tracers[tagIdx] = nconst;
                            bottConcentration.Tracers[tagIdx] = nbott;
                        }
                        break;
                    case ConstituentType.SFL:
                        if (m_model.IsShellfishOn)
                        {
                            constConcentration.ShellfishLarvae = nconst;
                            bottConcentration.ShellfishLarvae = nbott;
                        }
                        break;
                    case ConstituentType.Cohesive:
                        if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
                        {
                            constConcentration.CohesiveSediment[tagIdx] = nconst;
                            bottConcentration.CohesiveSediment[tagIdx] = nbott;
                        }
                        break;
                    case ConstituentType.NonCohesive:
                        if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                        {
                            constConcentration.NonCohesiveSediment[tagIdx] = nconst;
                            bottConcentration.NonCohesiveSediment[tagIdx] = nbott;
                        }
                        break;
                    case ConstituentType.Toxic:
                        if (m_model.ChemFate.Enabled)
                        {
                            constConcentration.Chemfate[tagIdx] = nconst;
                            bottConcentration.Chemfate[tagIdx] = nbott;
                        }
                        break;
                    case ConstituentType.WQ:
                        if (m_model.IsWaterQualityOn)
                        {
                            constConcentration.Eutrophication[tagIdx] = nconst;
                            bottConcentration.Eutrophication[tagIdx] = nbott;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// A harmonic series at a position this group's cells use is removed from HARSER together
        /// with the harmonic forcing at the same index. The header count then follows the list
        /// size, when that section exists.
        /// </summary>
        public void DeleteHarmonicDataSeriesInGroup(Model m_model)
        {
            RemoveSeries(m_model, m_model.HARSER, Cells.Select(c => c.Options.SecondaryId - 1),
                         DataSeriesType.OpenBCHarmonicTide,
                         alsoRemove: idx => m_model.BoundaryConditionRepository.RemoveHarmonicForcing(idx));

            var harmonicInfo = m_model.JsonInputData.boundary_conditions.openbc.HarmonicSeries;
            if (harmonicInfo != null)
                harmonicInfo.NumHarmonicSeries = m_model.HARSER.Count;
        }
        /// <summary>
        /// Level series are pruned by the cells' PrimaryIds converted to 0-based positions; the
        /// header series count is then set to the new PSER size.
        /// </summary>
        public void DeleteFirstLevelDataSeriesInGroup(Model m_model)
        {
            RemoveSeries(m_model, m_model.PSER, Cells.Select(c => c.Options.PrimaryId - 1), DataSeriesType.OpenBCLevel);
            m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = m_model.PSER.Count;
        }
        public void DeleteSecondLevelDataSeriesInGroup(Model m_model)
        {
            // Only pruned when the BC references a second level series (ForcingType > 0).
            if (m_model.JsonInputData.boundary_conditions.openbc.ForcingType <= 0)
                return;

            // The second level series is referenced through TertiaryId and lives in the same PSER
            // list as the first.
            RemoveSeries(m_model, m_model.PSER, Cells.Select(c => c.Options.TertiaryId - 1), DataSeriesType.OpenBCLevel);
            m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = m_model.PSER.Count;
        }

        // Prunes a group's series, highest index first so the removal cannot
        // renumber a position not yet visited. Positions may repeat or fall out
        // of range (a renumbering left by an earlier group) and are skipped if so.
        private void RemoveSeries<TSeries>(Model model, List<TSeries> series, IEnumerable<int> positions,
                                           DataSeriesType seriesType, Action<int> alsoRemove = null)
        {
            // The positions are filtered and sorted into a list before any removal, because the
            // Count check inside Where would otherwise be re-read while the list shrinks. Example:
            // positions [2, 0, 2, 5] with four series give removals at 2 then 0.
            foreach (var idx in positions.Where(i => i >= 0 && i < series.Count).Distinct()
                                         .OrderByDescending(i => i).ToList())
            {
                series.RemoveAt(idx);
                // The extra removal and AdjustOtherBC both receive the index just removed, in the
                // same descending order.
                alsoRemove?.Invoke(idx);
                AdjustOtherBC(model, Type, idx, seriesType);
            }
        }
        /// <summary>
        /// Runs the three level and harmonic prunes first, then drops the group and its
        /// concentration series. If no group in BcGroupLevel has this Index, FindIndex gives -1 and
        /// RemoveAt throws.
        /// </summary>
        public void DeleteBCSandSeries(Model model)
        {

            DeleteFirstLevelDataSeriesInGroup(model);
            DeleteSecondLevelDataSeriesInGroup(model);
            DeleteHarmonicDataSeriesInGroup(model);

            // remove the group
            model.BoundaryConditionRepository.BcGroupLevel.RemoveAt(model.BoundaryConditionRepository.BcGroupLevel.FindIndex(item => item.Index.Equals(this.Index)));

            // remove concentration series
            DeleteConcentrationSeriesInGroup(model, this.Options.SeriesIndices);

        }
        /// <summary>
        /// Returns this group when one of its cells sits at bcCell's column and row and the group
        /// either has the requested name or a default-style name (containing "Open_", or empty). A
        /// null bcCell, or no cell at that spot, gives null.
        /// </summary>
        public OpenBcGroup FindBcGroupByName(BcLevelCell bcCell, string grpName)
        {
            foreach (var bc in Cells)
            {
                if (bc is BcLevelCell leveledCell && bcCell != null && leveledCell.Options != null && bcCell.Options != null
                    && bcCell.Options.column_idx == leveledCell.Options.column_idx && bcCell.Options.row_idx == leveledCell.Options.row_idx)
                {

                    if (this.Options.Name == grpName)
                        return this;

                    if (this.Options.Name != null && (this.Options.Name.Contains("Open_") || this.Options.Name == ""))
                        return this;

                }
            }

            return null;
        }
        /// <summary>
        /// Position of bcCell in the cell list by Equals, or -1 when it is not present.
        /// </summary>
        public int GetCellIndex(BcLevelCell bcCell)
        {
            var retVal = -1;
            foreach (BcLevelCell cell in this.Cells)
            {
                retVal++;
                if (cell.Equals(bcCell))
                    return retVal;
            }

            return -1;
        }
        /// <summary>
        /// Hands out the live list, so callers that add or remove through it change the group
        /// directly.
        /// </summary>
        public List<BcLevelCell> GetCells()
        {
            return this.Cells;
        }
        /// <summary>
        /// Sets each cell's TangentialFactor to its share of the along-boundary distance in
        /// cell-list order. Example: centres at x = 0, 3 and 7 on one line give cumulative 0, 3, 7
        /// and factors 0, 0.429 and 1.
        /// </summary>
        [Obsolete("No callers since the open boundary form dropped its Tangential Factor controls: the engine uses the factors only when the forcing type is above 0, which EE resets to 0 on load.")]
        public void AssignTangentialFactors()
        {
            // Compute cumulative distances
            double[] distances = new double[Cells.Count];
            Cell prevCell = null;

            for (int i = 0; i < Cells.Count; i++)
            {
                Cell cCell = Model.Grid.Cell(Cells[i].Options.column_idx, Cells[i].Options.row_idx);
                // A cell with no grid cell adds no distance and is not used as the previous point,
                // so the next step is measured from the last cell that was found.
                double distance = prevCell != null && cCell != null
                    ? Math.Sqrt(Math.Pow(cCell.Xc - prevCell.Xc, 2) + Math.Pow(cCell.Yc - prevCell.Yc, 2))
                    : 0.0;

                distances[i] = (i > 0 ? distances[i - 1] : 0) + distance;
                if (cCell != null) prevCell = cCell;
            }

            // Normalize distances
            double totalDistance = distances.Length > 0 ? distances[^1] : 0.0;

            // Update Cells with the proportional distance
            for (int i = 0; i < Cells.Count; i++)
            {
                // When every centre coincides, or the list is empty, the total is 0 and all
                // factors are set to 0 instead of being divided.
                Cells[i].Options.TangentialFactor = totalDistance > 0
                    ? (float)(distances[i] / totalDistance)
                    : 0;
            }
        }
        /// <summary>
        /// Called after series idx of type sertype was removed elsewhere. A concentration type
        /// updates the matching entry in SeriesIndices; type 12 renumbers the harmonic ids and type
        /// 11 both level ids of every cell.
        /// </summary>
        public override void UpdateICSERGroup(int sertype, int idx)
        {
            if (BoundaryGroupBase.ConcentrationSeriesKey(sertype) is { } key)
                this.DeleteEachSerieTypeInGroup(key, this.Options.SeriesIndices, idx);

            foreach (BcLevelCell cell in Cells)
            {
                if (sertype == 12)
                    cell.Options.SecondaryId = RenumberSeriesId(cell.Options.SecondaryId, idx);

                if (sertype == 11)
                {
                    cell.Options.TertiaryId = RenumberSeriesId(cell.Options.TertiaryId, idx);
                    cell.Options.PrimaryId = RenumberSeriesId(cell.Options.PrimaryId, idx);
                }
            }
        }
        /// <summary>
        /// Head at the given time: the level series value, plus harmonic terms when a harmonic
        /// series is given.
        /// </summary>
        public double Get_CurBCHead(Model model, WSELDataSeries pser, HarmonicDataSeries harser, int Type, double time)
        {
            var baseValue = model.BoundaryConditionRepository.Get_CurSeriesHead(pser, time);

            if (harser == null) return baseValue;

            var cells = new List<BcLevelCell>();
            var tmp = new BcLevelCell(model);
            cells.Clear();
            // With any level group in the model this group's cells are used; otherwise one scratch
            // cell with zeroed amplitude arrays, one slot per constituent, stands in. An empty
            // group returns the level value alone.
            if (model.BoundaryConditionRepository.BcGroupLevel.Count > 0)
            {
                foreach (var cell in Cells)
                    cells.Add(cell);
            }
            else
            {
                tmp.PCB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                tmp.PSB = new float[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
                cells.Add(tmp);
            }
            if (cells.Count < 1) return baseValue;

            double work = 0;
            var p = new double[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];
            var s = new double[model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents];

            if (model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                for (var i = 0; i < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; i++)
                {
                    // The phase is taken within one period: time in days becomes seconds, and its
                    // remainder after whole periods is turned into an angle. Example: period 43200
                    // s at 0.75 days gives 64800 s, 1.5 periods, remainder 21600 s, angle pi, cos
                    // -1 and sin 0.
                    work = time * 86400 / model.BoundaryConditionRepository.Tides[i].Period;
                    work = (work - (int)work) * model.BoundaryConditionRepository.Tides[i].Period;
                    work = 2 * Math.PI * work / model.BoundaryConditionRepository.Tides[i].Period;
                    p[i] = Math.Cos(work);
                    s[i] = Math.Sin(work);
                }
            }

            // open seaward boundary - water
            switch ((BoundaryType)Type)
            {
                case BoundaryType.OpenBc:
                    {
                        // SetTide is called with the harmonic series and the cell list before the
                        // amplitudes are read. Only the first cell's PCB and PSB arrays enter the
                        // sum, and constituents past the array length are skipped.
                        model.BoundaryConditionRepository.SetTide(harser, cells);

                        for (int i = 0; i < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; i++)
                        {
                            var cell = cells[0];
                            if (cell.PCB != null && i < cell.PCB.Length)
                            {
                                baseValue += cell.PCB[i] * p[i] + cell.PSB[i] * s[i];
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Any other boundary type code performs the same tide set-up and sum as
                        // the open-boundary case.
                        model.BoundaryConditionRepository.SetTide(harser, cells);

                        for (int i = 0; i < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; i++)
                        {
                            var cell = cells[0];
                            if (cell.PCB != null && i < cell.PCB.Length)
                            {
                                baseValue += cell.PCB[i] * p[i] + cell.PSB[i] * s[i];
                            }
                        }
                        break;
                    }
            }

            return baseValue;
        }

        /// <summary>
        /// Widens <paramref name="T1"/> / <paramref name="T2"/> to cover this group's
        /// concentration series. Where a constituent has no usable series the simulation
        /// window (<c>StartTime</c> plus <c>NumberRefPeriods</c> reference periods) stands in.
        /// </summary>
        public void GetTimeRange_CSeries(ref double T1, ref double T2)
        {
            int SerIdx = 0;        //index for time series - salinity
            double T1_CSER = double.MaxValue;	//defautl CSER T1
            double T2_CSER = double.MinValue;	//defautl CSER T2
            double runningTime = 0;
            TransportDataSeries cser = null;
            ConcentrationDataSeries Tser = null;

            
            // Fallback window in days: NumberRefPeriods times RefTimePeriod seconds, divided by
            // 86400. Example: 10 periods of 86400 s starting at day 5 give [5, 15].
            runningTime = Model.JsonInputData.RunControl.Timing.NumberRefPeriods * Model.JsonInputData.RunControl.Timing.RefTimePeriod / 86400.0;
            T1_CSER = Model.JsonInputData.RunControl.Timing.StartTime;
            T2_CSER = Model.JsonInputData.RunControl.Timing.StartTime + runningTime;

            var groupOption = (OpenBoundaryGroup)this.Options;
            Dictionary<SeriesKey, int> _tmp;
            _tmp = groupOption.SeriesIndices;
            // Tracer, chemical fate and sediment spans are also merged inside this salinity block.
            // The same checks run again below whatever the salinity setting, and merging a span a
            // second time leaves the bounds unchanged.
            if (Model.IsSalinityOn && Model.SaltModule != null && Model.SSER != null && Model.SSER.Count > 0)
            {
                // A salinity id from 1 to the module's series count selects SSER entry id - 1,
                // e.g. id 2 reads SSER[1]; 0 or a larger id widens the bounds by the run window
                // instead.
                if (_tmp[SeriesKey.Salinity] > 0 && _tmp[SeriesKey.Salinity] <= Model.SaltModule.ControlData.NumberOfTimeSeries)//salinity
                {
                    // SerIdx is only reassigned when the group has cells; otherwise it keeps its
                    // previous value, which starts at 0.
                    if (Cells.Count > 0 && _tmp[SeriesKey.Salinity] > 0)
                        SerIdx = _tmp[SeriesKey.Salinity] - 1;
                    if (SerIdx < 0 && SerIdx >= Model.SSER.Count)
                        SerIdx = 0;
                    else if (SerIdx < Model.SSER.Count)
                        cser = Model.SSER[SerIdx];

                    if (cser.Times != null && cser.Times.Length > 0)
                        T1 = Math.Min(T1, cser.Times[0]);

                    if (cser.Times != null && cser.Times.Length > 0)
                        T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }

                // The tracer id is checked against the tracer series list itself rather than a
                // header count, and a tracer series that cannot be found widens the bounds by the
                // run window.
                if (Model.TracerModule.Enabled && Model.TracerModule != null && Model.TracerModule.DataSeries != null)
                {
                    if (Model.TracerModule.DataSeries.Count > 0 && Cells.Count > 0 && _tmp[SeriesKey.Tracer] > 0 && _tmp[SeriesKey.Tracer] <= Model.TracerModule.DataSeries.Count && Cells.Count > 0 && _tmp[SeriesKey.Tracer] > 0)
                        SerIdx = _tmp[SeriesKey.Tracer] - 1;
                    Tser = null;
                    if (SerIdx < 0 && SerIdx >= Model.TracerModule.DataSeries.Count - 1)
                        SerIdx = 0;
                    else if (SerIdx < Model.TracerModule.DataSeries.Count)
                        Tser = Model.TracerModule.DataSeries[SerIdx];


                    if (Tser != null)
                    {
                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T1 = Math.Min(T1, Tser.Times[0]);

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                    }
                    else
                    {
                        T1 = Math.Min(T1, T1_CSER);
                        T2 = Math.Max(T2, T2_CSER);
                    }
                }

                // Chemical fate and both sediment classes follow the salinity pattern: an id in
                // the header's range selects that list's entry, and any other id falls back to the
                // run window.
                if (Model.ChemFate.Enabled)
                {
                    if (_tmp[SeriesKey.Toxic] > 0 && _tmp[SeriesKey.Toxic] <= Model.ChemFate.ControlData.NumberOfTimeSeries) // kinetics
                    {
                        if (Cells.Count > 0 && _tmp[SeriesKey.Toxic] > 0)
                            SerIdx = _tmp[SeriesKey.Toxic] - 1;
                        if (SerIdx < 0 && SerIdx >= Model.TXSER.Count)
                            SerIdx = 0;
                        else if (SerIdx < Model.TXSER.Count)
                            Tser = Model.TXSER[SerIdx];

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T1 = Math.Min(T1, Tser.Times[0]);

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                    }
                    else
                    {
                        T1 = Math.Min(T1, T1_CSER);
                        T2 = Math.Max(T2, T2_CSER);
                    }
                }

                //sed
                if (Model.IsSedimentOn && Model.SDSER.Count > 0)
                {
                    if (_tmp[SeriesKey.Cohesive] > 0 && _tmp[SeriesKey.Cohesive] <= Model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries) // cohesive
                    {
                        if (Cells.Count > 0 && _tmp[SeriesKey.Cohesive] > 0)
                            SerIdx = _tmp[SeriesKey.Cohesive] - 1;
                        if (SerIdx < 0 && SerIdx >= Model.SDSER.Count)
                            SerIdx = 0;
                        else if (SerIdx < Model.SDSER.Count)
                            Tser = Model.SDSER[SerIdx];

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T1 = Math.Min(T1, Tser.Times[0]);

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                    }
                    else
                    {
                        T1 = Math.Min(T1, T1_CSER);
                        T2 = Math.Max(T2, T2_CSER);
                    }
                }

                if (Model.SedimentModule.SedOrg.NonCohesives.Enabled)
                {
                    if (_tmp[SeriesKey.NonCohesive] > 0 && _tmp[SeriesKey.NonCohesive] <= Model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries) // noncohesive
                    {
                        if (Cells.Count > 0 && _tmp[SeriesKey.NonCohesive] > 0)
                            SerIdx = _tmp[SeriesKey.NonCohesive] - 1;
                        if (SerIdx < 0 && SerIdx >= Model.SNSER.Count)
                            SerIdx = 0;
                        else if (SerIdx < Model.SNSER.Count)
                            Tser = Model.SNSER[SerIdx];

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T1 = Math.Min(T1, Tser.Times[0]);

                        if (Tser.Times != null && Tser.Times.Length > 0)
                            T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                    }
                    else
                    {
                        T1 = Math.Min(T1, T1_CSER);
                        T2 = Math.Max(T2, T2_CSER);
                    }
                }
            }

            // Temperature is merged whether or not salinity is on, using the same 1-based id and
            // fallback rules as salinity.
            if (Model.IsTemperatureOn && Model.TempModule != null && Model.TSER != null)
            {
                if (_tmp[SeriesKey.Temperature] > 0 && _tmp[SeriesKey.Temperature] <= Model.TempModule.ControlData.NumberOfTimeSeries) //temperature
                {
                    if (Cells.Count > 0 && _tmp[SeriesKey.Temperature] > 0)
                        SerIdx = _tmp[SeriesKey.Temperature] - 1;
                    if (SerIdx < 0 || SerIdx >= Model.TSER.Count)
                        SerIdx = 0;
                    else if (SerIdx < Model.TSER.Count)
                        cser = Model.TSER[SerIdx];

                    if (cser.Times != null && cser.Times.Length > 0)
                        T1 = Math.Min(T1, cser.Times[0]);

                    if (cser.Times != null && cser.Times.Length > 0)
                        T2 = Math.Max(T2, cser.Times[cser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }
            }

            // From here each constituent is merged again, independent of the salinity switch, with
            // the same rules as inside the salinity block.
            if (Model.TracerModule.Enabled && Model.TracerModule != null && Model.TracerModule.DataSeries != null)
            {
                if (Model.TracerModule.DataSeries.Count > 0 && Cells.Count > 0 && _tmp[SeriesKey.Tracer] > 0 && _tmp[SeriesKey.Tracer] <= Model.TracerModule.DataSeries.Count && Cells.Count > 0 && _tmp[SeriesKey.Tracer] > 0)
                    SerIdx = _tmp[SeriesKey.Tracer] - 1;
                Tser = null;
                if (SerIdx < 0 && SerIdx >= Model.TracerModule.DataSeries.Count - 1)
                    SerIdx = 0;
                else if (SerIdx < Model.TracerModule.DataSeries.Count)
                    Tser = Model.TracerModule.DataSeries[SerIdx];


                if (Tser != null)
                {
                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T1 = Math.Min(T1, Tser.Times[0]);

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }
            }

            // Chemical fate span, selected from TXSER by its 1-based id or replaced by the run
            // window.
            if (Model.ChemFate.Enabled)
            {
                if (_tmp[SeriesKey.Toxic] > 0 && _tmp[SeriesKey.Toxic] <= Model.ChemFate.ControlData.NumberOfTimeSeries) // kinetics
                {
                    if (Cells.Count > 0 && _tmp[SeriesKey.Toxic] > 0)
                        SerIdx = _tmp[SeriesKey.Toxic] - 1;
                    if (SerIdx < 0 && SerIdx >= Model.TXSER.Count)
                        SerIdx = 0;
                    else if (SerIdx < Model.TXSER.Count)
                        Tser = Model.TXSER[SerIdx];

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T1 = Math.Min(T1, Tser.Times[0]);

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }
            }

            //sed
            if (Model.IsSedimentOn && Model.SDSER.Count > 0)
            {
                if (_tmp[SeriesKey.Cohesive] > 0 && _tmp[SeriesKey.Cohesive] <= Model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries) // cohesive
                {
                    if (Cells.Count > 0 && _tmp[SeriesKey.Cohesive] > 0)
                        SerIdx = _tmp[SeriesKey.Cohesive] - 1;
                    if (SerIdx < 0 && SerIdx >= Model.SDSER.Count)
                        SerIdx = 0;
                    else if (SerIdx < Model.SDSER.Count)
                        Tser = Model.SDSER[SerIdx];

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T1 = Math.Min(T1, Tser.Times[0]);

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }
            }

            // Non-cohesive sediment span from SNSER, gated on the non-cohesive switch only.
            if (Model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                if (_tmp[SeriesKey.NonCohesive] > 0 && _tmp[SeriesKey.NonCohesive] <= Model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries) // noncohesive
                {
                    if (Cells.Count > 0 && _tmp[SeriesKey.NonCohesive] > 0)
                        SerIdx = _tmp[SeriesKey.NonCohesive] - 1;
                    if (SerIdx < 0 && SerIdx >= Model.SNSER.Count)
                        SerIdx = 0;
                    else if (SerIdx < Model.SNSER.Count)
                        Tser = Model.SNSER[SerIdx];

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T1 = Math.Min(T1, Tser.Times[0]);

                    if (Tser.Times != null && Tser.Times.Length > 0)
                        T2 = Math.Max(T2, Tser.Times[Tser.Times.Length - 1]);
                }
                else
                {
                    T1 = Math.Min(T1, T1_CSER);
                    T2 = Math.Max(T2, T2_CSER);
                }
            }
        
        }

        /// <summary>
        /// True when <paramref name="series"/> is one this command generated, identified by its
        /// <see cref="InterpolatedSeriesPrefix"/>.
        /// </summary>
        public static bool IsInterpolatedSeries(DataSeries series)
            => series?.Name != null && series.Name.StartsWith(InterpolatedSeriesPrefix, StringComparison.Ordinal);

        #region Level series interpolation
        /// <summary>
        /// Gives each open-boundary cell whose level slot holds no data of its own a
        /// water level series blended from its two nearest stationed neighbours:
        /// <c>elevation = (farDist / total) * nearSeries + (nearDist / total) * farSeries</c>,
        /// with each distance measured centre to centre between the gridded cells.
        /// A generated series is named "<see cref="InterpolatedSeriesPrefix"/> &lt;near&gt;,
        /// &lt;weight given to the far series&gt;" so the weighting can be checked at a glance
        /// and a re-run never blends around an earlier one. A cell keeps its existing level
        /// slot when that slot holds an earlier generated series not yet refilled by this run;
        /// otherwise a new series is appended to <c>PSER</c> and the count in the
        /// open-boundary header is raised.
        /// </summary>
        public LevelSeriesInterpolation AssignInterpolatedLevelSeries()
        {
            var levelSeries = Model.PSER;
            var stationed = new List<(Cell Cell, WSELDataSeries Series)>();
            var pending = new List<(BcLevelCell Cell, Cell GridCell)>();

            // Cells whose column and row give no grid cell are ignored entirely. A cell pointing
            // at a series that is not a generated one becomes a station; a cell with no series, or
            // with a generated one, is waiting to be filled.
            foreach (var cell in Cells)
            {
                var gridCell = Model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                if (gridCell is null) continue;

                var series = GetWaterLevelSeries(cell.Options.PrimaryId);
                if (series is { } && !IsInterpolatedSeries(series))
                    // A series of its own: a known value at this location,
                    // so it becomes a station rather than a placeholder.
                    stationed.Add((gridCell, series));
                else
                    pending.Add((cell, gridCell));
            }

            // Fewer than two stations leave everything untouched, including the header series
            // count.
            if (stationed.Count < 2)
                return new LevelSeriesInterpolation(stationed.Count, 0, 0);

            var touched = new HashSet<int>();
            var interpolated = 0;
            var added = 0;

            foreach (var (cell, gridCell) in pending)
            {
                // Neighbours are the two stations nearest by centre-to-centre distance, skipping
                // any on the same grid cell. Example: a cell at (0,0) with stations A at (100,0)
                // and B at (300,0) gets 0.75 of A plus 0.25 of B and the name "I: A, 0.250".
                var neighbours = stationed
                    .Where(s => s.Cell.ID != gridCell.ID)
                    .Select(s => (Series: s.Series, Distance: Math.Sqrt(Math.Pow(s.Cell.Xc - gridCell.Xc, 2)
                                                                       + Math.Pow(s.Cell.Yc - gridCell.Yc, 2))))
                    .OrderBy(n => n.Distance)
                    .Take(2)
                    .ToList();

                // Stations on this same grid cell are skipped, which can leave
                // fewer than two neighbours to blend between.
                if (neighbours.Count < 2) continue;

                var blended = BlendLevelSeries(neighbours[0].Series, neighbours[0].Distance,
                                               neighbours[1].Series, neighbours[1].Distance);

                var slot = cell.Options.PrimaryId - 1;
                // A slot can be refilled only when it already holds a generated series; a slot
                // holding supplied data is never overwritten.
                var reuseSlot = slot >= 0 && slot < levelSeries.Count && IsInterpolatedSeries(levelSeries[slot]);

                // Only a slot this group has not already filled is reused: two cells of
                // one group sharing a PrimaryId would otherwise blend the same slot twice.
                if (reuseSlot && touched.Add(slot))
                {
                    // A reused slot keeps its series ID, so the replacement can be matched with
                    // the entry it replaces.
                    blended.ID = levelSeries[slot].ID;
                    levelSeries[slot] = blended;
                }
                else
                {
                    // A new series gets an ID one above the largest in use (1 for an empty list)
                    // and goes at the end. The cell's PrimaryId becomes its 1-based position, e.g.
                    // the fifth entry gives PrimaryId 5.
                    blended.ID = levelSeries.Count == 0 ? 1 : levelSeries.Max(s => s.ID) + 1;
                    levelSeries.Add(blended);
                    // The new slot is marked as filled in this run so another cell cannot blend
                    // over it later in the same run.
                    touched.Add(levelSeries.Count - 1);
                    cell.Options.PrimaryId = levelSeries.Count;
                    added++;
                }

                interpolated++;
            }

            // The header count follows PSER after any additions, so the count written matches the
            // number of level series.
            Model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = levelSeries.Count;
            return new LevelSeriesInterpolation(stationed.Count, interpolated, added);
        }

        /// <summary>
        /// Deletes the generated series this group's cells point at and renumbers the
        /// references other boundaries hold. Returns how many were removed.
        /// </summary>
        public int ResetInterpolatedLevelSeries()
        {
            // Only slots holding generated series are deleted; supplied series are never removed
            // here. The cells' PrimaryIds are not changed in this loop, and AdjustOtherBC receives
            // each removed slot.
            var levelSeries = Model.PSER;
            var removed = 0;

            foreach (var cell in Cells)
            {
                var slot = cell.Options.PrimaryId - 1;
                if (slot < 0 || slot >= levelSeries.Count || !IsInterpolatedSeries(levelSeries[slot]))
                    continue;

                levelSeries.RemoveAt(slot);
                AdjustOtherBC(Model, BoundaryType.OpenBc, slot, DataSeriesType.OpenBCLevel);
                removed++;
            }

            Model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = levelSeries.Count;
            return removed;
        }

        /// <summary>
        /// Builds the blended series on the near series' time stamps, carrying
        /// <c>(farDist / total) * near + (nearDist / total) * far</c> at each, the far series
        /// read piecewise-linearly and held at its first and last value outside its own range.
        /// <c>MiscData</c> is copied from the near series.
        /// </summary>
        internal static WSELDataSeries BlendLevelSeries(WSELDataSeries near, double nearDistance,
                                                        WSELDataSeries far, double farDistance)
        {
            // The near series is copied, and MiscData is copied into a new array so later edits to
            // the blend do not reach the near series' array.
            var blended = (WSELDataSeries)near.Clone();
            blended.MiscData = (float[])near.MiscData?.Clone();

            var total = nearDistance + farDistance;
            // The number in the name is the weight given to the far series, printed to three
            // decimals; it is 0 when both distances are 0.
            blended.Name = $"{InterpolatedSeriesPrefix} {near.Name}, {(total > 0 ? nearDistance / total : 0):F3}";

            // With zero total distance or an empty far series the result is an unweighted copy of
            // the near series under the new name.
            if (total <= 0 || far.RowCnt == 0)
                return blended;

            var farWeight = farDistance / total;
            var nearWeight = nearDistance / total;
            // Only columns present in both series are blended; any extra columns of the near
            // series keep the near values.
            var commonColumns = Math.Min(near.ColCnt, far.ColCnt);
            // The interval cursor is shared by every row and column, so it only moves forward;
            // this works because each row's far value is looked up at a later near time stamp than
            // the one before.
            var interval = 0;

            for (var row = 0; row < near.RowCnt; row++)
            {
                for (var col = 0; col < commonColumns; col++)
                {
                    var farValue = ValueAt(far, near.Times[row], col, ref interval);
                    // The near series takes the far distance as its weight, so the closer station
                    // counts more. Example: distances 100 and 300 give 0.75 near and 0.25 far.
                    blended.Values[row, col] = (float)(farWeight * near.Values[row, col] + nearWeight * farValue);
                }
            }

            return blended;
        }
        #endregion

        #region Piecewise-linear evaluation
        /// <summary>The value a series holds at <paramref name="time"/>.</summary>
        private static double ValueAt(DataSeries series, double time, int column, ref int interval)
        {
            // Times outside the series hold the first or last value. Inside, the cursor moves
            // forward to the interval whose end is at or past the time, and the value is
            // interpolated linearly. Example: times [0, 10, 20], values [1, 3, 7], time 15 give 3
            // + 0.5 * 4 = 5.
            var last = series.RowCnt - 1;
            if (time <= series.Times[0]) return series.Values[0, column];
            if (time >= series.Times[last]) return series.Values[last, column];

            while (interval < last - 1 && series.Times[interval + 1] < time)
                interval++;

            var time0 = series.Times[interval];
            var time1 = series.Times[interval + 1];
            var value0 = series.Values[interval, column];
            var value1 = series.Values[interval + 1, column];

            // Two equal time stamps would divide by zero, so the earlier value is returned
            // instead.
            return time1 > time0
                ? value0 + (time - time0) / (time1 - time0) * (value1 - value0)
                : value0;
        }
        #endregion

        /// <summary>
        /// Outcome of <see cref="AssignInterpolatedLevelSeries"/>: the cells with their
        /// own data, the cells given a blended series, and how many of those blends
        /// needed a new series because the cell's slot held no earlier blend to reuse.
        /// </summary>
        public readonly record struct LevelSeriesInterpolation(int KnownCells, int Interpolated, int Added);
    }
    #endregion
}
