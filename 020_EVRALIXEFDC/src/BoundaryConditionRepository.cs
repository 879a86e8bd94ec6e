/*
 * Holds every boundary group of a model, split into five typed lists: open/water-level, point
 * source, withdrawal/return, structure and jet/plume, plus the harmonic constituents. It resolves
 * grid cell indices for those groups and pushes index updates out to the model's modules. It sizes
 * their concentration arrays, finds groups by cell or by name, merges or prunes groups, writes
 * HTML reports, and builds unique names, IDs and duplicates for the dialogs. Loading, saving and
 * tide or harmonic work go to two services built in the constructor; both keep a back-reference to
 * this repository and share the same model.
 */
namespace EVRALIX.EFDC
{
    using EVRALIX.Common;
    using EVRALIX.Common.Enums;
    using EVRALIX.Common.Interfaces;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
    using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;
    using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
    using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
    using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;
    using EVRALIX.EFDC.BoundaryConditions;
    using EVRALIX.EFDC.BoundaryConditions.Services;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using EVRALIX.EFDC.BoundaryConditions.WaterQuality;

    public class BoundaryConditionRepository
    {
        #region 球画布置边界

        /// <summary>
        /// Model whose grid, modules and data series every method reads; set once in the
        /// constructor.
        /// </summary>
        private Model _model;
        /// <summary>
        /// Handles tide and harmonic lookups; it is also handed to the load/save service.
        /// </summary>
        private BcHarmonicService _harmonicService;
        /// <summary>
        /// Converts between boundary_conditions input data and the group lists, using the harmonic
        /// service for tidal parts.
        /// </summary>
        private BcLoadSaveService _loadSaveService;

        public BoundaryConditionRepository(Model model)
        {
            _model = model;
            // The harmonic service is created first because the load/save service's constructor
            // takes it as an argument.
            _harmonicService = new BcHarmonicService(this, model);
            _loadSaveService = new BcLoadSaveService(this, model, _harmonicService);
        }

        //主要边界条件类型
        public List<OpenBcGroup> BcGroupLevel = new();
        /// <summary>
        /// These lists, with BcGroupLevel above, start empty and are filled by loading or by
        /// DuplicateGroup. Most methods below loop over them without null checks, so they should
        /// stay non-null.
        /// </summary>
        public List<PointSourceBcGroup> BcGroupPointSource = new();
        public List<WithdrawalReturnBcGroup> BcGroupWR = new();
        public List<StructureBcGroup> BcGroupStruct = new();
        public List<JetPlumeBcGroup> BcGroupJet = new();

        /// <summary>
        /// Serialized as "harmonic_forcings", with Order 3 placing it among the class's ordered
        /// JSON members.
        /// </summary>
        [JsonProperty("harmonic_forcings", Order = 3)]
        public List<HarmonicConstituent> Tides = new();

        /// <summary>
        /// 获取所有边界组
        /// </summary>
        /// <returns></returns>
        public List<IBoundaryGroup> GetAllBoundaryGroups()
        {
            // Builds a fresh list on each call in a fixed order: level, point source, structure,
            // jet/plume, then withdrawal/return. Any null typed list is skipped rather than
            // throwing. Adding to or removing from the result does not change the repository's
            // lists, but the group objects themselves are shared.
            List<IBoundaryGroup> boundaryGroups = new List<IBoundaryGroup>();

            if (BcGroupLevel != null)
            {
                boundaryGroups.AddRange(BcGroupLevel.Cast<IBoundaryGroup>());
            }
            if (BcGroupPointSource != null)
            {
                boundaryGroups.AddRange(BcGroupPointSource.Cast<IBoundaryGroup>());
            }
            if (BcGroupStruct != null)
            {
                boundaryGroups.AddRange(BcGroupStruct.Cast<IBoundaryGroup>());
            }
            if (BcGroupJet != null)
            {
                boundaryGroups.AddRange(BcGroupJet.Cast<IBoundaryGroup>());
            }
            if (BcGroupWR != null)
            {
                boundaryGroups.AddRange(BcGroupWR.Cast<IBoundaryGroup>());
            }

            return boundaryGroups;
        }

        /// <summary>
        /// Gets the cell indexes for all the boundary types/classes
        /// , in most cases and by default this includes ignored inactive cells, 
        /// there methods will report and add flag as to those inactive 
        /// </summary>
        public virtual void GetCellIndices()
        {
            // Each group resolves its own cells against the model grid; the report below runs only
            // after every group has been resolved.
            foreach (var group in GetAllBoundaryGroups())
            {
                group.GetCellIndices(_model);
            }

            // 统计仍指向非活动单元的边界数据行并报告，不修改 i/j。
            ReportBoundariesOnMissingCells();
        }

