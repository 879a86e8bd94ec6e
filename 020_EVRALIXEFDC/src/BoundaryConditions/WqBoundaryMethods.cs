using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Moves the water-quality boundary data between the legacy 3DWC lists of the WQ module
    /// (bcCells for the open boundaries, psCells for the point sources) and the boundary groups
    /// (their eutrophication series index and time-constant concentrations). As the 3DWC reader
    /// lays them out, WQOBC[0] holds the bottom and WQOBC[1] the surface concentrations, IWQOB the
    /// series of each constituent, and ICSER8 and ConWQ the series and constants of a point source.
    /// </summary>
    public static class WqBoundaryMethods
    {
        /// <summary>
        /// The open boundary group holding the cell (col, row), or null.
        /// </summary>
        private static OpenBcGroup FindOpenGroup(Model model, int col, int row)
        {
            return model.BoundaryConditionRepository.BcGroupLevel.FirstOrDefault(g => g?.Options != null &&
                g.Cells.Any(c => c.Options != null && c.Options.column_idx == col && c.Options.row_idx == row));
        }

        /// <summary>
        /// Writes the first values into the list, sized to count; missing values are 0.
        /// </summary>
        private static void CopyTo(List<float> target, IList<float> values, int count)
        {
            while (target.Count < count) target.Add(0f);
            for (int n = 0; n < count; n++)
                target[n] = values != null && n < values.Count ? values[n] : 0f;
        }

        /// <summary>
        /// Moves each 3DWC open boundary cell to the open boundary group holding it: the first
        /// cell of a group sets the group's series (its first constituent's) and its bottom and
        /// surface concentrations.
        /// </summary>
        public static void Update_WQ_OpenBCs(Model model)
        {
            var wq = model.WQModule;
            var done = new HashSet<OpenBcGroup>();
            foreach (WQ_OBC wqbc in wq.bcCells)
            {
                var grp = FindOpenGroup(model, wqbc.IWQCB, wqbc.JWQCB);
                if (grp == null || !done.Add(grp)) continue;

                if (wqbc.IWQOB != null && wqbc.IWQOB.Length > 0)
                    grp.Options.SeriesIndices[SeriesKey.Eutrophication] = wqbc.IWQOB[0];
                if (wqbc.WQOBC != null)
                {
                    CopyTo(grp.Options.BottomConcentration.Eutrophication, wqbc.WQOBC[0], wq.NWQV);
                    CopyTo(grp.Options.ConstantConcentration.Eutrophication, wqbc.WQOBC.Length > 1 ? wqbc.WQOBC[1] : null, wq.NWQV);
                }
            }
        }

        /// <summary>
        /// Rebuilds bcCells from the open boundary groups: one entry per group cell, on the group's
        /// face, with the group's series for every constituent and its bottom and surface
        /// concentrations; the face counts follow. keepUnmatched keeps the entries of cells that
        /// no group holds; withSeries then sets each entry's series number (Get_WQ_OpenBCs).
        /// </summary>
        public static void Set_WQ_OpenBCs(Model model, bool keepUnmatched, bool withSeries)
        {
            var wq = model.WQModule;
            var cells = keepUnmatched
                ? wq.bcCells.Where(c => FindOpenGroup(model, c.IWQCB, c.JWQCB) == null).ToList()
                : new List<WQ_OBC>();

            foreach (OpenBcGroup grp in model.BoundaryConditionRepository.BcGroupLevel)
            {
                if (grp?.Options == null) continue;
                grp.Options.SeriesIndices.TryGetValue(SeriesKey.Eutrophication, out int series);
                foreach (BcLevelCell cell in grp.Cells)
                {
                    if (cell.Options == null) continue;
                    var bottom = new List<float>();
                    var surface = new List<float>();
                    CopyTo(bottom, grp.Options.BottomConcentration.Eutrophication, wq.NWQV);
                    CopyTo(surface, grp.Options.ConstantConcentration.Eutrophication, wq.NWQV);

                    var wqbc = new WQ_OBC
                    {
                        Face = grp.Options.Face,
                        IWQOB = Enumerable.Repeat(series, wq.NWQV).ToArray(),
                        WQOBC = new[] { bottom.ToArray(), surface.ToArray() },
                    };
                    wqbc.SetCellIndices(cell.Options.column_idx, cell.Options.row_idx);
                    cells.Add(wqbc);
                }
            }

            wq.bcCells = cells;
            wq.NWQOBS = cells.Count(c => c.Face == FaceType.South);
            wq.NWQOBW = cells.Count(c => c.Face == FaceType.West);
            wq.NWQOBE = cells.Count(c => c.Face == FaceType.East);
            wq.NWQOBN = cells.Count(c => c.Face == FaceType.North);

            if (withSeries) Get_WQ_OpenBCs(model);
        }

        /// <summary>
        /// Sets L of each 3DWC open boundary cell to the series of the open boundary group holding
        /// it; 0 when no group holds it.
        /// </summary>
        public static void Get_WQ_OpenBCs(Model model)
        {
            foreach (WQ_OBC wqbc in model.WQModule.bcCells)
            {
                var grp = FindOpenGroup(model, wqbc.IWQCB, wqbc.JWQCB);
                int series = 0;
                grp?.Options.SeriesIndices.TryGetValue(SeriesKey.Eutrophication, out series);
                wqbc.L = series;
            }
        }

        /// <summary>
        /// Sets the group's surface and bottom eutrophication concentrations to the water-quality
        /// initial conditions of its first cell, in its top and bottom layers.
        /// </summary>
        public static void Initialize_WQBC_Open(Model model, OpenBcGroup group)
        {
            var wq = model.WQModule;
            var first = group?.Cells.FirstOrDefault(c => c?.Options != null);
            if (group?.Options == null || first == null) return;
            var cell = model.Grid.Cell(first.Options.column_idx, first.Options.row_idx);
            if (cell == null) return;

            var bottom = new float[wq.NWQV];
            var surface = new float[wq.NWQV];
            for (int n = 0; n < wq.NWQV; n++)
            {
                var ic = wq.GetWQIC(cell.ID - 1, n);
                if (ic == null || ic.Length == 0) continue;
                bottom[n] = ic[0];
                surface[n] = ic[ic.Length - 1];
            }
            CopyTo(group.Options.BottomConcentration.Eutrophication, bottom, wq.NWQV);
            CopyTo(group.Options.ConstantConcentration.Eutrophication, surface, wq.NWQV);
        }

        /// <summary>
        /// Links each 3DWC point source to the point source boundary at its cell: iGroup is the
        /// boundary's position (from 1, 0 when there is none) and QSeries its flow series.
        /// </summary>
        public static void GetWQPointSourceBCs(Model model)
        {
            var groups = model.BoundaryConditionRepository.BcGroupPointSource;
            foreach (WQ_PointSource ps in model.WQModule.psCells)
            {
                var cell = InputWQ3DWC.FindBcPointSourceCell(groups, ps.IPS, ps.JPS);
                ps.iGroup = cell == null ? 0 : groups.IndexOf(cell.Group) + 1;
                if (cell != null) ps.QSeries = cell.Options.FlowSeriesId;
            }
        }

        /// <summary>
        /// Sets the point source boundary at each 3DWC point source's cell to the source's series
        /// (ICSER8, a position in series from 1; 0, constant, when out of range) and its constant
        /// concentrations.
        /// </summary>
        public static void SetNewWQPointSourceBCs(Model model, List<ConcentrationDataSeries> series)
        {
            var wq = model.WQModule;
            foreach (WQ_PointSource ps in wq.psCells)
            {
                var cell = InputWQ3DWC.FindBcPointSourceCell(model.BoundaryConditionRepository.BcGroupPointSource, ps.IPS, ps.JPS);
                if (cell?.Group?.Options == null) continue;

                int idx = ps.ICSER8 > 0 && ps.ICSER8 <= series.Count ? ps.ICSER8 : 0;
                cell.Group.Options.SeriesIndices[SeriesKey.Eutrophication] = idx;
                CopyTo(cell.Group.Options.ConstantConcentration.Eutrophication, ps.ConWQ, wq.NWQV);
                ps.CSeries = idx;
                ps.SetWQseriesID = cell.SetWQseriesID = true;
            }
        }
    }
}
