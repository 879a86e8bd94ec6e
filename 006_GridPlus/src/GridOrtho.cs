using System;

namespace GridPlus
{
    /// <summary>
    /// Orthogonalization of a curvilinear grid and the spline helpers the grid edits share
    /// (cell codes, second derivatives along grid lines, nearest point on a spline). The
    /// iteration settings are the editor's (saved by frmMain as OuterIter, InnerIter, BoundIter,
    /// OrthoFact and BoundSmooth).
    /// </summary>
    public static class GridOrtho
    {
        /// <summary>Outer iterations: the weights are recomputed from the grid this many times.</summary>
        public static int ITATP = 2;
        /// <summary>Inner iterations: sweeps over the interior nodes per outer iteration.</summary>
        public static int ITIN = 15;
        /// <summary>Boundary iterations (kept with the settings; boundary nodes stay fixed).</summary>
        public static int ITBND = 15;
        /// <summary>Orthogonality against smoothness: 1 weighs the nodes for orthogonal cells, 0 is a plain Laplace smoothing.</summary>
        public static double ATPF = 0.975;
        /// <summary>Boundary smoothing factor (kept with the settings).</summary>
        public static double BFAC = 1.0;

        /// <summary>
        /// Moves the interior nodes of the block (i1..i2, j1..j2) toward an orthogonal grid: each
        /// node goes to the average of its four neighbours weighed by the ratio of the cell sizes
        /// across and along each grid line, the discrete form of the orthogonality condition.
        /// Nodes on the block's edge, and nodes next to an inactive node, do not move. Returns the
        /// number of sweeps made, 0 when there is nothing to move.
        /// </summary>
        public static int Orthogonalize(ref CurvilinearGrid grid, int i1, int j1, int i2, int j2)
        {
            if (grid == null || grid.Nodes == null) return 0;
            int nx = grid.NX, ny = grid.NY;
            i1 = Math.Max(i1, 0); j1 = Math.Max(j1, 0);
            i2 = Math.Min(i2, nx - 1); j2 = Math.Min(j2, ny - 1);
            if (i2 - i1 < 2 || j2 - j1 < 2) return 0;

            var wi = new double[nx, ny];
            var wj = new double[nx, ny];
            int sweeps = 0;
            double atpf = Math.Min(Math.Max(ATPF, 0.0), 1.0);
            for (int outer = 0; outer < Math.Max(ITATP, 1); outer++)
            {
                // The weights come from the grid as it stands: hj/hi along I, hi/hj along J.
                for (int i = i1 + 1; i < i2; i++)
                {
                    for (int j = j1 + 1; j < j2; j++)
                    {
                        if (!Movable(grid, i, j)) continue;
                        double hi = 0.5 * (Dist(grid.Nodes[i - 1, j], grid.Nodes[i, j]) + Dist(grid.Nodes[i, j], grid.Nodes[i + 1, j]));
                        double hj = 0.5 * (Dist(grid.Nodes[i, j - 1], grid.Nodes[i, j]) + Dist(grid.Nodes[i, j], grid.Nodes[i, j + 1]));
                        if (hi <= 0 || hj <= 0) { wi[i, j] = wj[i, j] = 0; continue; }
                        wi[i, j] = atpf * hj / hi + (1 - atpf);
                        wj[i, j] = atpf * hi / hj + (1 - atpf);
                    }
                }
                for (int inner = 0; inner < Math.Max(ITIN, 1); inner++)
                {
                    for (int i = i1 + 1; i < i2; i++)
                    {
                        for (int j = j1 + 1; j < j2; j++)
                        {
                            if (!Movable(grid, i, j)) continue;
                            double a = wi[i, j], b = wj[i, j];
                            if (a + b <= 0) continue;
                            GridNode w = grid.Nodes[i - 1, j], e = grid.Nodes[i + 1, j];
                            GridNode s = grid.Nodes[i, j - 1], n = grid.Nodes[i, j + 1];
                            GridNode c = grid.Nodes[i, j];
                            c.X = (a * (w.X + e.X) + b * (s.X + n.X)) / (2 * (a + b));
                            c.Y = (a * (w.Y + e.Y) + b * (s.Y + n.Y)) / (2 * (a + b));
                        }
                    }
                    sweeps++;
                }
            }
            return sweeps;
        }

        private static bool Movable(CurvilinearGrid grid, int i, int j)
        {
            return grid.NodeActive(i, j) && grid.NodeActive(i - 1, j) && grid.NodeActive(i + 1, j)
                && grid.NodeActive(i, j - 1) && grid.NodeActive(i, j + 1);
        }