        /// <summary>
        /// 统计仍引用非活动（报废）单元的边界数据行，仅报告不修改。
        /// </summary>
        private void ReportBoundariesOnMissingCells()
        {
            // Works on the raw input data rather than the typed groups, so it also catches rows
            // that did not resolve to a group cell. Returns quietly when the model, its input data
            // or its boundary_conditions is null.
            var bcs = _model?.JsonInputData?.boundary_conditions;
            if (bcs is null) return;

            // firstCol and firstRow keep only the first missing cell found in document order, so
            // the message can name one concrete location.
            int missing = 0, firstCol = 0, firstRow = 0;
            try
            {
                // Converting to a JObject lets one generic walk cover every nested boundary row,
                // whatever its type, by looking for objects that carry both "column" and "row".
                var root = JObject.FromObject(bcs);
                foreach (var obj in root.Descendants().OfType<JObject>())
                {
                    // Skips objects that lack either key, or where either key holds an object or
                    // array instead of a plain value.
                    if (obj["column"] is not JValue colTok || obj["row"] is not JValue rowTok) continue;
                    // Skips values that are not JSON integers, such as strings or floats, so the
                    // int casts below cannot fail on text.
                    if (colTok.Type != JTokenType.Integer || rowTok.Type != JTokenType.Integer) continue;

                    int col = (int)colTok, row = (int)rowTok;
                    // Example: rows at [5,7], [0,0] and [9,2], where the grid has neither [5,7]
                    // nor [9,2]. [0,0] is skipped here, the other two are counted, missing ends at
                    // 2 and the message reads "2 boundary cell(s)… first at [5,7]".
                    if (col <= 0 || row <= 0) continue; // i/j=0 表示尚未匹配（正常初始化）

                    // Grid.Cell is called with column first, then row.
                    if (_model.Grid.Cell(col, row) == null) // 无此单元 = 该边界指向非活动单元
                    {
                        missing++;
                        if (missing == 1) { firstCol = col; firstRow = row; }
                    }
                }
            }
            catch { return; } // 防御：极端形状的 boundary_conditions 不让报告崩掉求解

            // Nothing is logged when every referenced cell exists.
            if (missing == 0) return;

            string text = $"{missing} boundary cell(s) refer to grid cells that are no longer active, first at [{firstCol},{firstRow}]. Re-assign them in Boundary Conditions; they are kept exactly as they are.";
            // The same text goes to the diagnostics list with an "Error: " prefix and to the
            // limited logger without it. The boundary rows themselves are never changed here.
            IODiagnostic.Instance.AddError("Error: " + text);
            LimitedLogger.Log(text);
        }

        public virtual void UpdateCellIndices()
        {
            // Groups are refreshed first; after them, each model module that exists is told to
            // refresh its own cell indices.
            foreach (var group in GetAllBoundaryGroups())
            {
                group.UpdateCellIndices();
            }

            // Each module below is optional, so every call is guarded and a null module is
            // skipped.
            if (_model.HydroModule != null)
            {
                _model.HydroModule.UpdateCellIndices();
            }

            if (_model.AtmModule != null)
            {
                _model.AtmModule.UpdateCellIndices();
            }

            if (_model.WindModule != null)
            {
                _model.WindModule.UpdateCellIndices();
            }

            if (_model.GroundwaterModule != null)
            {
                _model.GroundwaterModule.UpdateCellIndices();
            }

            if (_model.SaltModule != null)
            {
                _model.SaltModule.UpdateCellIndices();
            }

            if (_model.TempModule != null)
            {
                _model.TempModule.UpdateCellIndices();
            }

            if (_model.SFLModule != null)
            {
                _model.SFLModule.UpdateCellIndices();
            }

            // Zoop and, further down, SD hang off WQModule.SubModules; the null-conditional chain
            // skips them when the WQ module or its submodules are absent.
            if (_model.WQModule?.SubModules?.Zoop != null)
            {
                _model.WQModule.SubModules.Zoop.UpdateCellIndices();
            }

            if (_model.SedimentModule != null)
            {
                _model.SedimentModule.UpdateCellIndices();
            }

            if (_model.SedimentBed != null)
            {
                _model.SedimentBed.UpdateCellIndices();
            }

            // SedOrg and SedZLJ are reached through SedimentModule, so a missing sediment module
            // skips both.
            if (_model.SedimentModule?.SedOrg != null)
            {
                _model.SedimentModule.SedOrg.UpdateCellIndices();
            }

            if (_model.SedimentModule?.SedZLJ != null)
            {
                _model.SedimentModule.SedZLJ.UpdateCellIndices();
            }

            if (_model.ChemFate != null)
            {
                _model.ChemFate.UpdateCellIndices();
            }

            if (_model.WQModule != null)
            {
                _model.WQModule.UpdateCellIndices();
            }

            if (_model.IceModule != null)
            {
                _model.IceModule.UpdateCellIndices();
            }

            if (_model.WaveModule != null)
            {
                _model.WaveModule.UpdateCellIndices();
            }

            if (_model.HabitatModule != null)
            {
                _model.HabitatModule.UpdateCellIndices();
            }

            if (_model.WQModule?.SubModules?.SD != null)
            {
                _model.WQModule.SubModules.SD.UpdateCellIndices();
            }

            if (_model.Results != null)
            {
                _model.Results.UpdateCellIndices();
            }

            if (_model.Topo != null)
            {
                _model.Topo.UpdateCellIndices();
            }

            if (_model.Roughness != null)
            {
                _model.Roughness.UpdateCellIndices();
            }

            if (_model.Vegetation != null)
            {
                _model.Vegetation.UpdateCellIndices();
            }

            if (_model.Seepage != null)
            {
                _model.Seepage.UpdateCellIndices();
            }

            if (_model.Wind != null)
            {
                _model.Wind.UpdateCellIndices();
            }

            if (_model.Pressure != null)
            {
                _model.Pressure.UpdateCellIndices();
            }

            if (_model.Rainfall != null)
            {
                _model.Rainfall.UpdateCellIndices();
            }

            if (_model.Evaporation != null)
            {
                _model.Evaporation.UpdateCellIndices();
            }

            if (_model.WindShelter != null)
            {
                _model.WindShelter.UpdateCellIndices();
            }

            if (_model.AtmShading != null)
            {
                _model.AtmShading.UpdateCellIndices();
            }

            if (_model.SnowDepth != null)
            {
                _model.SnowDepth.UpdateCellIndices();
            }

            if (_model.Snowfall != null)
            {
                _model.Snowfall.UpdateCellIndices();
            }

            if (_model.IceThickness != null)
            {
                _model.IceThickness.UpdateCellIndices();
            }

            if (_model.SedZLJ_ERate != null)
            {
                _model.SedZLJ_ERate.UpdateCellIndices();
            }
        }

