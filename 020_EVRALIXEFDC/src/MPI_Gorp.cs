using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The automatic box decomposition of the domain decomposition dialog ("Run Automatic Domain
    /// Decomposition", frmDecomp): for every way of splitting the sub-domains into NH bands of
    /// columns by NV bands of rows, the band widths and heights that share the active cells most
    /// evenly, each layout costed by the active cells of its boxes. The layouts come back cheapest
    /// (smallest largest box) first, as MPI_Layout sorts them.
    /// </summary>
    public class MPI_Gorp
    {
        public List<MPI_Layout> DecomposeLORP(Grid grid, int domains)
        {
            var layouts = new List<MPI_Layout>();
            if (grid == null || domains < 1) return layouts;
            int ic = grid.IC, jc = grid.JC;
            var active = new bool[ic + 1, jc + 1];
            var columns = new int[ic + 1];
            var rows = new int[jc + 1];
            for (int i = 1; i <= ic; i++)
                for (int j = 1; j <= jc; j++)
                {
                    Cell cell = grid.Cell(i, j);
                    if (cell == null || !cell.IsActive) continue;
                    active[i, j] = true;
                    columns[i]++;
                    rows[j]++;
                }

            for (int nh = 1; nh <= domains; nh++)
            {
                if (domains % nh != 0) continue;
                int nv = domains / nh;
                if (nh > ic || nv > jc) continue;
                int[] widths = Bands(columns, nh), heights = Bands(rows, nv);
                var costs = new double[nh * nv];
                for (int h = 0, i0 = 1; h < nh; i0 += widths[h], h++)
                    for (int v = 0, j0 = 1; v < nv; j0 += heights[v], v++)
                        for (int i = i0; i < i0 + widths[h]; i++)
                            for (int j = j0; j < j0 + heights[v]; j++)
                                if (active[i, j]) costs[h * nv + v]++;
                var layout = new MPI_Layout();
                layout.init(nh, nv, widths, heights, costs.Max(), costs.Count(c => c > 0));
                layout.Costs = costs;
                layout.ID = string.Format("{0} x {1}: largest sub-domain {2} cells", nh, nv, costs.Max());
                layouts.Add(layout);
            }
            layouts.Sort();
            return layouts;
        }

        /// <summary>
        /// Splits lines 1..n (totals[1..n], the active cells of each) into k bands of at least one
        /// line, each cut where the running total first reaches its equal share.
        /// </summary>
        private static int[] Bands(int[] totals, int k)
        {
            int n = totals.Length - 1;
            double total = totals.Sum();
            var sizes = new int[k];
            int previous = 0, sum = 0, line = 0;
            for (int b = 1; b < k; b++)
            {
                double share = total * b / k;
                while (line < n - (k - b) && (sum < share || line <= previous))
                    sum += totals[++line];
                sizes[b - 1] = line - previous;
                previous = line;
            }
            sizes[k - 1] = n - previous;
            return sizes;
        }
    }
}
