using System;
using System.Collections.Generic;

using MongoDB.Bson;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    /*
     * Quadrilateral grid related classes
     */
    public class Quadrilateral
    {
        /// <summary>
        /// Plain data record for one quadrilateral cell; nothing here fills in or checks the
        /// fields.
        /// </summary>
        public int id;
        public int nneighbours;
        /// <summary>
        /// neighbours stays null until assigned, with nneighbours kept as its count; vids is
        /// allocated with four slots on construction.
        /// </summary>
        public int[] neighbours = null;
        public int[] vids = new int[4];
        public int[] tids = new int[2];  // triangle ids used for layout 
        public Quadrilateral()
        {
        }
    }

    public class Broyden
    {
        /// <summary>
        /// Performs one Broyden step. x is advanced in place by s = W·f, F is evaluated at the new
        /// x, W gets a rank-one update and f is overwritten with the new residual. Since s = W·f, s
        /// + W·Δf equals W·f_new, so W − (W·f_new)(sᵀW)/(sᵀW·Δf) is the good Broyden inverse
        /// update, written for W as the negative of the inverse Jacobian estimate.
        /// </summary>
        static public void broyden_update(Function F, int n, double[] x, ref double[] f, ref double[][] W, Object custom)
        {
            int i, j;
            // t[0] receives F(x_new) and t[1..3] serve as s, y and Wy. Freshly allocated arrays
            // start at zero, which the += accumulations below rely on.
            double[][] t = new double[4][];
            for (i = 0; i < 4; i++) { t[i] = new double[n]; }
            double[] s = t[1], y = t[2], Wy = t[3];
            
            for (i = 0; i < n; i++)
            {           
                for (j = 0; j < n; j++) { s[i] += W[i][j] * f[j];  }
                x[i] += s[i];
            }
            // F writes the residual at the moved x into t[0]; f still holds the old residual until
            // the last loop.
            F.Invoke(x, ref t[0], custom);
            
            // Builds y = sᵀW as a row vector: y[j] sums s[i]·W[i][j].
            for (i = 0; i < n; i++)
            {
                double s_i = s[i];
                for (j = 0; j < n; j++) { y[j] += s_i * W[i][j];   }
            }
            // The denominator is y·(f_new − f); if it is zero, the division below puts infinities
            // or NaN into W.
            double s_Wy=0.0;
            for (j = 0; j < n; j++) { s_Wy += y[j] * (t[0][j] - f[j]); }
            
            for (i = 0; i < n; i++)
            {
                // Wy = W·f_new, computed with the old W before the update changes it.
                for (j = 0; j < n; j++) { Wy[i] += W[i][j] * t[0][j]; }
            }

            for (i=0;i<n;i++)
            {
                Wy[i] /= s_Wy;
                // Rank-one correction: the column Wy, scaled by 1/s_Wy, times the row y is
                // subtracted from W.
                for (j=0;j<n;j++) { W[i][j] += -Wy[i]*y[j];  }
            }

            // Hands the new residual back through f so that the next call continues from x_new.
            for (j = 0; j < n; j++) { f[j] = t[0][j];  }

            t = null;
        }
    }
   
    /*
     * Interpolate the grid value.
     */
    public static class GridInterp
    {
        /*
         * Set the elevation
         */
        public static int AssignElevation(CurvilinearGrid g, int i1, int j1, int i2, int j2, double value)
        {
            // Walks the rectangle row by row; null nodes and nodes whose IsValid is false are
            // skipped and not counted. With i1 > i2 or j1 > j2 nothing changes and 0 is returned,
            // but bounds are still recomputed and the grid redrawn.
            int n = 0;
            for (int j = j1; j <= j2; j++)
            {
                for (int i = i1; i <= i2; i++)
                {
                    GridNode node = g.Node(i, j);
                    if (node != null && node.IsValid)
                    {
                        node.Z = value;
                        n++;
                    }
                }
            }
            // Bounds are recomputed from the edited Z values before redrawing; the next three
            // methods end with the same pair of calls.
            g.UpdateBounds();
            g.ReDraw();
            return n;
        }
        /*
         * Add the value to the elevation
         */
        public static int AddElevation(CurvilinearGrid g, int i1, int j1, int i2, int j2, double value)
        {
            // Same traversal as AssignElevation, but shifts Z; for example, a value of −5 turns 12
            // into 7.
            int n = 0;
            for (int j = j1; j <= j2; j++)
            {
                for (int i = i1; i <= i2; i++)
                {
                    GridNode node = g.Node(i, j);
                    if (node != null && node.IsValid)
                    {
                        node.Z += value;
                        n++;
                    }
                }
            }
            g.UpdateBounds();
            g.ReDraw();
            return n;
        }
        /*
         * Multiply the elevation by the value
         */
        public static int MultiplyElevation(CurvilinearGrid g, int i1, int j1, int i2, int j2, double value)
        {
            // Scales Z; for example, 3.5 × 2 = 7. A value of 0 sets every visited Z to zero and a
            // negative value flips its sign.
            int n = 0;
            for (int j = j1; j <= j2; j++)
            {
                for (int i = i1; i <= i2; i++)
                {
                    GridNode node = g.Node(i, j);
                    if (node != null && node.IsValid)
                    {
                        node.Z *= value;
                        n++;
                    }
                }
            }
            g.UpdateBounds();
            g.ReDraw();
            return n;
        }
        /*
         * Interpolate the elevation
         */
        public static int InterpolateElevation(CurvilinearGrid g, int i1, int j1, int i2, int j2, List<Point3D> points, double power = 3.0, int neighbors = 8)
        {
            int n = 0;
            for (int j = j1; j <= j2; j++)
            {
                for (int i = i1; i <= i2; i++)
                {
                    GridNode node = g.Node(i, j);
                    if (node != null && node.IsValid)
                    {
                        // Each valid node's Z is replaced by what Interpolation2D returns for its
                        // X and Y from the points list, with the node's current Z, power and
                        // neighbors passed through.
                        node.Z = EVRALIX.Common.Numerical.Interpolation2D.Interpolate(node.X, node.Y, points, node.Z, power, neighbors);
                        n++;
                    }
                }
            }
            g.UpdateBounds();
            g.ReDraw();

            return n;
        }
        /*
         * Linear I direction interpolation
         */
        public static int InterpolateElevationI(CurvilinearGrid g, int i1, int j1, int i2, int j2)
        {
            GridNode node;
            double x0, y0, z1, z2, z, d1, d2, ds;
            int n = 0;

            // dist is indexed by i − i1 and reused across rows; only the entries written for the
            // current row are read.
            int maxdim = i2 - i1 + 1;
            double[] dist = new double[maxdim];
            Array.Clear(dist, 0, dist.Length);
            List<int> gids = new List<int>(maxdim);
            List<int> nids = new List<int>(maxdim);

            for (int j = j1; j <= j2; j++)
            {
                //Find valid ones
                gids.Clear(); nids.Clear();
                // x0 and y0 start as NaN so that the first node of each row gets distance 0.
                x0 = y0 = double.NaN;
                double d = 0.0;
                for (int i = i1; i <= i2; i++)
                {
                    node = g.Node(i, j);
                    // Scanning stops at the first missing or invalid node, so only the unbroken
                    // run starting at i1 is considered; later nodes in the row are left unchanged.
                    if (node == null || !node.IsValid) { break; }
                    // X is passed as longitude and Y as latitude, so dist holds cumulative meters
                    // along the row.
                    ds = double.IsNaN(x0) ? 0.0 : Haversine(node.X, node.Y, x0, y0);
                    d += ds;
                    dist[i - i1] = d;
                    // gids collects indices with a usable Z and nids those to fill; both are
                    // filled in ascending i order.
                    if (node.IsValidZ) { gids.Add(i); }
                    else { nids.Add(i); }
                    x0 = node.X; y0 = node.Y;
                }

                // With a single known value in the run, every unknown node takes that value as a
                // constant.
                if (gids.Count == 1)
                {
                    node = g.Node(gids[0], j);
                    z = node.Z;
                    for (int k = 0; k < nids.Count; k++)
                    {
                        int gid = nids[k];
                        node = g.Node(gid, j);
                        node.Z = z;
                        n++;
                    }
                }
                else if (gids.Count > 1)
                {
                    // Each unknown node lying between two consecutive known ones is set by linear
                    // interpolation over cumulative distance. Unknowns before the first or after
                    // the last known index match no pair and stay as they are.
                    for (int k = 0; k < nids.Count; k++)
                    {
                        int gid = nids[k];
                        x0 = dist[gid - i1];
                        node = g.Node(gid, j);
                        // assume gids are sequential
                        for (int m = 0; m < gids.Count - 1; m++)
                        {
                            int g1 = gids[m];
                            int g2 = gids[m + 1];
                            if (gid >= g1 && gid <= g2)
                            {
                                d1 = dist[g1 - i1];
                                d2 = dist[g2 - i1];
                                z1 = g.Node(g1, j).Z;
                                z2 = g.Node(g2, j).Z;
                                // For example, d1 = 0, z1 = 10, d2 = 300, z2 = 30 and x0 = 100
                                // give 10 + 20/300·100 ≈ 16.67.
                                z = z1 + (z2 - z1) / (d2 - d1) * (x0 - d1);
                                node.Z = z;
                                n++;
                                break;
                            }
                        }
                    }
                }
            }
            g.ReDraw();
            g.UpdateBounds();
            return n;
        }

        /*
         * Linear J direction interpolation
         */
        public static int InterpolateElevationJ(CurvilinearGrid g, int i1, int j1, int i2, int j2)
        {
            GridNode node;
            double x0, y0, z1, z2, z, d1, d2, ds;
            int n = 0;

            // Same procedure as InterpolateElevationI with the roles swapped: each column i is
            // walked along j, dist is indexed by j − j1, and the same stop-at-first-invalid,
            // single-value and bracketing rules apply.
            int maxdim = j2 - j1 + 1;
            double[] dist = new double[maxdim];
            Array.Clear(dist, 0, dist.Length);
            List<int> gids = new List<int>(maxdim);
            List<int> nids = new List<int>(maxdim);

            for (int i = i1; i <= i2; i++)
            {
                //Find valid ones
                gids.Clear(); nids.Clear();
                x0 = y0 = double.NaN;
                double d = 0.0;
                for (int j = j1; j <= j2; j++)
                {
                    node = g.Node(i, j);
                    if (node == null || !node.IsValid) { break; }
                    ds = double.IsNaN(x0) ? 0.0 : Haversine(node.X, node.Y, x0, y0);
                    d += ds;
                    dist[j - j1] = d;
                    if (node.IsValidZ) { gids.Add(j); }
                    else { nids.Add(j); }
                    x0 = node.X; y0 = node.Y;
                }

                if (gids.Count == 1)
                {
                    node = g.Node(i, gids[0]);
                    z = node.Z;
                    for (int k = 0; k < nids.Count; k++)
                    {
                        int gid = nids[k];
                        node = g.Node(i, gid);
                        node.Z = z;
                        n++;
                    }
                }
                else if (gids.Count > 1)
                {
                    for (int k = 0; k < nids.Count; k++)
                    {
                        int gid = nids[k];
                        x0 = dist[gid - j1];
                        node = g.Node(i, gid);
                        // assume gids are sequential
                        for (int m = 0; m < gids.Count - 1; m++)
                        {
                            int g1 = gids[m];
                            int g2 = gids[m + 1];
                            if (gid >= g1 && gid <= g2)
                            {
                                d1 = dist[g1 - j1];
                                d2 = dist[g2 - j1];
                                z1 = g.Node(i, g1).Z;
                                z2 = g.Node(i, g2).Z;
                                z = z1 + (z2 - z1) / (d2 - d1) * (x0 - d1);
                                node.Z = z;
                                n++;
                                break;
                            }
                        }
                    }
                }
            }
            g.ReDraw();
            g.UpdateBounds();
            return n;
        }
        /*
         * Extend elevation in I direction
         */
        public static int ExtendElevationI(CurvilinearGrid g, int i1, int j1, int i2, int j2)
        {
            // For each row, finds the first (k1) and last (k2) index with a valid Z and copies
            // those values outward: nodes before k1 get z1 and nodes after k2 get z2. Gaps between
            // k1 and k2 are not touched. A row with no valid Z leaves k1 and k2 at −1 and is
            // skipped.
            GridNode node;
            int n = 0;
            double z1 = 0.0, z2 = 0.0;
            for (int j = j1; j <= j2; j++)
            {
                int k1 = -1;
                int k2 = -1;
                for (int i = i1; i <= i2; i++)
                {
                    node = g.Node(i, j);
                    if (node != null && node.IsValidZ)
                    {
                        if (k1 < 0) { k1 = i; z1 = node.Z; }
                        k2 = i; z2 = node.Z;
                    }
                }
                // k1 > i1 means there is at least one slot before the first known value; k1 == i1
                // has nothing to fill on that side.
                if (k1 > i1)
                {
                    for (int i = i1; i < k1; i++)
                    {
                        node = g.Node(i, j);
                        if(node!=null && node.IsValid && !node.IsValidZ) 
                        {
                            node.Z = z1;
                            n++;
                        }
                    }
                }
                // k2 ≥ 0 confirms a valid Z was found in this row. For example, with i1 = 0, i2 =
                // 5 and valid Z only at 2 (4.0) and 3 (6.0), indices 0–1 become 4.0 and 4–5 become
                // 6.0.
                if(k2>=0 && k2<i2)
                {
                    for (int i = k2+1; i <= i2; i++)
                    {
                        node = g.Node(i, j);
                        if (node != null && node.IsValid && !node.IsValidZ)
                        {
                            node.Z = z2;
                            n++;
                        }
                    }
                }
            }
            g.ReDraw();
            g.UpdateBounds();
            return n;
        }
        /*
         * Extend elevation in J direction
         */
        public static int ExtendElevationJ(CurvilinearGrid g, int i1, int j1, int i2, int j2)
        {
            // Same extension as ExtendElevationI, run down each column i along j.
            GridNode node;
            int n = 0;
            double z1 = 0.0, z2 = 0.0;
            for (int i = i1; i <= i2; i++)
            {
                int k1 = -1;
                int k2 = -1;
                for (int j = j1; j <= j2; j++)
                {
                    node = g.Node(i, j);
                    if (node != null && node.IsValid && node.IsValidZ)
                    {
                        if (k1 < 0) { k1 = j; z1 = node.Z; }
                        k2 = j; z2 = node.Z;
                    }
                }
                if (k1 > j1)
                {
                    for (int j = j1; j < k1; j++)
                    {
                        node = g.Node(i, j);
                        if (node != null && node.IsValid && !node.IsValidZ)
                        {
                            node.Z = z1;
                            n++;
                        }
                    }
                }
                if (k2 >= 0 && k2 < j2)
                {
                    for (int j = k2 + 1; j <= j2; j++)
                    {
                        node = g.Node(i, j);
                        if (node != null && node.IsValid && !node.IsValidZ)
                        {
                            node.Z = z2;
                            n++;
                        }
                    }
                }
            }
            g.ReDraw();
            g.UpdateBounds();
            return n;
        }
        //Compute the distance between two points in spherical coordinates.
        public static double Haversine(double lon1, double lat1, double lon2, double lat2)
        {
            // Returns the great-circle distance in meters on a sphere of radius 6,371 km, with
            // inputs in degrees and longitude first. a is the haversine of the central angle and c
            // = 2·atan2(√a, √(1−a)) is the angle itself. For example, (0, 0) to (0, 1) gives about
            // 6.371e6 × 0.017453 ≈ 111,195 m.
            double R = 6.371e6; //m
            double d2r = 0.017453292519943295; // PI/180
            double x1 = d2r * lat1;
            double x2 = d2r * lat2;
            double y2 = d2r * (lat2 - lat1);
            double x3 = d2r * (lon2 - lon1);
            double a = Math.Sin(y2 / 2.0) * Math.Sin(y2 / 2.0) + Math.Cos(x1) * Math.Cos(x2) * Math.Sin(x3 / 2.0) * Math.Sin(x3 / 2.0);
            double c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
            return R * c;
        }
    }

    /*
     * Repair the gap due to grid deletion along a boundary
     */
    public static class GridMirror
    {
        /// <summary>
        /// Shared by all calls: a new point is center + FACMIR·(center − opposite neighbour), so
        /// 1.0 gives an exact reflection.
        /// </summary>
        public static double FACMIR = 1.0;
        /*
         * Repair grid
         */
        public static void LineMirror(ref CurvilinearGrid g, GridBlock blk)
        {
            // Needs a block with at least two entries; GetFistLine supplies ISTART, JSTART, IEND
            // and JEND of one line. Only a line with constant i (IS == 0) or constant j (JS == 0)
            // is mirrored. Any other line still goes through the code update and write-back with
            // no coordinates changed.
            if (blk == null || blk.Count < 2) { return; }
            int n, m;
            int[] indices = blk.GetFistLine();
            if (indices == null) { return; }
            
            // All edits happen on d, whose XC, YC and ZC arrays are indexed [i, j] within MC × NC;
            // results reach g only through SetGrid at the end.
            GridData d = new GridData(g);
            int MC = d.MC;
            int NC = d.NC;
            int ISTART = indices[0];
            int JSTART = indices[1];
            int IEND = indices[2];
            int JEND = indices[3];
            int IS = IEND - ISTART;
            int JS = JEND - JSTART;

            // aa·c + bb·o equals c + FACMIR·(c − o); with FACMIR 1, c = 10 and o = 8, the new
            // point is 12.
            double aa=1.0 + FACMIR;
            double bb= -FACMIR;
            if (IS == 0)
            {
                // A line on the last i column has no n+1 slot, so the arrays grow by one column
                // through GETXY. A line on column 0 has no n−1 slot, so all data shifts up by one
                // in i and ISTART becomes 1.
                if (ISTART == (MC - 1))
                {
                    MC++;
                    GETXY(ref d, MC, NC);
                }
                else if (ISTART == 0)
                {
                    // ShiftArray updates ISTART through ref, while JSTART and JEND stay valid
                    // because the shift is 0 in j, so the loop below still covers the same nodes.
                    ShiftArray(ref d, 1, 0, ref ISTART, ref JSTART, ref MC, ref NC);
                }
                n = ISTART;
                for (m = JSTART; m <= JEND; m++)
                {
                    if (!double.IsNaN(d.XC[n, m]))
                    {
                        // Only a present node with exactly one missing side is extended, outward
                        // into that side; the new point's Z is set to NaN.
                        if (double.IsNaN(d.XC[n + 1, m]) && !double.IsNaN(d.XC[n - 1, m]))
                        {
                            d.XC[n + 1, m] = aa * d.XC[n, m] + bb * d.XC[n - 1, m];
                            d.YC[n + 1, m] = aa * d.YC[n, m] + bb * d.YC[n - 1, m];
                            d.ZC[n + 1, m] = double.NaN;
                        }
                        else if (double.IsNaN(d.XC[n - 1, m]) && !double.IsNaN(d.XC[n + 1, m]))
                        {
                            d.XC[n - 1, m] = aa * d.XC[n, m] + bb * d.XC[n + 1, m];
                            d.YC[n - 1, m] = aa * d.YC[n, m] + bb * d.YC[n + 1, m];
                            d.ZC[n - 1, m] = double.NaN;
                        }
                    }
                }
            }
            else if (JS == 0)
            {
                // Handles a line of constant j the same way: NC grows at the top edge, or the data
                // shifts by one in j when the line is at 0.
                if (JSTART == (NC - 1))
                {
                    NC++;
                    GETXY(ref d, MC, NC);
                }
                else if (JSTART == 0)
                {
                    ShiftArray(ref d, 0, 1, ref ISTART, ref JSTART, ref MC, ref NC);
                }
                m = JSTART;
                for (n = ISTART; n <= IEND; n++)
                {
                    if (!double.IsNaN(d.XC[n, m]))
                    {
                        if (double.IsNaN(d.XC[n, m + 1]) && !double.IsNaN(d.XC[n, m - 1]))
                        {
                            d.XC[n, m + 1] = aa * d.XC[n, m] + bb * d.XC[n, m - 1];
                            d.YC[n, m + 1] = aa * d.YC[n, m] + bb * d.YC[n, m - 1];
                            d.ZC[n, m + 1] = double.NaN;
                        }
                        else if (double.IsNaN(d.XC[n, m - 1]) && !double.IsNaN(d.XC[n, m + 1]))
                        {
                            d.XC[n, m - 1] = aa * d.XC[n, m] + bb * d.XC[n, m + 1];
                            d.YC[n, m - 1] = aa * d.YC[n, m] + bb * d.YC[n, m + 1];
                            d.ZC[n, m - 1] = double.NaN;
                        }
                    }
                }
            }
            // Codes are recomputed with the new points in place before SetGrid writes d back into
            // g.
            GridOrtho.UpdateCodes(ref d, true);
            d.SetGrid(ref g, 0, 0);
        }
        //Shift the rows or columns
        public static void ShiftArray(ref GridData d, int IS, int JS, ref int MP, ref int NP, ref int MC, ref int NC)
        {
            // Snapshots all five arrays, resizes by IS in i and JS in j, and moves each old cell
            // (i, j) to (i + IS, j + JS). It also advances MP and NP so that the caller's indices
            // follow the data. Only a shift of 1 blanks the vacated first row or column, and only
            // X, Y and Z are set to NaN there; Flag and Code keep whatever SetSize left.
            double[,] xc = GridData.CopyArray(d.XC);
            double[,] yc = GridData.CopyArray(d.YC);
            double[,] zc = GridData.CopyArray(d.ZC);
            byte[,] fg = GridData.CopyArray(d.Flag);
            byte[,] cd = GridData.CopyArray(d.Code);
            MC = MC + IS;
            NC = NC + JS;
            MP = MP + IS;
            NP = NP + JS;
            d.SetSize(MC, NC, true);
            for (int j = NC - 1; j >= JS; j--)
            {
                for (int i = MC - 1; i >= IS; i--)
                {
                    d.XC[i, j] = xc[i - IS, j - JS];
                    d.YC[i, j] = yc[i - IS, j - JS];
                    d.ZC[i, j] = zc[i - IS, j - JS];
                    d.Flag[i, j] = fg[i - IS, j - JS];
                    d.Code[i, j] = cd[i - IS, j - JS];
                }
            }
            if (IS == 1)
            {
                for (int j = 0; j < NC; j++)
                {
                    d.XC[0, j] = double.NaN;
                    d.YC[0, j] = double.NaN;
                    d.ZC[0, j] = double.NaN;
                }
            }
            if (JS == 1)
            {
                for (int i = 0; i < MC; i++)
                {
                    d.XC[i, 0] = double.NaN;
                    d.YC[i, 0] = double.NaN;
                    d.ZC[i, 0] = double.NaN;
                }
            }
        }
        //Fill in value from the redundant array
        private static void GETXY(ref GridData d, int MC, int NC)
        {
            // Snapshots the arrays, resizes d to MC × NC and copies back the overlapping region,
            // so old cells keep their indices when the grid grows. Cells beyond the old size keep
            // whatever SetSize gave them, and shrinking drops the excess.
            double[,] xc = GridData.CopyArray(d.XC);
            double[,] yc = GridData.CopyArray(d.YC);
            double[,] zc = GridData.CopyArray(d.ZC);
            byte[,] fg = GridData.CopyArray(d.Flag);
            byte[,] cd = GridData.CopyArray(d.Code);
            int mc0 = xc.GetLength(0);
            int nc0 = xc.GetLength(1);
            d.SetSize(MC, NC, true);
            for (int j = 0; j < NC && j < nc0; j++)
            {
                for (int i = 0; i < MC && i < mc0; i++)
                {
                    d.XC[i, j] = xc[i, j];
                    d.YC[i, j] = yc[i, j];
                    d.ZC[i, j] = zc[i, j];
                    d.Flag[i, j] = fg[i, j];
                    d.Code[i, j] = cd[i, j];
                }
            }
        }
    }
}