        /// <summary>
        /// Delegates entirely to the load/save service, which fills the group lists from the input
        /// model.
        /// </summary>
        public void LoadBoundaryConditions(EVRALIX.Data.InputDataModels.boundary_conditions boundary_conditions)
        {
            _loadSaveService.Load(boundary_conditions);
        }

        /// <summary>
        /// The three harmonic calls here are thin pass-throughs to the harmonic service and keep no
        /// state in this class.
        /// </summary>
        public void SetHarmonic(OpenBoundaries openBoundaries)
        {
            _harmonicService.SetHarmonic(openBoundaries);
        }

        public void GetHarmonic(OpenBoundaries openBoundaries)
        {
            _harmonicService.GetHarmonic(openBoundaries);
        }

        public void ReconcileHarmonicConstituents()
        {
            _harmonicService.ReconcileHarmonicConstituents();
        }

        /// <summary>
        /// 把内存中编辑过的边界数据保存为 boundary_conditions
        /// </summary>
        internal EVRALIX.Data.InputDataModels.boundary_conditions SaveBoundaryConditions() => _loadSaveService.Save();

        /// <summary>
        /// Returns the service's head value for a water-level series at the given time.
        /// </summary>
        public double Get_CurSeriesHead(WSELDataSeries pser, double time)
        {
            return _harmonicService.Get_CurSeriesHead(pser, time);
        }

        /// <summary>
        /// isRawTide is passed through unchanged; the service decides how it changes the head.
        /// </summary>
        public double Get_CurBCHead(WSELDataSeries pser, HarmonicDataSeries harser, double time, bool isRawTide)
        {
            return _harmonicService.Get_CurBCHead(pser, harser, time, isRawTide);
        }

        /// <summary>
        /// Applies a harmonic series to the given level cells through the harmonic service.
        /// </summary>
        public void SetTide(HarmonicDataSeries harser, List<BcLevelCell> cells)
        {
            _harmonicService.SetTide(harser, cells);
        }

        /// <summary>
        /// serieIdx is forwarded as given; this method adds no range check.
        /// </summary>
        public void RemoveHarmonicForcing(int serieIdx)
        {
            _harmonicService.RemoveHarmonicForcing(serieIdx);
        }

        public void ResizeBoundaryArrays(bool includeWQ = false)
        {
            // Counts default to 0 when a module or class list is absent. Example: no tracer module
            // and ChemFate with 3 classes gives nDYE 0 and nTOX 3.
            int nDYE = _model.TracerModule?.ClassCount ?? 0;
            int nSED = _model.NSED;
            int nSND = _model.NSND;
            int nTOX = _model.ChemFate?.Classes?.Count ?? 0;
            // Water-quality arrays are sized to NWQV when water quality is switched on or
            // includeWQ forces it. Otherwise nwq is 0.
            int nwq = (includeWQ || _model.IsWaterQualityOn) ? _model.WQModule.NWQV : 0;

            ResizeBoundaryArrays(nDYE, nSED, nSND, nTOX, nwq);
        }

        public void ResizeBoundaryArrays(int nDYE, int nSED, int nSND, int nTOX, int nwq)
        {
            // Resize Global Data Series arrays
            if (_model.GWSER != null)
            {
                // Global groundwater and withdrawal/return series size themselves from the model,
                // not from the counts passed in.
                foreach (var ser in _model.GWSER)
                {
                    ser.ResizeArrays(_model);
                }
            }

            if (_model.QWRSR != null)
            {
                foreach (var ser in _model.QWRSR)
                {
                    ser.ResizeArrays(_model);
                }
            }

            // Resize Boundary Cell Arrays
            foreach (var bcGroup in BcGroupLevel)
            {
                // Open boundaries carry two concentration sets, constant and bottom, so both are
                // resized with the same class counts.
                bcGroup.ResizeArrays(bcGroup.Options.ConstantConcentration, nDYE, nSED, nSND, nTOX, nwq);
                bcGroup.ResizeArrays(bcGroup.Options.BottomConcentration, nDYE, nSED, nSND, nTOX, nwq);
            }

            foreach (var bcGroup in BcGroupPointSource)
            {
                bcGroup.ResizeArrays(bcGroup.Options.ConstantConcentration, nDYE, nSED, nSND, nTOX, nwq);
            }

            foreach (var bcGroup in BcGroupWR)
            {
                // Withdrawal/return groups keep concentrations on each cell pair, so every pair is
                // resized rather than the group options.
                foreach (var bcCell in bcGroup.Cells)
                {
                    bcGroup.ResizeArrays(bcCell.Options.ConstantConcentration, nDYE, nSED, nSND, nTOX, nwq);
                }
            }

            foreach (var bcGroup in BcGroupStruct)
            {
                bcGroup.ResizeArrays(bcGroup.Options.ConstantConcentration, nDYE, nSED, nSND, nTOX, nwq);
            }

            foreach (var bcGroup in BcGroupJet)
            {
                bcGroup.ResizeArrays(bcGroup.Options.ConstantConcentration, nDYE, nSED, nSND, nTOX, nwq);
            }
        }

        public BoundaryCell FindBCCell(Cell cell, BoundaryGroupBase group)
        {
            // Searches the typed lists in a fixed order: level, point source, withdrawal/return,
            // structure, jet/plume. The first group whose lookup gives a cell of its own type
            // wins.
            int ic = cell.Col;
            int jc = cell.Row;
            BoundaryCell val = null;

            foreach (var g in BcGroupLevel)
            {
                val = g.FindBcCell(ic, jc);
                // The type test both checks for a hit and confirms the cell kind; a result of the
                // wrong type does not stop the search.
                if (val is BcLevelCell)
                {
                    group = g;
                    return val;
                }
            }

            foreach (var g in BcGroupPointSource)
            {
                val = g.FindBcCell(ic, jc);
                if (val is BcPtSrcCell)
                {
                    group = g;
                    return val;
                }
            }

            foreach (var g in BcGroupWR)
            {
                val = g.FindBcCell(ic, jc);
                if (val is BcWRPair)
                {
                    group = g;
                    return val;
                }
            }

            foreach (var g in BcGroupStruct)
            {
                val = g.FindBcCell(ic, jc);
                if (val is BcStructCell)
                {
                    group = g;
                    return val;
                }
            }

            foreach (var g in BcGroupJet)
            {
                val = g.FindBcCell(ic, jc);
                if (val is BcJetPlumeCell)
                {
                    group = g;
                    return val;
                }
            }
            // Reached only when no group held a matching cell of its own type.
            return val;
        }

