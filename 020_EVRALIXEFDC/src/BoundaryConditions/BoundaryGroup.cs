using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.EFDC.Properties;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Equality and hashing use only Index, so two groups with the same Index compare equal
    /// whatever cells they hold.
    /// </summary>
    public class BoundaryGroup<T> : BoundaryGroupBase, IIndexable where T : BoundaryCell
    {
        /// <summary>
        /// Pairs the text shown in a report with the first non-zero series id found, as produced by
        /// SummarizeCellSeries.
        /// </summary>
        protected readonly record struct CellSeriesSummary(string Description, int SeriesId);

        /// <summary>
        /// Order matters: FindBcCellIndex and GetGridCell index into this list, and the label
        /// fallback, WriteBoundaries and the report writers all read Cells[0]. The report writers
        /// therefore rely on BCGroup returning early for an empty group.
        /// </summary>
        public List<T> Cells = new List<T>();

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>Clone copy of the boundary group</returns>
        public BoundaryGroup<T> Clone()
        {
            // The copy shares this group's Model, and Index is set both by the constructor and
            // again in the initializer. Cells are not copied here; they are added one by one
            // below.
            BoundaryGroup<T> group = new BoundaryGroup<T>(Model, Index)
            {
                Index = Index,
                Type = Type,
                Tag = Tag,
                Volume = Volume,
                iForcing = iForcing,
                GrpType = GrpType,
                MLOnly = MLOnly,
            };
            foreach (var cell in Cells)
            {
                // Each cell's own Clone result is cast back to T, so a Clone that returns another
                // type throws InvalidCastException.
                group.Add((T)cell.Clone());
            }
            group.JetPlumeType = JetPlumeType;
            return group;
        }

        /// <summary>
        /// Populate the base properties from an object that is <b>not</b> of base type.
        /// This method is intended to be used as part of cloning.
        /// </summary>
        /// <param name="target">The object to be populated.</param>
        protected void CloneBaseTo(BoundaryGroup<T> target)
        {
            target.Index = Index;
            target.Type = Type;
            target.Tag = Tag;
            target.Volume = Volume;
            target.iForcing = iForcing;
            target.GrpType = GrpType;
            target.MLOnly = MLOnly;
            foreach (T cell in Cells)
            {
                target.Add((T)cell.Clone());
            }
            target.JetPlumeType = JetPlumeType;
        }

        /// <summary>
        /// Null-tolerant count for callers through the base type; most other members use
        /// Cells.Count directly and would throw if Cells were set to null.
        /// </summary>
        public override int CellCnt()
        {
            if (Cells != null)
                return Cells.Count;
            else
                return 0;
        }

        /// <summary>
        /// 0=Not Applicable
        /// 1=DYE * QSUM  
        /// 2=DXE * QSUM     
        /// 3=(DXE + DXY) * QSUM Public
        /// 4=(DXE))(DYE) * QSUM
        /// 6=AvergeCellCount * QSUM
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="FlowMultiplier"></param>
        /// <returns></returns>
        public override float RQSMUL(Cell cell, int FlowMultiplier)
        {
            // Selects the per-cell flow multiplier from the code. For a cell with DX=100 and
            // DY=50, code 1 gives 50, 2 gives 100, 3 gives 150 and 4 gives 5000. Code 6 splits
            // flow evenly, so 4 cells give 0.25 each, and an empty group gives 1. Code 0, 5 and
            // any other value fall to the default of 1.
            switch (FlowMultiplier)
            {
                case 1:
                    return cell.DY;
                case 2:
                    return cell.DX;
                case 3:
                    return cell.DX + cell.DY;
                case 4:
                    return cell.DX * cell.DY;
                case 6:
                    return Cells.Count > 0 ? (1.0f / Cells.Count) : 1.0f;
                default:
                    return 1.0f;
            }
        }

        /// <summary>
        /// Stores the model that the geometry, renumbering and report members read through m_model;
        /// Cells starts empty.
        /// </summary>
        public BoundaryGroup(Model model, int idx)
        {
            m_model = model;
            Index = idx;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Renumbers one entry of the supplied dictionary in place after the series at zero-based
        /// position seriesid has been removed. With seriesid=2 a stored 3 becomes 0, a stored 5
        /// becomes 4, and a stored 2 is unchanged. A missing key or a stored 0 leaves the
        /// dictionary untouched.
        /// </summary>
        public void DeleteEachSerieTypeInGroup(SeriesKey type, Dictionary<SeriesKey, int> SeriesIndices, int seriesid)
        {
            var boundaryIdx = SeriesIndices;
            if (boundaryIdx.ContainsKey(type) && boundaryIdx[type] > 0)
            {
                if (boundaryIdx[type] == (seriesid + 1))
                    boundaryIdx[type] = 0;
                else if (boundaryIdx[type] > seriesid + 1)
                    boundaryIdx[type] = boundaryIdx[type] - 1;
            }
            else
                return;
        }

        /// <summary>
        /// Only asks for confirmation and returns the user's answer; it deletes nothing, so the
        /// caller must act on DialogResult.Yes.
        /// </summary>
        public DialogResult ShowMessage(string name)
        {
            var result = DialogService.Show($"Do you really want to delete BC Group {name} and all associated series?",
                                            "Delete BC Group",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Warning);
            return result;
        }

        /// <summary>
        /// Deletes all BCs and time-series. The GUI equivalent is the ShowMessage for confirmation.
        /// </summary>
        /// <param name="model">The EFDC model</param>
        /// <param name="forced">Should this act without confirmation dialogs?</param>
        public virtual void DeleteBCSandSeries(Model model, bool forced = false)
        {
            RemoveTagLabel();
        }

        /// <summary>
        /// Acts only when Tag holds a TextLabel, and removes it from its parent, which is cast to
        /// LabelList.
        /// </summary>
        protected void RemoveTagLabel()
        {
            if (Tag is TextLabel txt)
            {
                var list = (LabelList)txt.Parent;
                list.Remove(txt);
            }
        }

        /// <summary>
        /// For each constituent switched on in the model, removes the series this group points to
        /// from the matching model list and renumbers all groups. Each call uses a different
        /// SeriesKey, so renumbering done by one call does not change the key read by the next.
        /// Disabled constituents are skipped even if an index is stored.
        /// </summary>
        public void DeleteConcentrationSeriesInGroup(Model m_model, Dictionary<SeriesKey, int> SeriesIndices)
        {
            var boundaryIdx = SeriesIndices;
            //Salinity, check main panel flag and group value flags
            RemoveConcentrationSeries(m_model.IsSalinityOn, SeriesKey.Salinity     , boundaryIdx, m_model.SSER);
            RemoveConcentrationSeries(m_model.IsTemperatureOn, SeriesKey.Temperature   , boundaryIdx, m_model.TSER);
            RemoveConcentrationSeries(m_model.TracerModule.Enabled, SeriesKey.Tracer        , boundaryIdx, m_model.TracerModule.DataSeries);
            RemoveConcentrationSeries(m_model.IsShellfishOn, SeriesKey.Shellfish     , boundaryIdx, m_model.SFLSR);
            RemoveConcentrationSeries(m_model.ChemFate.Enabled, SeriesKey.Toxic         , boundaryIdx, m_model.TXSER);
            RemoveConcentrationSeries(m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled, SeriesKey.Cohesive      , boundaryIdx, m_model.SDSER);
            RemoveConcentrationSeries(m_model.SedimentModule.SedOrg.NonCohesives.Enabled, SeriesKey.NonCohesive   , boundaryIdx, m_model.SNSER);
            RemoveConcentrationSeries(m_model.IsWaterQualityOn, SeriesKey.Eutrophication, boundaryIdx, m_model.WQModule.CWQSR);
        }

        /// <summary>
        /// Renumber series ids in cells after the Deleted SeriesID !!!
        /// </summary>
        public void AdjustBCAfterDeleteConcentrationSeries(SeriesKey type, int seriesid)
        {
            // Exceptions are logged and swallowed, so a failure part-way leaves earlier groups
            // renumbered and later ones unchanged.
            try
            {
                //PoinSource
                foreach (PointSourceBcGroup bc in m_model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    bc.DeleteEachSerieTypeInGroup(type, bc.Options.SeriesIndices, seriesid);
                }
                //Jet
                foreach (JetPlumeBcGroup bc in m_model.BoundaryConditionRepository.BcGroupJet)
                {
                    bc.DeleteEachSerieTypeInGroup(type, bc.Options.SeriesIndices, seriesid);
                }
                //Lever
                foreach (OpenBcGroup bc in m_model.BoundaryConditionRepository.BcGroupLevel)
                {
                    bc.DeleteEachSerieTypeInGroup(type, bc.Options.SeriesIndices, seriesid);
                }
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(ex.Message);                
            }
        }

        /// <summary>
        /// Renumbers flow-type series references after a deletion, using the same rule: an id equal
        /// to seriesid + 1 becomes 0, and higher ids drop by one. Which fields are touched depends
        /// on both the boundary type and the series type, and all groups of that type in the
        /// repository are updated.
        /// </summary>
        public void AdjustOtherBC(Model m_model, BoundaryType bcType, int seriesid, DataSeriesType seriesType)
        {
            switch (bcType)
            {
                case BoundaryType.PointSource:
                    // Point sources keep a per-cell flow series id, so each cell of each group is
                    // checked.
                    foreach (PointSourceBcGroup group in m_model.BoundaryConditionRepository.BcGroupPointSource)
                    {
                        foreach (BcPtSrcCell cell in group.Cells)
                        {
                            if (seriesType == DataSeriesType.Flow)
                            {
                                // With seriesid=0, a cell on series 1 is cleared to 0 and a cell
                                // on series 4 moves to 3.
                                if (cell.Options.FlowSeriesId == seriesid + 1)
                                    cell.Options.FlowSeriesId = 0;
                                else if (cell.Options.FlowSeriesId > seriesid + 1)
                                    cell.Options.FlowSeriesId = cell.Options.FlowSeriesId - 1;
                            }
                        }
                    }
                    break;

                case BoundaryType.OpenBoundary:
                    foreach (OpenBcGroup group in m_model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        foreach (BcLevelCell cell in group.Cells)
                        {
                            // Water-level deletions affect PrimaryId, and also TertiaryId when the
                            // open-boundary forcing type is above zero.
                            if (seriesType == DataSeriesType.WaterLevel)
                            {
                                if (cell.Options.PrimaryId == seriesid + 1)
                                    cell.Options.PrimaryId = 0;
                                else if (cell.Options.PrimaryId > seriesid + 1)
                                    cell.Options.PrimaryId = cell.Options.PrimaryId - 1;

                                // TertiaryId is renumbered only while the open-boundary forcing
                                // type is positive; otherwise it is left as stored.
                                if (m_model.JsonInputData.boundary_conditions.openbc.ForcingType > 0)
                                {
                                    if (cell.Options.TertiaryId == seriesid + 1)
                                        cell.Options.TertiaryId = 0;
                                    else if (cell.Options.TertiaryId > seriesid + 1)
                                        cell.Options.TertiaryId = cell.Options.TertiaryId - 1;
                                }
                            }
                            // Open-boundary flow series are tracked in SecondaryId, independently
                            // of the water-level ids above.
                            if (seriesType == DataSeriesType.OpenBoundaryFlow)
                            {
                                if (cell.Options.SecondaryId == seriesid + 1)
                                    cell.Options.SecondaryId = 0;
                                else if (cell.Options.SecondaryId > seriesid + 1)
                                    cell.Options.SecondaryId = cell.Options.SecondaryId - 1;
                            }
                        }
                    }
                    break;

                case BoundaryType.JetPlume:
                    foreach (JetPlumeBcGroup group in m_model.BoundaryConditionRepository.BcGroupJet)
                    {
                        // Withdrawal-return series are referenced both by the group and by each
                        // cell's SecondaryId; both go through the shared RenumberSeriesId helper.
                        if (seriesType == DataSeriesType.WithdrawalReturn)
                        {
                            group.Options.WRSeriesId = BoundaryGroupBase.RenumberSeriesId(group.Options.WRSeriesId, seriesid);
                            foreach (BcJetPlumeCell cell in group.Cells)
                            {
                                cell.Options.SecondaryId = BoundaryGroupBase.RenumberSeriesId(cell.Options.SecondaryId, seriesid);
                            }
                        }
                        // The jet flow series id is held once per group, not per cell.
                        if (seriesType == DataSeriesType.Flow)
                        {
                            if (group.Options.FlowSeriesId == seriesid + 1)
                                group.Options.FlowSeriesId = 0;
                            else if (group.Options.FlowSeriesId > seriesid + 1)
                                group.Options.FlowSeriesId = group.Options.FlowSeriesId - 1;
                        }
                    }
                    break;
                
                case BoundaryType.WithdrawalReturn:
                    // Withdrawal-return groups react only to deletion of a withdrawal-return
                    // series; any other series type leaves them unchanged.
                    if (seriesType != DataSeriesType.WithdrawalReturn)
                        break;
                    foreach (WithdrawalReturnBcGroup group in m_model.BoundaryConditionRepository.BcGroupWR)
                    {
                        foreach (BcWRPair pair in group.Cells)
                        {
                            // Each pair's options are renumbered by the WithdrawalReturnBcGroup
                            // helper.
                            WithdrawalReturnBcGroup.RenumberWRSeries(pair.Options, seriesid);
                        }
                    }
                    break;
                
                case BoundaryType.Structure:
                case BoundaryType.None:
                    break;
            }
        }

        /// <summary>
        /// Places the label at the group centroid, falling back to the first cell's location.
        /// Returns null when no position is available, including for an empty group.
        /// </summary>
        public override TextLabel AddToLabelText(string name)
        {
            Point3D loc = Centroid;
            if (loc == null && Cells != null && Cells.Count > 0)
            {
                T cel = Cells[0];
                if (cel != null)
                {
                    loc = cel.Location(m_model.Grid);
                }
            }
            if (loc != null)
            {
                return new TextLabel(loc.X, loc.Y, loc.Z, name);
            }
            return null;
        }

        /// <summary>
        /// Writes the group as polyline blocks: the name, a "count  2" header, then one "x y" line
        /// per point. A group of two or more cells gives one block through all cell locations. A
        /// single cell gives a cross of two 2-point blocks, each 100 units long. An empty group
        /// writes nothing.
        /// </summary>
        public override void WriteBoundariesLDB(StreamWriter fo, string name)
        {
            Point3D loc;
            if (Cells.Count > 1)
            {
                fo.WriteLine(name);
                fo.WriteLine("{0}  {1}", Cells.Count, 2);
                foreach (T cell in Cells)
                {
                    BoundaryCell bc = cell;
                    loc = bc.Location(m_model.Grid);
                    if (loc != null)
                    {
                        double x1 = loc.X;
                        double y1 = loc.Y;

                        fo.WriteLine("{0} {1}", x1, y1);
                    }
                }
            }
            else if (Cells.Count == 1)
            {
                BoundaryCell bc = Cells[0];
                loc = bc.Location(m_model.Grid);
                if (loc != null)
                {
                    fo.WriteLine(name);
                    fo.WriteLine("{0}  {1}", 2, 2);
                    // For a cell at (1000, 2000) the horizontal arm runs from (950, 2000) to
                    // (1050, 2000), and the vertical arm from (1000, 1950) to (1000, 2050).
                    double x1 = loc.X - 50;
                    double y1 = loc.Y;
                    fo.WriteLine("{0} {1}", x1, y1);
                    x1 = loc.X + 50;
                    y1 = loc.Y;
                    fo.WriteLine("{0} {1}", x1, y1);
                    fo.WriteLine(name);
                    fo.WriteLine("{0}  {1}", 2, 2);
                    x1 = loc.X;
                    y1 = loc.Y - 50;
                    fo.WriteLine("{0} {1}", x1, y1);
                    x1 = loc.X;
                    y1 = loc.Y + 50;
                    fo.WriteLine("{0} {1}", x1, y1);
                }
            }
        }

        /// <summary>
        /// Writes one point for the whole group, taken from its first cell, with the name appended
        /// only when isName is set. Empty groups and cells without a location produce no line.
        /// </summary>
        public override void WriteBoundaries(StreamWriter fo, string name, bool isName = false)
        {
            if (Cells.Count > 0)
            {
                BoundaryCell bc = Cells[0];
                var loc = bc.Location(m_model.Grid);
                if (loc != null)
                {
                    double x1 = loc.X;
                    double y1 = loc.Y;
                    if (isName)
                        fo.WriteLine("{0} {1} {2}", x1, y1, name); 
                    else
                        fo.WriteLine("{0} {1}", x1, y1);
                }
            }
        }

        /// <summary>
        /// Returns the centroid of the boundary cells
        /// </summary>
        public Point3D Centroid
        {
            // Recomputed on every read as the arithmetic mean of the cell locations that are not
            // null. Cells at (0,0,0) and (10,4,2) give (5,2,1). With no located cells it returns
            // null rather than dividing by zero.
            get
            {
                double l_x = 0, l_y = 0, l_z = 0;
                int l_cnt = 0;
                Annotation loc;
                foreach (T cel in Cells)
                {
                    loc = cel.Location(m_model.Grid);
                    if (loc != null)
                    {
                        l_x += loc.X;
                        l_y += loc.Y;
                        l_z += loc.Z;
                        ++l_cnt;
                    }
                }
                if (l_cnt < 1)
                {
                    return null;
                }
                return new Point3D(l_x / l_cnt, l_y / l_cnt, l_z / l_cnt);
            }
        }

        /// <summary>
        /// Gets the cells of the specified type.
        /// </summary>
        /// <typeparam name="TCellType">The type of cells to return.</typeparam>
        public IEnumerable<TCellType> GetCellsAs<TCellType>() where TCellType : BoundaryCell
        {
            // Filters by runtime type, lazily: cells that are not TCellType are skipped rather
            // than cast.
            return Cells.OfType<TCellType>();
        }

        public void Add(T cell)
        {
            Cells.Add(cell);
        }

        public override void Clear()
        {
            Cells.Clear();
        }

        /// <summary>
        /// Forwards to each cell in list order; cell-specific work lives in the cell's own
        /// GetCellIndices.
        /// </summary>
        public virtual void GetCellIndices(Model model)
        {
            foreach (T cel in Cells)
            {
                BoundaryCell cell = cel;
                cell.GetCellIndices(model);
            }
        }

        /// <summary>
        /// Forwards to each cell's UpdateCellIndices in list order.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            foreach (T cel in Cells)
            {
                BoundaryCell cell = cel;
                cell.UpdateCellIndices();
            }
        }

        /// <summary>
        /// Returns the group's own cell whose FindBcCell matches, not the value that call returned;
        /// the first match in list order wins.
        /// </summary>
        public override BoundaryCell FindBcCell(int col, int row)
        {
            foreach (T cel in Cells)
            {
                BoundaryCell cell = cel;
                if (cell.FindBcCell(col, row) != null)
                {
                    return cell;
                }
            }
            return null;
        }

        #region for table splits
        /// <summary>
        /// Same search as FindBcCell, but returns the position in Cells, or -1 when no cell
        /// matches.
        /// </summary>
        public override int FindBcCellIndex(int col, int row)
        {
            var l_cnt = Cells.Count;
            for (var i = 0; i < l_cnt; i++)
            {
                var cell = Cells[i];
                if (cell.FindBcCell(col, row) != null)
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion

        /// <summary>
        /// i selects a cell of this group, and j is passed on to that cell's GetGridCell. The
        /// result is null when i is at or past the cell count.
        /// </summary>
        public override Cell GetGridCell(int i, int j)
        {
            var l_cnt = CellCnt();
            if (i < l_cnt)
            {
                return Cells[i].GetGridCell(j);
            }
            return null;
        }

        /// <summary>
        /// Linear search for the first cell with a matching ID; returns default(T), which is null,
        /// when none matches.
        /// </summary>
        public virtual T FindBcCellById(int cellId)
        {
            foreach (T cel in Cells)
            {
                if (cel.ID == cellId)
                {
                    return cel;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Keeps the tracer count at one or more before resizing; the other counts are passed
        /// through unchanged.
        /// </summary>
        public virtual void ResizeArrays(TimeConstantConcentrations cons, int ndye, int nsed, int nsnd, int ntox, int nwq = 0)
        {
            if (ndye < 1) ndye = 1;
            cons.ResizeArrays(ndye, nsed, nsnd, ntox, nwq);
        }

        /// <summary>
        /// Base groups have no drawable shape; the Build*Polyline helpers below exist for types
        /// that return one.
        /// </summary>
        public virtual List<Polyline3D> Location(Grid grid)
        {
            return new List<Polyline3D>();
        }

        /// <summary>
        /// Converts the stored 1-based id to the zero-based list index, removes that series, then
        /// renumbers every group. For example, Salinity=3 with five salinity series removes
        /// SSER[2]: groups on 3 go to 0, and groups on 4 and 5 go to 3 and 4. Ids of 0, or ids
        /// beyond the list, remove nothing.
        /// </summary>
        private void RemoveConcentrationSeries<TSeries>(bool isEnabled, SeriesKey type, Dictionary<SeriesKey, int> indexMap, List<TSeries> series)
        {
            if (!isEnabled)
                return;
            if (indexMap.TryGetValue(type, out var i) && i > 0)
            {
                var j = i - 1;
                if (j >= 0 && j < series.Count)
                {
                    series.RemoveAt(j);
                    AdjustBCAfterDeleteConcentrationSeries(type, j);
                }
            }
        }

        /// <summary>
        /// Builds a single polyline for the point-source flavours, where the
        /// cells are best rendered as a Marker- rather than Continuous-styled
        /// polyline. Empty bcgroups still return one polyline (with zero
        /// points) to preserve the long-standing rendering contract.
        /// </summary>
        protected List<Polyline3D> BuildMarkerPolyline(Grid grid, SymbolStyle style)
        {
            var polyline = new Polyline3D
            {
                IsClosed = false,
                Style = null,
            };
            foreach (T cel in Cells)
            {
                var cell = (BoundaryCell)cel;
                polyline.Add(cell.Location(grid));
            }
            polyline.Marker = new SymbolObject
            {
                Size = 12,
                FillColor = Color.Yellow,
                Outline = new Pen(Color.Black),
                Style = style,
            };
            return new List<Polyline3D> { polyline };
        }

        /// <summary>
        /// Builds one polyline per cell, rendered as a continuous line of the
        /// supplied colour. Empty bcgroups return an empty list.
        /// </summary>
        protected List<Polyline3D> BuildPerCellPolylines(Grid grid, Color color)
        {
            var polylines = new List<Polyline3D>();
            foreach (T cel in Cells)
            {
                var cell = (BoundaryCell)cel;
                var polyline = new Polyline3D
                {
                    IsClosed = false,
                    Style = new Pen(color, 2),
                };
                polyline.Points.AddRange(cell.Locations(grid));
                polylines.Add(polyline);
            }
            return polylines;
        }

        /// <summary>
        /// Reads optional keys from a parsed section. An iForcing value that fails to parse sets
        /// iForcing to 0, because int.TryParse writes 0 to its out argument on failure. QMult is
        /// applied only when it parses, and absent keys leave the current values unchanged.
        /// </summary>
        public void Read_EE_QMult_BC(Dictionary<string, string> dic)
        {
            if (dic.ContainsKey("iForcing"))
            {
                int.TryParse(dic["iForcing"], out iForcing);
            }

            if (dic.ContainsKey("QMult"))
            {
                int mult;
                if (int.TryParse(dic["QMult"], out mult))
                {
                    ApplyFlowMultiplier(mult);
                }
            }
        }

        /// <summary>
        /// Hook for derived groups to store the flow multiplier; the base ignores it.
        /// </summary>
        protected virtual void ApplyFlowMultiplier(int val)
        {
        }

        /// <summary>
        /// Each grid row carries its meaning in tags: column 0's Tag holds the ConstituentType as
        /// an integer, and column 1's Tag holds the array index into the matching constituent
        /// array. Rows with a null value are skipped. A row whose constituent is switched off in
        /// the model is ignored, so its stored constant stays as it was. Both cells must be
        /// DataGridViewTextBoxCell, or the cast throws.
        /// </summary>
        public void UpdateConstant(DataGridView dgvConst, TimeConstantConcentrations cons, BoundaryCell bcCell = null)
        {
            var l_list = dgvConst.Rows;

            var cntr = l_list.Count;
            for (var i = 0; i < cntr; i++)
            {
                var nameCell = (DataGridViewTextBoxCell)l_list[i].Cells[0];
                var valueCell = (DataGridViewTextBoxCell)l_list[i].Cells[1];

                var typ = (ConstituentType)Convert.ToInt32(nameCell.Tag);
                var idx = Convert.ToInt32(valueCell.Tag);
                if (valueCell.Value != null)
                {
                    switch (typ)
                    {
                        case ConstituentType.Salinity:
                            if(m_model.IsSalinityOn)
                                cons.Salinity = valueCell.Value.ToString().ParseFltSafe(cons.Salinity);
                            break;

                        case ConstituentType.Temperature:
                            if (m_model.IsTemperatureOn)
                                cons.Temperature = valueCell.Value.ToString().ParseFltSafe(cons.Temperature);
                            break;

                        case ConstituentType.Dye:
                            if (m_model.TracerModule.Enabled)
                                cons.Tracers[idx] = valueCell.Value.ToString().ParseFltSafe(cons.Tracers[idx]);
                            break;

                        case ConstituentType.SFL:
                            if (m_model.IsShellfishOn)
                                cons.ShellfishLarvae = valueCell.Value.ToString().ParseFltSafe(cons.ShellfishLarvae);
                            break;

                        case ConstituentType.Cohesive:
                            if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
                                cons.CohesiveSediment[idx] = valueCell.Value.ToString().ParseFltSafe(cons.CohesiveSediment[idx]);
                            break;

                        case ConstituentType.NonCohesive:
                            if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
                                cons.NonCohesiveSediment[idx] = valueCell.Value.ToString().ParseFltSafe(cons.NonCohesiveSediment[idx]);
                            break;

                        case ConstituentType.Toxic:
                            if (m_model.ChemFate.Enabled)
                                cons.Chemfate[idx] = valueCell.Value.ToString().ParseFltSafe(cons.Chemfate[idx]);
                            break;

                        case ConstituentType.WQ:
                            if (m_model.IsWaterQualityOn)
                                cons.Eutrophication[idx] = (valueCell.Value?.ToString() ?? "0").ParseFltSafe(cons.Eutrophication[idx]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each row's series choice into the dictionary. Column 0's Tag supplies the
        /// SeriesKey and the combo cell's Tag supplies the id, which overwrites or adds the entry.
        /// A null Tag leaves any existing entry untouched.
        /// </summary>
        public void UpdateTimeVarying(DataGridView dgvVariable, Dictionary<SeriesKey, int> SeriesIndices)
        {
            var l_list = dgvVariable.Rows;

            var cntr = l_list.Count;
            for (var i = 0; i < cntr; i++)
            {
                var nameCell = (DataGridViewTextBoxCell)l_list[i].Cells[0];
                var seriesCell = (DataGridViewComboBoxCell)l_list[i].Cells[1];

                var key = (SeriesKey)nameCell.Tag;
                if (seriesCell.Tag != null)
                {
                    var idx = Convert.ToInt32(seriesCell.Tag);
                    SeriesIndices[key] = idx;
                }
            }
        }

        /// <summary>
        /// Is it's equal return TRUE
        /// </summary>        
        public override bool Equals(object obj)
        {
            // Any object that is a BoundaryGroup<T>, including a derived group, is compared only
            // by Index; groups with another cell type never compare equal.
            if (!(obj is BoundaryGroup<T> comp))
            {
                return false;
            }
            return Index.Equals(comp.Index);
        }

        public override int GetHashCode()
        {
            // Uses the same Index as Equals, so equal groups hash alike in dictionaries and sets.
            return Index.GetHashCode();
        }

        /// <summary>
        /// Writes one plain-text section. For idx=3 it writes "[BCGroup_3]", then ID, BCType as an
        /// integer, nCells and iForcing lines, and ends with a blank line.
        /// </summary>
        public void Write_EE_Boundary_EE10(StreamWriter fo, int idx, string name)
        {
            fo.WriteLine("[BCGroup_{0}]", idx);
            fo.WriteLine("ID={0}", name);
            fo.WriteLine("BCType={0}", (int)Type);
            fo.WriteLine("nCells={0}", Cells.Count);
            fo.WriteLine("iForcing={0}", iForcing);
            fo.WriteLine();
        }

        public void Write_EE_Boundary(IniFile fi, IBaseBoundaryGroup Options, string Section, int idx)
        {
            // The total group count across all five repository lists is rewritten on every call,
            // with the same value each time.
            fi.WriteInteger("General", "nBCGroups",
                m_model.BoundaryConditionRepository.BcGroupPointSource.Count + 
                m_model.BoundaryConditionRepository.BcGroupJet.Count + 
                m_model.BoundaryConditionRepository.BcGroupLevel.Count +
                m_model.BoundaryConditionRepository.BcGroupStruct.Count +
                m_model.BoundaryConditionRepository.BcGroupWR.Count);
            var bcindex = $"BCGroup_{idx}";
            fi.WriteString(bcindex, "ID", Options.Name);
            fi.WriteInteger(bcindex, "BCType", (int)Type);
            fi.WriteInteger(bcindex, "nCells", Cells.Count);
            fi.WriteInteger(bcindex, "QMult", Options.FlowMultiplier);
            fi.WriteInteger(bcindex, "iForcing", iForcing);
            //write BC series
            int l_series = 1;
            foreach (var item in Options.SeriesIndices)
            {
                fi.WriteInteger(bcindex, $"CSeries_{l_series}", item.Value);
                l_series += 1;
            }
            // Cell-specific keys are left to the WriteCellSpecificData hook, with cells numbered
            // from 1 in list order.
            int l_cell = 1;
            foreach (T cel in Cells)
            {
                var cell = (BoundaryCell)cel;
                WriteCellSpecificData(fi, bcindex, cell, l_cell, Options);
                l_cell += 1;
            }
        }

        /// <summary>
        /// Base groups write no per-cell keys.
        /// </summary>
        protected virtual void WriteCellSpecificData(IniFile fi, string subSection, BoundaryCell cell, int k, IBaseBoundaryGroup options)
        {

        }

        /// <summary>
        /// Returns one entry per cell in list order, including null entries for cells without a
        /// location.
        /// </summary>
        public override List<Annotation> GetLocation()
        {
            var locList = new List<Annotation>();
            foreach (T cel in Cells)
            {
                BoundaryCell cell = cel;
                locList.Add(cell.Location(m_model.Grid));
            }
            return locList;
        }

        /// <summary>
        /// Constant hooks default to 0; the report writers divide them by SumConstant when it is
        /// positive.
        /// </summary>
        protected virtual float GetConstantSalinity() { return 0.0f; }
        protected virtual float GetConstantTemp() { return 0.0f; }
        protected virtual float GetConstantDye() { return 0.0f; }
        protected virtual float GetConstantSED() { return 0.0f; }
        protected virtual float GetConstantSND() { return 0.0f; }
        protected virtual float GetConstantTOX() { return 0.0f; }
        /// <summary>
        /// With the base value of 0, every constituent writer takes its "no constant" branch.
        /// </summary>
        protected virtual float SumConstant() { return 0f; }

        /// <summary>
        /// When a derived group returns false, the series rows report "Not Used" even if an id is
        /// stored.
        /// </summary>
        protected virtual bool IsQSERUsed() { return true; }

        /// <summary>
        /// Writes a series row and a constant row. The stored 1-based id must be between 1 and the
        /// SSER count to be named. When qconst is positive, the constant is
        /// GetConstantSalinity()/qconst, so 50 over 10 reports "5 ppt". Otherwise open boundaries
        /// show the Options value, labelled bottom, and the consb value, labelled top. Other types
        /// report "Not Used". Cells[0] is read, so the group must not be empty.
        /// </summary>
        protected void BcCellSalt(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            var boundaryIdx = Options.SeriesIndices;
            if (this.Model.IsSalinityOn)
            {
                var key = SeriesKey.Salinity;
                var bcCell = (BoundaryCell)Cells[0];
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.SSER.Count)
                {
                    var serName = this.Model.SSER[idx - 1].Name;
                    Report.WriteTableRow(sw, $"Salinity Series {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"Salinity Series", "Not Used", true);
                }
                if (qconst > 0f)
                {
                    var salt = GetConstantSalinity() / qconst;
                    Report.WriteTableRow(sw, "Constant Salinity", salt.ToString() + " ppt", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        Report.WriteTableRow(sw, "Constant Bottom / Top Salinity", Options.ConstantConcentration.Salinity.ToString() + " / " + consb.Salinity.ToString() + " ppt", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, "Constant Salinity", "Not Used", true);
                    }
                }
            }
            else
            {
                Report.WriteTableRow(sw, "Salinity", "Not Used", true);
            }
        }

        /// <summary>
        /// Same two-row pattern as salinity, using TSER and GetConstantTemp in degrees Celsius.
        /// </summary>
        protected void BcCellTemp(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            var boundaryIdx = Options.SeriesIndices;
            if (this.Model.IsTemperatureOn)
            {
                var key = SeriesKey.Temperature;
                var bcCell = (BoundaryCell)Cells[0];
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.TSER.Count)
                {
                    var serName = this.Model.TSER[idx - 1].Name;
                    Report.WriteTableRow(sw, $"Temperature Series {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"Temperature Series", "Not Used", true);
                }
                if (qconst > 0f)
                {
                    var temp = GetConstantTemp() / qconst;
                    Report.WriteTableRow(sw, "Constant Temperature", $"{temp} ℃", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        Report.WriteTableRow(sw, "Constant Bottom / Top Temperature", Options.ConstantConcentration.Temperature.ToString() + " / " + consb.Temperature.ToString() + " ℃", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, "Constant Temperature", "Not Used", true);
                    }
                }
            }
            else
            {
                Report.WriteTableRow(sw, "Temperature", "Not Used", true);
            }
        }

        /// <summary>
        /// Same series and qconst logic as salinity, using the tracer module's series list.
        /// </summary>
        protected void BcCellDye(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            var boundaryIdx = Options.SeriesIndices;

            if (this.Model.TracerModule.Enabled)
            {
                var key = SeriesKey.Tracer;
                var bcCell = (BoundaryCell)Cells[0];
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.TracerModule.DataSeries.Count)
                {
                    var serName = this.Model.TracerModule.DataSeries[idx - 1].Name;
                    Report.WriteTableRow(sw, $"Tracer Series {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"Tracer Series", "Not Used", true);
                }
                if (qconst > 0f)
                {
                    var tracer = GetConstantDye() / qconst;
                    Report.WriteTableRow(sw, "Constant Tracer", $"{tracer} mg/L", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        // Sums the first ClassCount tracer values, bounding each list by its own
                        // length. With ClassCount=3 and a bottom list of [1, 2], the bottom total
                        // is 3.
                        float topTracer = 0, botTracer = 0;
                        for (int i = 0; i < this.Model.TracerModule.ClassCount; i++)
                        {
                            if (i < Options.ConstantConcentration.Tracers.Count)
                                botTracer += Options.ConstantConcentration.Tracers[i];
                            if (i < consb.Tracers.Count)
                                topTracer += consb.Tracers[i];
                        }
                        Report.WriteTableRow(sw, "Constant Bottom / Top Tracer", $"{botTracer} / {topTracer} mg/L", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, "Constant Tracer", "Not Used", true);
                    }
                }
            }
            else
            {
                Report.WriteTableRow(sw, "Tracer", "Not Used", true);
            }
        }

        /// <summary>
        /// Reports cohesive and then non-cohesive sediment. Under SedZLJ the cohesive rows are
        /// labelled "Sediment"/"TSS" and the class count comes from NSXD; otherwise they are
        /// labelled "Cohesives" and NSED is used.
        /// </summary>
        protected void BcCellSed(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            var boundaryIdx = Options.SeriesIndices;
            var sedMod = this.Model.SedimentModule;

            var bcCell = (BoundaryCell)Cells[0];
            if (this.Model.SedimentModule.SedZLJ.Enabled || this.Model.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                var key = SeriesKey.Cohesive;
                var desc = sedMod.IsSedZLJ ? "Sediment Series" : "Cohesives Series";
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.SDSER.Count)
                {
                    var serName = this.Model.SDSER[idx - 1].Name;
                    Report.WriteTableRow(sw, $"{desc} {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"{desc}", "Not Used", true);
                }
                var name = sedMod.IsSedZLJ ? "TSS" : "Cohesives";
                var cnt = sedMod.IsSedZLJ ? this.Model.NSXD : this.Model.NSED;
                if (qconst > 0f)
                {
                    var cohesive = GetConstantSED() / qconst;
                    Report.WriteTableRow(sw, $"Constant {name}", $"{cohesive} mg/L", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        // Totals the first cnt cohesive classes for the bottom (Options) and top
                        // (consb) constants.
                        float topCohesive = 0, botCohesive = 0;
                        for (int i = 0; i < cnt; i++)
                        {
                            botCohesive += Options.ConstantConcentration.CohesiveSediment[i];
                            topCohesive += consb.CohesiveSediment[i];
                        }
                        Report.WriteTableRow(sw, $"Constant Bottom / Top {name}", $"{botCohesive} / {topCohesive} mg/L", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, $"Constant {name}", "Not Used", true);
                    }
                }
            }
            else
            {
                Report.WriteTableRow(sw, "Cohesives", "Not Used", true);
            }
            if (this.Model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                var key = SeriesKey.NonCohesive;
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.SNSER.Count)
                {
                    var serName = this.Model.SNSER[idx - 1].Name;
                    Report.WriteTableRow(sw, $"Non-Cohesives Series {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"Non-Cohesives Series", "Not Used", true);
                }
                if (qconst > 0f)
                {
                    var noncohesive = GetConstantSND() / qconst;
                    Report.WriteTableRow(sw, "Constant Non-Cohesives", $"{noncohesive} mg/L", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        float topCohesive = 0, botCohesive = 0;
                        // The non-cohesive loop stops at whichever is smaller, the consb array
                        // length or NSND.
                        for (int i = 0; i < consb.NonCohesiveSediment.Count() && i < this.Model.NSND; i++)
                        {
                            botCohesive += Options.ConstantConcentration.NonCohesiveSediment[i];
                            topCohesive += consb.NonCohesiveSediment[i];
                        }
                        Report.WriteTableRow(sw, "Constant Bottom / Top Non-Cohesives", $"{botCohesive} / {topCohesive} mg/L", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, "Constant Non-Cohesives", "Not Used", true);
                    }
                }
            }
            else
            {
                // Under SedZLJ no non-cohesive row is written when non-cohesives are off.
                if (!sedMod.IsSedZLJ)
                    Report.WriteTableRow(sw, "Non-Cohesives", "Not Used", true);
            }
        }

        /// <summary>
        /// Same two-row pattern with TXSER and GetConstantTOX; open boundaries sum the first
        /// ChemFate.ClassCount values of each constant array.
        /// </summary>
        protected void BcCellTox(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            var boundaryIdx = Options.SeriesIndices;
            if (this.Model.ChemFate.Enabled)
            {
                var key = SeriesKey.Toxic;
                var bcCell = (BoundaryCell)Cells[0];
                var isUsed = IsQSERUsed();
                if (isUsed && boundaryIdx.TryGetValue(key, out int idx) && idx > 0 && idx <= this.Model.TXSER.Count)
                {
                    var serName = this.Model.TXSER[idx - 1].Name;
                    Report.WriteTableRow(sw, $"Contaminant Series {idx}", serName, true);
                }
                else
                {
                    Report.WriteTableRow(sw, $"Contaminant Series", "Not Used", true);
                }
                if (qconst > 0f)
                {
                    var toxics = GetConstantTOX() / qconst;
                    Report.WriteTableRow(sw, "Constant Toxics", $"{toxics} µg/L", true);
                }
                else
                {
                    if (Type == BoundaryType.OpenBoundary)
                    {
                        float topToxics = 0, botToxics = 0;
                        for (int i = 0; i < this.Model.ChemFate.ClassCount; i++)
                        {
                            botToxics += Options.ConstantConcentration.Chemfate[i];
                            topToxics += consb.Chemfate[i];
                        }
                        Report.WriteTableRow(sw, "Constant Bottom / Top Toxics", $"{botToxics} / {topToxics} µg/L", true);
                    }
                    else
                    {
                        Report.WriteTableRow(sw, "Constant Toxics", "Not Used", true);
                    }
                }

            }
            else
            {
                Report.WriteTableRow(sw, "Toxics", "Not Used", true);
            }
        }

        /// <summary>
        /// When water quality is off, a single row is written and nothing else.
        /// </summary>
        protected void BcCellWQ(StringWriter sw, IBaseBoundaryGroup Options, TimeConstantConcentrations consb, float qconst = 0.0f)
        {
            if (!this.Model.IsWaterQualityOn)
            {
                Report.WriteTableRow(sw, "Eutrophication", "Not Used", true);
                return;
            }

            var key = SeriesKey.Eutrophication;
            var boundaryIdx = Options.SeriesIndices;
            var bcCell = (BoundaryCell)Cells[0];

            var isUsed = IsQSERUsed();
            // Besides the 1-based bounds check, a null CWQSR list also leads to "Not Used".
            if (isUsed &&
                this.Model.WQModule.CWQSR != null &&
                boundaryIdx.ContainsKey(key) &&
                boundaryIdx[key] > 0 &&
                boundaryIdx[key] <= this.Model.WQModule.CWQSR.Count)
            {
                var serName = this.Model.WQModule.CWQSR[boundaryIdx[key] - 1].Name;
                Report.WriteTableRow(sw, $"Eutrophication Conc Series {boundaryIdx[key]}", serName, true);
            }
            else
            {
                Report.WriteTableRow(sw, "Eutrophication Series", "Not Used", true);
            }
            // With qconst positive, the raw stored constants are listed, not divided by qconst.
            // The Eutrophication array is laid out as the WQ classes, then the phytoplankton
            // classes, then the zooplankton classes. i advances for every class, active or not, so
            // with 3 WQ classes the first phyto value sits at index 3.
            if (qconst > 0f)
            {
                int i = 0;
                for (int j = 0; j < this.Model.WQModule.Classes.Count; j++)
                {
                    if (j < this.Model.WQModule.Classes.Count &&
                        this.Model.WQModule.Classes[j].ISTRWQ > 0)
                    {
                        Report.WriteTableRow(sw, $"Const {this.Model.WQModule.Classes[j].ParID}", Options.ConstantConcentration.Eutrophication[j].ToString() + " mg/L", true);
                    }
                    i++;
                }

                if (this.Model.WQModule.SubModules.Phyto != null)
                {
                    for (int j = 0; j < this.Model.WQModule.SubModules.Phyto.Classes.Count; j++)
                    {
                        if (j < this.Model.WQModule.SubModules.Phyto.Classes.Count &&
                            this.Model.WQModule.SubModules.Phyto.Classes[j].IsActive)
                        {
                            Report.WriteTableRow(sw, $"Const {this.Model.WQModule.SubModules.Phyto.Classes[j].Name}", Options.ConstantConcentration.Eutrophication[i].ToString() + " mg/L", true);
                        }
                        i++;
                    }
                }

                if (this.Model.WQModule.SubModules.Zoop != null)
                {
                    for (int j = 0; j < this.Model.WQModule.SubModules.Zoop.Classes.Count; j++)
                    {
                        if (j < this.Model.WQModule.SubModules.Zoop.Classes.Count &&
                            this.Model.WQModule.SubModules.Zoop.Classes[j].IsActive)
                        {
                            Report.WriteTableRow(sw, $"Const {this.Model.WQModule.SubModules.Zoop.Classes[j].Name}", Options.ConstantConcentration.Eutrophication[i].ToString() + " mg/L", true);
                        }
                        i++;
                    }
                }
            }
            else
            {
                Report.WriteTableRow(sw, "Constant Eutrophication", "Not Used", true);
            }
        }

        /// <summary>
        /// Empty groups stop after the optional category row, which also keeps the helpers below
        /// from reading Cells[0].
        /// </summary>
        public override void BCGroup(StringWriter sw, string Name, bool isDisplayGroupName = true)
        {
            if (isDisplayGroupName) //There are no category rows for SUBWEL and SUBEMLs,will mess comparison unless flag is here.
            {
                Report.WriteTableCategoryRow(sw, Name);
            }
            if (this.Cells.Count == 0)
                return;

            WriteBCGroupTypeHeader(sw);
            Report.WriteTableRow(sw, CellCountLabel, this.Cells.Count.ToString(), true);

            // The derived override supplies begin and end offsets in days from the base date, plus
            // the options and top concentrations. The base version returns null options, which
            // skips the constituent section.
            var (t1, t2, options, consb) = WriteBCGroupTimeSeriesInfo(sw);
            WriteDataRange(sw, t1, t2);

            if (HasConstituentReports && options is not null)
                WriteConstituentReports(sw, options, consb);
        }

        /// <summary>
        /// Label and noun used in report text; derived groups can rename what their cells are
        /// called.
        /// </summary>
        protected virtual string CellCountLabel => "# Cells";
        protected virtual string CellNounPlural => "cells";

        /// <summary>
        /// Collapses per-cell series assignments into a single summary: the shared
        /// series id (if all cells agree), or a "Varies" string (if they differ),
        /// with a parenthetical noting how many cells have no series when the
        /// group is mixed.
        /// </summary>
        protected CellSeriesSummary SummarizeCellSeries(Func<T, int> getSeriesId, Func<int, string> getSeriesName,
                                                        Func<T, bool> applies = null)
        {
            var allIds = Cells
                .Where(c => applies == null || applies(c))
                .Select(c => Math.Max(getSeriesId(c), 0))
                .ToList();
            var ids = allIds.Where(id => id > 0).ToList();
            var nullCount = allIds.Count - ids.Count;
            if (ids.Count == 0)
                return new CellSeriesSummary(Constants.NONE_SERIES_NAME, 0);
            var distinct = ids.Distinct().Count();
            var description = distinct == 1
                ? getSeriesName(ids[0])
                : $"Varies, {distinct} series";
            if (nullCount > 0)
                description += $" ({nullCount} of {allIds.Count} {CellNounPlural} have no series)";
            return new CellSeriesSummary(description, ids[0]);
        }

        // region BCGroup Helpers start
        protected virtual void WriteBCGroupTypeHeader(StringWriter sw)
        {
            // Writes the boundary type's description as the first row of the group table.
            Report.WriteTableRow(sw, "Boundary Type", Type.GetDescription(), true);
        }

        /// <summary>
        /// Base groups have no time series: both offsets are 0 and options is null.
        /// </summary>
        protected virtual (double tbeg, double tend, IBaseBoundaryGroup options, TimeConstantConcentrations consb)
            WriteBCGroupTimeSeriesInfo(StringWriter sw)
        {
            return (0.0, 0.0, null, null);
        }

        /// <summary>
        /// Derived groups can return false to omit the constituent rows.
        /// </summary>
        protected virtual bool HasConstituentReports => true;

        /// <summary>
        /// Converts day offsets from the run's BaseDate into dates; an offset of 1.5 gives BaseDate
        /// plus one day and 12 hours. A begin or end outside the run's DateBegin–DateEnd window is
        /// replaced by DateBegin or DateEnd respectively.
        /// </summary>
        protected void WriteDataRange(StringWriter sw, double tbeg, double tend)
        {
            var titem = m_model.JsonInputData.RunControl.Timing;
            var tbegB = titem.BaseDate.AddDays(tbeg);
            var tendB = titem.BaseDate.AddDays(tend);
            if (tbegB < titem.DateBegin || tbegB > titem.DateEnd)
                tbegB = titem.DateBegin;
            if (tendB < titem.DateBegin || tendB > titem.DateEnd)
                tendB = titem.DateEnd;
            Report.WriteTableRow(sw, "Data Begin", $"{tbegB:yyyy-MM-dd HH:mm:ss}", true);
            Report.WriteTableRow(sw, "Data End", $"{tendB:yyyy-MM-dd HH:mm:ss}", true);
        }

        /// <summary>
        /// SumConstant is evaluated once and shared by all six writers, and rows always come out in
        /// the order salinity, temperature, tracer, sediment, toxics, water quality.
        /// </summary>
        protected void WriteConstituentReports(StringWriter sw, IBaseBoundaryGroup options, TimeConstantConcentrations consb)
        {
            var sumconst = SumConstant();
            BcCellSalt(sw, options, consb, sumconst);
            BcCellTemp(sw, options, consb, sumconst);
            BcCellDye(sw, options, consb, sumconst);
            BcCellSed(sw, options, consb, sumconst);
            BcCellTox(sw, options, consb, sumconst);
            BcCellWQ(sw, options, consb, sumconst);
        }
        // region BCGroup Helpers end

        public override void WriteReport(StringWriter sw, string Name, bool isSeparated, bool writeTypeHeader = true)
        {
            if (writeTypeHeader)
            {
                Report.WriteReportHeader(sw, Name, isSeparated);
            }
            sw.WriteLine("<table>");
            this.BCGroup(sw, Name, false);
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
    }
}