        private static double Dist(GridNode a, GridNode b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Sets Code[i, j] to 1 for every cell (i, j)-(i+1, j+1) whose four corners have
        /// coordinates, and to 0 otherwise. With reset false, only cells already coded are
        /// checked again (a cell is never added).
        /// </summary>
        public static void UpdateCodes(ref GridData d, bool reset)
        {
            for (int i = 0; i < d.MC; i++)
            {
                for (int j = 0; j < d.NC; j++)
                {
                    bool cell = i < d.MC - 1 && j < d.NC - 1
                        && !double.IsNaN(d.XC[i, j]) && !double.IsNaN(d.XC[i + 1, j])
                        && !double.IsNaN(d.XC[i + 1, j + 1]) && !double.IsNaN(d.XC[i, j + 1]);
                    if (reset || d.Code[i, j] != 0)
                        d.Code[i, j] = (byte)(cell ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Second derivatives of the natural splines through X along each grid line: XI2[i, j]
        /// along the line i (over j), XJ2[i, j] along the line j (over i), for the MC by NC nodes.
        /// Each run of nodes with coordinates gets its own spline; other entries are 0.
        /// </summary>
        public static void GetSplineDev2(double[,] X, ref double[,] XI2, ref double[,] XJ2, int MC, int NC, int PMAX, int QMAX)
        {
            Array.Clear(XI2, 0, XI2.Length);
            Array.Clear(XJ2, 0, XJ2.Length);
            int m = Math.Min(MC, PMAX), n = Math.Min(NC, QMAX);
            var line = new double[Math.Max(m, n)];
            var d2 = new double[Math.Max(m, n)];
            for (int i = 0; i < m; i++)
            {
                int j = 0;
                while (j < n)
                {
                    while (j < n && double.IsNaN(X[i, j])) j++;
                    int start = j;
                    while (j < n && !double.IsNaN(X[i, j])) j++;
                    int count = j - start;
                    if (count < 3) continue;
                    for (int k = 0; k < count; k++) line[k] = X[i, start + k];
                    EVRALIX.Splines.SPLINE(line, count, ref d2);
                    for (int k = 0; k < count; k++) XI2[i, start + k] = d2[k];
                }
            }
            for (int j = 0; j < n; j++)
            {
                int i = 0;
                while (i < m)
                {
                    while (i < m && double.IsNaN(X[i, j])) i++;
                    int start = i;
                    while (i < m && !double.IsNaN(X[i, j])) i++;
                    int count = i - start;
                    if (count < 3) continue;
                    for (int k = 0; k < count; k++) line[k] = X[start + k, j];
                    EVRALIX.Splines.SPLINE(line, count, ref d2);
                    for (int k = 0; k < count; k++) XJ2[start + k, j] = d2[k];
                }
            }
        }

        /// <summary>
        /// The point (XV, YV) of the spline through XA, YA (second derivatives XD, YD, NSS points,
        /// parameter 0..NSS-1) nearest to (XX, YY), and its distance DISMIN. The parameter range
        /// is sampled in steps no longer than 1/20, and the best sample is narrowed down by
        /// golden sections; WSMALL is the parameter tried first.
        /// </summary>
        public static void FindMinDist(double[] XA, double[] XD, double[] YA, double[] YD, double XX, double YY, int NSS,
            out double DISMIN, double WSMALL, out double XV, out double YV)
        {
            XV = double.NaN; YV = double.NaN; DISMIN = double.MaxValue;
            if (NSS < 1) return;
            if (NSS == 1) { XV = XA[0]; YV = YA[0]; DISMIN = Math.Sqrt((XV - XX) * (XV - XX) + (YV - YY) * (YV - YY)); return; }

            double tMax = NSS - 1;
            double best = Math.Min(Math.Max(WSMALL, 0), tMax);
            double bestD = Dist2(XA, XD, YA, YD, NSS, best, XX, YY);
            int samples = 20 * (NSS - 1);
            for (int k = 0; k <= samples; k++)
            {
                double t = tMax * k / samples;
                double dd = Dist2(XA, XD, YA, YD, NSS, t, XX, YY);
                if (dd < bestD) { bestD = dd; best = t; }
            }
            double step = tMax / samples;
            double lo = Math.Max(0, best - step), hi = Math.Min(tMax, best + step);
            const double g = 0.6180339887498949;
            for (int k = 0; k < 60 && hi - lo > 1e-10; k++)
            {
                double a = hi - g * (hi - lo), b = lo + g * (hi - lo);
                if (Dist2(XA, XD, YA, YD, NSS, a, XX, YY) < Dist2(XA, XD, YA, YD, NSS, b, XX, YY)) hi = b; else lo = a;
            }
            double tm = 0.5 * (lo + hi);
            if (Dist2(XA, XD, YA, YD, NSS, tm, XX, YY) < bestD) best = tm;
            EVRALIX.Splines.SPLINT(XA, XD, NSS, best, out XV);
            EVRALIX.Splines.SPLINT(YA, YD, NSS, best, out YV);
            DISMIN = Math.Sqrt((XV - XX) * (XV - XX) + (YV - YY) * (YV - YY));
        }

        private static double Dist2(double[] XA, double[] XD, double[] YA, double[] YD, int NSS, double t, double XX, double YY)
        {
            EVRALIX.Splines.SPLINT(XA, XD, NSS, t, out double x);
            EVRALIX.Splines.SPLINT(YA, YD, NSS, t, out double y);
            return (x - XX) * (x - XX) + (y - YY) * (y - YY);
        }
    }
}