        /// <summary>
        /// 查找包含此单元的边界组。
        /// </summary>
        public BoundaryGroupBase FindBcGroup(Cell cell)
        {
            // Uses the same search order as FindBCCell and returns the owning group instead of the
            // cell, or null when no group holds [Col,Row].
            int ic = cell.Col;
            int jc = cell.Row;

            foreach (var g in BcGroupLevel)
            {
                var bc = g.FindBcCell(ic, jc);
                if (bc is BcLevelCell) return g;
            }
            foreach (var g in BcGroupPointSource)
            {
                var bc = g.FindBcCell(ic, jc);
                if (bc is BcPtSrcCell) return g;
            }
            foreach (var g in BcGroupWR)
            {
                var bc = g.FindBcCell(ic, jc);
                if (bc is BcWRPair) return g;
            }
            foreach (var g in BcGroupStruct)
            {
                var bc = g.FindBcCell(ic, jc);
                if (bc is BcStructCell) return g;
            }
            foreach (var g in BcGroupJet)
            {
                var bc = g.FindBcCell(ic, jc);
                if (bc is BcJetPlumeCell) return g;
            }
            return null;
        }

        public OpenBcGroup FindBcGroupByName(List<OpenBcGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            // Searches only when bcCell is a level cell; a null or differently typed cell returns
            // null without looking at the list.
            OpenBcGroup retGroups = null;

            if (bcCell is BcLevelCell bc)
            {
                foreach (var grps in groups)
                {
                    if (grps != null)
                    {
                        // Each group is asked with the typed cell and name. The first non-null
                        // answer ends the loop, and null entries in the list are skipped.
                        retGroups = grps.FindBcGroupByName(bc, grpName);
                    }

                    if (retGroups != null)
                    {
                        break;
                    }
                }
            }

            return retGroups;
        }

        public PointSourceBcGroup FindBcGroupByName(List<PointSourceBcGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            // Same pattern as the open-boundary overload, limited to point-source cells.
            PointSourceBcGroup retGroup = null;

            if (bcCell is BcPtSrcCell bc)
            {
                foreach (PointSourceBcGroup grps in groups)
                {
                    if (grps != null)
                    {
                        retGroup = grps.FindBcGroupByName(bc, grpName);
                    }

                    if (retGroup != null)
                    {
                        break;
                    }
                }
            }

            return retGroup;
        }

        public StructureBcGroup FindBcGroupByName(List<StructureBcGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            // Same pattern, limited to structure cells.
            StructureBcGroup retGroup = null;

            if (bcCell is BcStructCell bc)
            {
                foreach (var grps in groups)
                {
                    if (grps != null)
                    {
                        retGroup = grps.FindBcGroupByName(bc, grpName);
                    }

                    if (retGroup != null)
                    {
                        break;
                    }
                }
            }

            return retGroup;
        }

        public JetPlumeBcGroup FindBcGroupByName(List<JetPlumeBcGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            // Same pattern, limited to jet/plume cells.
            JetPlumeBcGroup retGroup = null;

            if (bcCell is BcJetPlumeCell bc)
            {
                foreach (var grps in groups)
                {
                    if (grps != null)
                    {
                        retGroup = grps.FindBcGroupByName(bc, grpName);
                    }

                    if (retGroup != null)
                    {
                        break;
                    }
                }
            }

            return retGroup;
        }

        public WithdrawalReturnBcGroup FindBcGroupByName(List<WithdrawalReturnBcGroup> groups, string grpName, int grpId, int grpType, BoundaryCell bcCell = null)
        {
            // Same pattern, limited to withdrawal/return pairs.
            WithdrawalReturnBcGroup retGroup = null;

            if (bcCell is BcWRPair bc)
            {
                foreach (var grps in groups)
                {
                    if (grps != null)
                    {
                        retGroup = grps.FindBcGroupByName(bc, grpName);
                    }

                    if (retGroup != null)
                    {
                        break;
                    }
                }
            }

            return retGroup;
        }

        public void CleanUpBC()
        {
            // Each typed list is merged only within itself; groups of different types are never
            // compared with each other.
            MergeDuplicateGroups(BcGroupPointSource);
            MergeDuplicateGroups(BcGroupLevel);
            MergeDuplicateGroups(BcGroupStruct);
            MergeDuplicateGroups(BcGroupWR);
            MergeDuplicateGroups(BcGroupJet);
        }

        private void MergeDuplicateGroups<T>(List<T> groups) where T : class, ICleanable<T>
        {
            // Every ordered pair with i < j is visited once. Example: three groups give calls
            // (0,1), (0,2) and (1,2). groups.Count is re-read on every pass of both loops.
            for (int i = 0; i < groups.Count; i++)
            {
                T baseGrp = groups[i];
                for (int j = i + 1; j < groups.Count; j++)
                {
                    // The earlier group is always the receiver, so anything merged flows toward
                    // the lower index.
                    baseGrp.CleanUpBC(groups[j]);
                }
            }
        }

        public void RemoveGroup()
        {
            // Drops groups left with no cells, for example after merging or after removing
            // inactive cells.
            BcGroupPointSource.RemoveAll(g => g.Cells.Count < 1);
            BcGroupLevel.RemoveAll(g => g.Cells.Count < 1);
            BcGroupWR.RemoveAll(g => g.Cells.Count < 1);
            BcGroupStruct.RemoveAll(g => g.Cells.Count < 1);
            BcGroupJet.RemoveAll(g => g.Cells.Count < 1);
        }

        public void CheckBoundaryGroupCells(List<IValidatable> GroupList)
        {
            foreach (var group in GroupList)
            {
                // Passes true to every group's Validate; the list may mix group types since only
                // IValidatable is needed.
                group.Validate(true);
            }
        }

        public void RemoveInactiveBoundaryCells()
        {
            // Prunes the cells of point source, jet/plume, level and structure groups. Groups
            // emptied by this stay in their lists until RemoveGroup runs.
            foreach (var group in BcGroupPointSource)
            {
                group.Cells.RemoveAll(c => !c.BoundaryCellIsActive());
            }

            foreach (var group in BcGroupJet)
            {
                group.Cells.RemoveAll(c => !c.BoundaryCellIsActive());
            }

            foreach (var group in BcGroupLevel)
            {
                group.Cells.RemoveAll(c => !c.BoundaryCellIsActive());
            }

            foreach (var group in BcGroupStruct)
            {
                group.Cells.RemoveAll(c => !c.BoundaryCellIsActive());
            }
        }

        #region Boundary Conditions Reporting
        /// <summary>
        /// Gets a detailed record of the model boundary conditions.
        /// <para> The boundary reporting record includes number and details on each boundary group,
        /// cell details, inclosing water quality reporting.</para>
        /// </summary>
        /// <param name="isSeparated">By default separate itself from any attachement in the report</param>
        /// <returns>The boundary conditions reporting record in html 5.0</returns>
        public string BoundaryReport(bool isSeparated = true)
        {
            // Writes an HTML page: a header, one table of group counts and data-series counts,
            // then a footer or a rule depending on isSeparated.
            var sw = new StringWriter();
            Report.WriteReportHeader(sw, "Boundary Conditions", isSeparated);

            sw.WriteLine("<table>");

            Report.WriteTableCategoryRow(sw, "Number of Boundary Groups");

            if (BcGroupLevel != null)
            {
                // The third argument is true only when the count is above zero, so empty
                // categories are written differently from non-empty ones.
                Report.WriteTableRow(sw, "Open Boundaries", BcGroupLevel.Count.ToString(), BcGroupLevel.Count > 0);
            }

            if (BcGroupPointSource != null)
            {
                Report.WriteTableRow(sw, "Point Source Boundaries", BcGroupPointSource.Count.ToString(), BcGroupPointSource.Count > 0);
            }

            if (BcGroupStruct != null)
            {
                Report.WriteTableRow(sw, "Hydraulic Structures", BcGroupStruct.Count.ToString(), BcGroupStruct.Count > 0);
            }

            if (BcGroupWR != null)
            {
                Report.WriteTableRow(sw, "Withdrawal/Return Structures", BcGroupWR.Count.ToString(), BcGroupWR.Count > 0);
            }

            if (BcGroupJet != null)
            {
                Report.WriteTableRow(sw, "Jet/Plume Structures", BcGroupJet.Count.ToString(), BcGroupJet.Count > 0);
            }

            Report.WriteTableCategoryRow(sw, "Number of Input Tables and Series");

            if (_model.QSER != null)
            {
                Report.WriteTableRow(sw, "Point Source Data Series", _model.QSER.Count.ToString(), _model.QSER.Count > 0);
            }

            if (_model.PSER != null)
            {
                Report.WriteTableRow(sw, "Water level Data Series", _model.PSER.Count.ToString(), _model.PSER.Count > 0);
            }

            if (_model.FLOWTABLE != null)
            {
                Report.WriteTableRow(sw, "Hydraulic Structure Stage/Flow Tables", _model.FLOWTABLE.Count.ToString(), _model.FLOWTABLE.Count > 0);
            }

            if (_model.QCTLSER != null)
            {
                Report.WriteTableRow(sw, "Hydraulic Structure Gate Postion Series", _model.QCTLSER.Count.ToString(), _model.QCTLSER.Count > 0);
            }

            if (_model.QWRSR != null)
            {
                Report.WriteTableRow(sw, "Withdrawal/Return Data Series", _model.QWRSR.Count.ToString(), _model.QWRSR.Count > 0);
            }

            if (_model.SSER != null)
            {
                Report.WriteTableRow(sw, "Salinity Data Series", _model.SSER.Count.ToString(), _model.SSER.Count > 0);
            }

            if (_model.TSER != null)
            {
                Report.WriteTableRow(sw, "Temperature Data Series", _model.TSER.Count.ToString(), _model.TSER.Count > 0);
            }

            if (_model.TracerModule?.DataSeries != null)
            {
                Report.WriteTableRow(sw, "Tracer Data Series", _model.TracerModule.DataSeries.Count.ToString(), _model.TracerModule.DataSeries.Count > 0);
            }

            // With the SedZLJ option the SDSER count is labelled as suspended sediment and SNSER
            // is not listed. Otherwise SDSER is cohesive and SNSER is non-cohesive.
            if (_model.SedimentModule != null)
            {
                if (_model.SedimentModule.IsSedZLJ)
                {
                    if (_model.SDSER != null)
                    {
                        Report.WriteTableRow(sw, "Suspended Sediment Data Series", _model.SDSER.Count.ToString(), _model.SDSER.Count > 0);
                    }
                }
                else
                {
                    if (_model.SDSER != null)
                    {
                        Report.WriteTableRow(sw, "Cohesive Sediment Data Series", _model.SDSER.Count.ToString(), _model.SDSER.Count > 0);
                    }

                    if (_model.SNSER != null)
                    {
                        Report.WriteTableRow(sw, "Non-cohesive Sediment Data Series", _model.SNSER.Count.ToString(), _model.SNSER.Count > 0);
                    }
                }
            }

            // Contaminant series are listed only when the chemical fate module exists, even if the
            // series lists themselves are set.
            if (_model.ChemFate != null)
            {
                if (_model.TXSER != null)
                {
                    Report.WriteTableRow(sw, "Contaminant Data Series", _model.TXSER.Count.ToString(), _model.TXSER.Count > 0);
                }

                if (_model.TXDRY != null)
                {
                    Report.WriteTableRow(sw, "Contaminant Dry Series", _model.TXDRY.Count.ToString(), _model.TXDRY.Count > 0);
                }

                if (_model.TXWET != null)
                {
                    Report.WriteTableRow(sw, "Contaminant Wet Series", _model.TXWET.Count.ToString(), _model.TXWET.Count > 0);
                }
            }

            if (_model.WQModule != null && _model.WQModule.CWQSR != null)
            {
                Report.WriteTableRow(sw, "Eutrophication Data Series", _model.WQModule.CWQSR.Count.ToString(), _model.WQModule.CWQSR.Count > 0);
            }

            if (_model.WindModule?.WSER != null)
            {
                Report.WriteTableRow(sw, "Wind Data Series", _model.WindModule.WSER.Count.ToString(), _model.WindModule.WSER.Count > 0);
            }

            if (_model.AtmModule != null && _model.AtmModule.ASER != null)
            {
                Report.WriteTableRow(sw, "Atmospheric Data Series", _model.AtmModule.ASER.Count.ToString(), _model.AtmModule.ASER.Count > 0);
            }

            sw.WriteLine("</table>");

            // A stand-alone report is closed with the footer; one embedded in a larger report ends
            // with a horizontal rule.
            if (isSeparated)
            {
                Report.WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Gets a report on the boundary groups; it includes, cell details, boundary node relation.
        /// </summary>
        /// <typeparam name="T"> Boundary type: level, point source, structure, withdrawal/return, jet/plume</typeparam>
        /// <param name="items">The collection of Boundary groups</param>
        /// <param name="idx">The item name; empty selects all names</param>
        /// <param name="isSeparated">By default separate itself from any attachement in the report</param>
        /// <returns>The boundary groups reporting record in html 5.0</returns>
        public string BCGroupReport<T>(List<T> items, int idx, bool isSeparated = true) where T : BoundaryGroupBase
        {
            var sw = new StringWriter();

            // A null or empty list returns an empty string, so no header or table is written.
            if (items == null || items.Count == 0) return string.Empty;

            // idx is 1-based. A value from 1 to Count reports that single group; any other value,
            // including 0 or Count+1, falls through to the all-groups table. Example: three groups
            // with idx 2 report items[1]; idx 0 or 4 report all three.
            if (idx > 0 && idx <= items.Count)
            {
                var item = items[idx - 1];
                if (item != null)
                {
                    //necessary solution for relating the boundary groups
                    if (items[idx - 1] is PointSourceBcGroup grp)
                    {
                        // The single-group path hands the whole layout to the group's WriteReport,
                        // with no header, footer or rule added here.
                        grp.WriteReport(sw, grp.Name, isSeparated, true);
                    }
                    else if (items[idx - 1] is OpenBcGroup grp1)
                    {
                        grp1.WriteReport(sw, grp1.Name, isSeparated, true);
                    }
                    else if (items[idx - 1] is StructureBcGroup grp2)
                    {
                        grp2.WriteReport(sw, grp2.Name, isSeparated, true);
                    }
                    else if (items[idx - 1] is WithdrawalReturnBcGroup grp3)
                    {
                        grp3.WriteReport(sw, grp3.Name, isSeparated, true);
                    }
                    else if (items[idx - 1] is JetPlumeBcGroup grp4)
                    {
                        grp4.WriteReport(sw, grp4.Name, isSeparated, true);
                    }
                }
            }
            else
            {
                var item = items[0];
                if (item != null)
                {
                    // The page title comes from the first item's Type only. An unlisted type, or a
                    // null first item, leaves the table without a header.
                    string name = item.Type switch
                    {
                        BoundaryType.OpenBC => "Water Level",
                        BoundaryType.PointSource => "Point Source",
                        BoundaryType.WithdrawalReturn => "Withdrawal/Return",
                        BoundaryType.Structure => "Structure",
                        BoundaryType.JetPlume => "Jet/Plume",
                        _ => null,
                    };

                    if (name != null)
                    {
                        Report.WriteReportHeader(sw, name, isSeparated);
                    }
                }

                sw.WriteLine("<table>");

                // Enumerate all possible Data 
                foreach (T? item1 in items.OfType<T>())
                {
                    //necessary solution for relating the boundary groups
                    if (item1 is PointSourceBcGroup grp)
                    {
                        grp.BCGroup(sw, grp.Name, true);
                    }
                    else if (item1 is OpenBcGroup grp1)
                    {
                        grp1.BCGroup(sw, grp1.Name, true);
                    }
                    else if (item1 is StructureBcGroup grp2)
                    {
                        grp2.BCGroup(sw, grp2.Name, true);
                    }
                    else if (item1 is WithdrawalReturnBcGroup grp3)
                    {
                        grp3.BCGroup(sw, grp3.Name, true);
                    }
                    else if (item1 is JetPlumeBcGroup grp4)
                    {
                        grp4.BCGroup(sw, grp4.Name, true);
                    }
                }

                sw.WriteLine("</table>");

                if (isSeparated)
                {
                    Report.WriteReportFooter(sw);
                }
                else
                {
                    sw.WriteLine("<hr>");
                }
            }

            return sw.ToString();
        }
        #endregion // Boundary Conditions Reporting

        /// <summary>
        /// Be cautious to use this method as it includes inactive/includede cells
        /// </summary>
        /// <typeparam name="TCell"></typeparam>
        /// <param name="groups"></param>
        /// <returns></returns>
        public int GetMaxCellIDInGroupByType<TCell>(IEnumerable<BoundaryGroup<TCell>> groups) where TCell : BoundaryCell
        {
            // Flattens every group's cells, treating a null Cells list as empty, and returns the
            // largest ID. Example: groups holding IDs {3, 8} and {5} give 8; no groups, no cells
            // or a null argument give 0.
            return groups?.SelectMany(g => g.Cells ?? Enumerable.Empty<TCell>()).Select(c => c.ID).DefaultIfEmpty(0).Max() ?? 0;
        }
        #endregion Boundary Condition Import


        #region 对话框请求：唯一组名生成与侧组（复制/另存）
        /// <summary>
        /// 收集所有边界组中已使用的组名 (忽略大小写)。
        /// </summary>
        /// <param name="excludeId">排除指定 ID 的组 (用于重命名时排除自身)</param>
        private HashSet<string> GetGroupNames(BoundaryType type, string excludeId = null)
        {
            // The exclusion matches on Options.ID, so a group being renamed does not collide with
            // its own current name. Unknown types yield an empty set.
            IEnumerable<string> names = type switch
            {
                BoundaryType.OpenBC => BcGroupLevel.Where(g => excludeId is null || g.Options.ID != excludeId).Select(g => g.Name),
                BoundaryType.PointSource => BcGroupPointSource.Where(g => excludeId is null || g.Options.ID != excludeId).Select(g => g.Name),
                BoundaryType.WithdrawalReturn => BcGroupWR.Where(g => excludeId is null || g.Options.ID != excludeId).Select(g => g.Name),
                BoundaryType.Structure => BcGroupStruct.Where(g => excludeId is null || g.Options.ID != excludeId).Select(g => g.Name),
                BoundaryType.JetPlume => BcGroupJet.Where(g => excludeId is null || g.Options.ID != excludeId).Select(g => g.Name),
                _ => Enumerable.Empty<string>(),
            };
            // Names are stored as they are, untrimmed, and compared ignoring case, so "Open_1" and
            // "open_1" count as the same name.
            return new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only the candidate name is trimmed. Example: " open_1 " matches an existing "Open_1",
        /// and a null name is checked as the empty string.
        /// </summary>
        public bool IsGroupNameExists(BoundaryType type, string name, string excludeId = null)
            => GetGroupNames(type, excludeId).Contains((name ?? string.Empty).Trim());

        /// <summary>
        /// 为新建边界组按边界类型顺延生成唯一名称
        /// </summary>
        public string GenerateUniqueGroupName(BoundaryType type, string excludeId = null)
        {
            // Unknown types use the "Group_" prefix, but GetGroupNames returns no names for them,
            // so the first call always yields "Group_1".
            string prefix = type switch
            {
                BoundaryType.PointSource => "Flow_",
                BoundaryType.Structure => "Struct_",
                BoundaryType.OpenBC => "Open_",
                BoundaryType.WithdrawalReturn => "WR_",
                BoundaryType.JetPlume => "Jetplume_",
                _ => "Group_",
            };
            // Takes the smallest free number from 1 upward, so gaps are reused. Example: with
            // Open_1 and Open_3 in use, the next open group is Open_2.
            var names = GetGroupNames(type, excludeId);
            int number = 1;
            while (names.Contains(prefix + number)) number++;
            return prefix + number;
        }

        /// <summary>
        /// 为复制边界组生成唯一名称 (在源名后追加 _Copy，重名则继续追加数字)。
        /// </summary>
        public string GenerateUniqueCopyName(BoundaryType type, string sourceName)
        {
            // No ID is excluded here, because the copy does not exist yet.
            var names = GetGroupNames(type);
            string baseName = sourceName + "_Copy";
            if (!names.Contains(baseName)) return baseName;
            // Numbering starts at 2 and is appended with no separator. Example: with "Pump_Copy"
            // taken the result is "Pump_Copy2", then "Pump_Copy3".
            int number = 2;
            while (names.Contains(baseName + number)) number++;
            return baseName + number;
        }

        /// <summary>
        /// 生成新的边界组 ID。
        /// </summary>
        public string GenerateUniqueGroupId()
        {
            // The GUID's string is reduced to its 32-bit hash and printed as lowercase hex, so the
            // ID has at most 8 hex digits. A negative hash prints as its two's-complement form,
            // such as "ffffffff" for -1.
            return Guid.NewGuid().ToString().GetHashCode().ToString("x");
        }

        public PointSourceBcGroup DuplicateGroup(PointSourceBcGroup source)
        {
            // Serializing and then deserializing the options gives the copy its own option
            // objects, so editing the clone does not change the source group.
            // The cells go into the options first: GroupCells is otherwise refreshed only on save.
            source.Options.GroupCells = source.GetGroupCells();
            var opts = JsonConvert.DeserializeObject<PointSourceBoundaryGroup>(JsonConvert.SerializeObject(source.Options));
            // A fresh ID and copy name are set before the group is built, so the clone never
            // shares either with the source.
            opts.ID = GenerateUniqueGroupId();
            opts.Name = GenerateUniqueCopyName(BoundaryType.PointSource, source.Name);
            // The group number follows the list size at call time. Example: four point-source
            // groups give the clone number 5.
            int newGID = BcGroupPointSource.Count + 1;

            // These four settings are copied straight from the source group object onto the clone
            // after construction.
            var clone = new PointSourceBcGroup(_model, newGID, opts)
            {
                Type = source.Type,
                iForcing = source.iForcing,
                GrpType = source.GrpType,
                MLOnly = source.MLOnly
            };
            // Cell indices are resolved before the clone is added, so it enters the list already
            // matched to the grid.
            clone.GetCellIndices(_model);
            BcGroupPointSource.Add(clone);
            return clone;
        }

        public OpenBcGroup DuplicateGroup(OpenBcGroup source)
        {
            // Same steps as the point-source overload: refresh GroupCells on the source, deep-copy
            // the options through JSON, then assign a new ID and copy name.
            source.Options.GroupCells = source.GetGroupCells();
            var opts = JsonConvert.DeserializeObject<OpenBoundaryGroup>(JsonConvert.SerializeObject(source.Options));
            opts.ID = GenerateUniqueGroupId();
            opts.Name = GenerateUniqueCopyName(BoundaryType.OpenBC, source.Name);
            // Numbered as open-boundary count plus one, then resolved against the grid and
            // appended to BcGroupLevel.
            int newGID = BcGroupLevel.Count + 1;

            var clone = new OpenBcGroup(_model, newGID, opts)
            {
                Type = source.Type,
                iForcing = source.iForcing,
                GrpType = source.GrpType,
                MLOnly = source.MLOnly
            };
            clone.GetCellIndices(_model);
            BcGroupLevel.Add(clone);
            return clone;
        }

        public StructureBcGroup DuplicateGroup(StructureBcGroup source)
        {
            // Same duplication steps, using the structure options type and the structure name
            // space.
            source.Options.GroupCells = source.GetGroupCells();
            var opts = JsonConvert.DeserializeObject<StructureBoundaryGroup>(JsonConvert.SerializeObject(source.Options));
            opts.ID = GenerateUniqueGroupId();
            opts.Name = GenerateUniqueCopyName(BoundaryType.Structure, source.Name);
            // Numbered as structure count plus one and appended to BcGroupStruct after its cells
            // are resolved.
            int newGID = BcGroupStruct.Count + 1;

            var clone = new StructureBcGroup(_model, newGID, opts)
            {
                Type = source.Type,
                iForcing = source.iForcing,
                GrpType = source.GrpType,
                MLOnly = source.MLOnly
            };
            clone.GetCellIndices(_model);
            BcGroupStruct.Add(clone);
            return clone;
        }

        public WithdrawalReturnBcGroup DuplicateGroup(WithdrawalReturnBcGroup source)
        {
            // Same duplication steps, using the withdrawal/return options type and name space.
            source.Options.GroupCells = source.GetGroupCells();
            var opts = JsonConvert.DeserializeObject<WRBoundaryGroup>(JsonConvert.SerializeObject(source.Options));
            opts.ID = GenerateUniqueGroupId();
            opts.Name = GenerateUniqueCopyName(BoundaryType.WithdrawalReturn, source.Name);
            // Numbered as withdrawal/return count plus one and appended to BcGroupWR after its
            // cells are resolved.
            int newGID = BcGroupWR.Count + 1;

            var clone = new WithdrawalReturnBcGroup(_model, newGID, opts)
            {
                Type = source.Type,
                iForcing = source.iForcing,
                GrpType = source.GrpType,
                MLOnly = source.MLOnly
            };
            clone.GetCellIndices(_model);
            BcGroupWR.Add(clone);
            return clone;
        }

        public JetPlumeBcGroup DuplicateGroup(JetPlumeBcGroup source)
        {
            // Same duplication steps, using the jet/plume options type and name space.
            source.Options.GroupCells = source.GetGroupCells();
            var opts = JsonConvert.DeserializeObject<JetPlumeBoundaryGroup>(JsonConvert.SerializeObject(source.Options));
            opts.ID = GenerateUniqueGroupId();
            opts.Name = GenerateUniqueCopyName(BoundaryType.JetPlume, source.Name);
            // Numbered as jet/plume count plus one and appended to BcGroupJet after its cells are
            // resolved.
            int newGID = BcGroupJet.Count + 1;

            var clone = new JetPlumeBcGroup(_model, newGID, opts)
            {
                Type = source.Type,
                iForcing = source.iForcing,
                GrpType = source.GrpType,
                MLOnly = source.MLOnly
            };
            clone.GetCellIndices(_model);
            BcGroupJet.Add(clone);
            return clone;
        }
        #endregion // 对话框请求：唯一组名生成与侧组（复制/另存）

        /// <summary>
        /// 更新点源组的化学边界值。依赖水质滤器ICSER8加载，将其调整为在水质之前或之后分开，加载 前offet 为0，加载 后offet 为 水质之前的偏移量
        /// </summary>
        /// <typeparam name="TCell"></typeparam>
        /// <param name="groups"></param>
        /// <param name="psCells"></param>
        /// <param name="off"></param>
        public void UpdateICSER_WQPointSource<TCell>(List<BoundaryGroup<TCell>> groups, List<WQ_PointSource> psCells, int off) where TCell : BoundaryCell
        {
            // Only cells that are point-source cells are considered; cells of other kinds in the
            // given groups are ignored.
            foreach (var group in groups)
            {
                foreach (var pc in group.Cells)
                {
                    if (pc is BcPtSrcCell cell)
                    {
                        foreach (var ps in psCells)
                        {
                            // Null entries in psCells are skipped.
                            if (ps is not null)
                            {
                                // Update if found in boundary IPS/JPS condition
                                if ((cell.Options.column_idx == ps.IPS) && (cell.Options.row_idx == ps.JPS))
                                {
                                    // Only a series index larger than off is shifted. Example: off
                                    // 4 and ICSER8 7 give 3, which is also copied into CSeries;
                                    // ICSER8 4 or lower stays unchanged and the search moves on to
                                    // the next entry.
                                    if (ps.ICSER8 > off)
                                    {
                                        ps.ICSER8 -= off;
                                        ps.CSeries = ps.ICSER8;
                                        // Stops after the first entry adjusted for this cell, so
                                        // one cell shifts at most one matching water-quality point
                                        // source.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
