/*
 * Builds a curvilinear grid from a set of boundary splines. SplinesToGrid copies each spline's
 * control points into jagged X/Y arrays and passes them to SPLRGFR, which packs them into
 * NaN-padded square arrays and lets EVRALIX.Splines.SECTR sort them into grid lines. Each spline
 * is then resampled by MAKESPL: arc length by chord sums (GETDIS), graded target lengths (MAKESSQ,
 * MAKESR), and golden-section inversion back to positions (GETXY, GOLDDIS). The resampled points
 * are written onto node lines spaced MFAC or NFAC apart, and every patch with all four sides
 * filled is completed by TRANFN2. The grid's Nodes array is the shared state: spline nodes are
 * written first, and patch interpolation fills only nodes that are still NaN.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    public class Spline2Grid
    {
        /// <summary>
        /// Generate the grid that fits the Spline Collection
        /// All splines must have the same number of controls to generated a valid grid
        /// </summary>
        public static int SplinesToGrid(SplineCollection splines, CurvilinearGrid grid, int MFAC, int NFAC)
        {
            // Returns -1 without touching the grid when there is no input, fewer than four
            // splines, or a refinement factor below 1. Otherwise it returns SPLRGFR's code, which
            // is 0 when the grid was built.
            if (splines == null || splines.Count < 4 || MFAC < 1 || NFAC < 1) return -1;
            var xsp = new List<double[]>();
            var ysp = new List<double[]>();

            var count = splines.Count;
            for (int i = 0; i < count; i++)
            {
                // Only the stored control points are copied, in order. SPLRGFR fits its own cubic
                // splines through them.
                var spl = splines[i];
                var n = spl.Count;
                var ax = new double[n];
                var ay = new double[n];
                for (int j = 0; j < n; j++)
                {
                    var cp = spl.Controls[j];
                    ax[j] = cp.X;
                    ay[j] = cp.Y;
                }
                xsp.Add(ax);
                ysp.Add(ay);
            }
            // The grid is passed by ref, but SPLRGFR changes it only through its members.
            var code = SPLRGFR(ref grid, xsp.ToArray(), ysp.ToArray(), MFAC, NFAC);
            return code;
        }

        /// <summary>
        /// Number of smoothing sweeps in TRANFN2. The field is public and static, so changing it
        /// affects every later grid build.
        /// </summary>
        public static int ITIN = 25;

       /// <summary>
       /// From EFDC Hydro SPLRGFN
       /// MFAC  NUMBER OF MESH CELLS PER GRID CELL IN THE R DIRECTION
       /// NFAC  NUMBER OF MESH CELLS PER GRID CELL IN THE S DIRECTION
       ///  
       ///  GIVEN AN ARBITRARY NUMBER OF CLOSED BOUNDARY SPLINES THAT 
       ///  REPRESENT THE BOUNDARIES OF A CURVILINEAR ORTHOGONAL GRID,
       ///  THIS SOFTWARE PACKAGE GENERATES AN L X M CURVILINEAR ORTHOGONAL
       ///   GRID THAT FITS THOSE BOUNDARIES.  THE GRID IS APPROXIMATELY
       ///  ORTHOGONAL, AND WITH SOME CONTROL OVER GRID CELLS SIZES AND 
       ///  RATIOS OF GRID CELL SIZE BETWEEN ADJOINING GRIDS.  HOLES IN
       ///  THE DOMAIN BOUNDED BY A SPLINE WILL BE FORBIDDEN FROM THE GRID.
       /// </summary>
        public static int SPLRGFR(ref CurvilinearGrid  g, double[][] XSP, double[][] YSP, int MFAC, int NFAC)
        {
            double[,] xg, yg;

            // Only MFAC has an upper limit here. NFAC is bounded only by the lower limit checked
            // in SplinesToGrid.
            if (MFAC > 1000)
            {
                Console.WriteLine("Please reduce MFAC and NFAC to about < 50 or so");
                return -1;
            }
            var NRZ = XSP.Length;

            /// ALLOCATE SPLINE ARRAYS
            int NX = 0;
            for (int i = 0; i < NRZ; i++)
            {
                int n = XSP[i].Length;
                if (NX < n) NX = n;
            }

            // Square arrays of side max(NX, NRZ) hold one spline per row, and padding stays NaN.
            // Example: 5 splines with at most 7 controls give 7×7 arrays, with rows 5 and 6
            // entirely NaN.
            var xsp = new double[Math.Max(NX, NRZ), Math.Max(NX, NRZ)];
            var ysp = new double[Math.Max(NX, NRZ), Math.Max(NX, NRZ)];
            var zsp = new double[Math.Max(NX, NRZ), Math.Max(NX, NRZ)];
            var NXSP = NX;
            var NYSP = NX;
            int DIMSP = Math.Max(NRZ, Math.Max(NX, NX));

            for (int i1 = 0; i1 < Math.Max(NRZ, Math.Max(NX, NX)); i1++)
            {
                for (int j = 0; j < Math.Max(NRZ, Math.Max(NX, NX)); j++)
                {
                    xsp[i1, j] = double.NaN;
                    ysp[i1, j] = double.NaN;
                    zsp[i1, j] = double.NaN;
                }
            }
            for (int i = 0; i < NRZ; i++)
            {
                var n = XSP[i].Length;
                for (int j = 0; j < n; j++)
                {
                    xsp[i, j] = XSP[i][j];
                    ysp[i, j] = YSP[i][j];
                    // This copy leaves zsp entirely NaN. PAKTIJ later reads the non-NaN entries of
                    // a row as spline parameters, so a row yields parameters only if SECTR has
                    // filled it.
                    zsp[i, j] = double.NaN;
                }
            }

            // Sized for NRZ grid lines in each direction. The extents are reduced at the end to
            // the lines the splines actually reach.
            g.SetGridSize(MFAC * NRZ, NFAC * NRZ, true);
            // DIM must hold both the longest control list and a full resampled line of up to
            // max(MFAC, NFAC)·NRZ nodes.
            int DIM = Math.Max(Math.Max(MFAC, NFAC) * NRZ, NX);
            xg = new double[DIM, DIM];
            yg = new double[DIM, DIM];

            var XS = new double[DIM];
            var YS = new double[DIM];
            var T = new double[DIM];
            var X2 = new double[DIM];
            var Y2 = new double[DIM];
            var X3 = new double[DIM];
            var Y3 = new double[DIM];
            var X1 = new double[DIM];
            var Y1 = new double[DIM];
            var X4 = new double[DIM];
            var Y4 = new double[DIM];
            int[] SPLEVEL = new int[DIM];
            int[,] SP = new int[DIM, 3];

            Array.Clear(SP, 0, SP.Length);
            Array.Clear(SPLEVEL, 0, SPLEVEL.Length);
            int BIGSP = 0, NSPLN = 0, NSPCN = 0;
            // A nonzero code from SECTR is returned at once, before any node has been reset.
            int code = EVRALIX.Splines.SECTR(xsp, ysp, zsp, NRZ, NX, DIM, out BIGSP, out NSPLN, out NSPCN, ref SPLEVEL, out SP, ref X2, ref Y2,
                ref X3, ref Y3, g.ISWGS84, g.isGeo3D);
            int XSPMAX, YSPMAX;
            if (code != 0)
            {
                return code;
            }
            else
            {
                XSPMAX = 0;
                YSPMAX = 0;
                // Every node is reset so that NaN marks a node that neither a spline nor a patch
                // has set yet.
                for (int i = 0; i < g.NX; i++)
                    for (int j = 0; j < g.NY; j++)
                    {
                        g.Nodes[i, j].X = double.NaN;
                        g.Nodes[i, j].Y = double.NaN;
                        g.Nodes[i, j].Flag = 0;
                        g.Nodes[i, j].Active = false;
                    }

                int NXS = 0;
                for (int L = 0; L < NSPLN; L++)
                {
                    // Row L, columns 0..NSPCN-1, becomes the control list for spline L. NXS is its
                    // point count as reported by NUMPold.
                    EVRALIX.Splines.GETIJ(xsp, ref XS, L, L, 0, NSPCN - 1);
                    EVRALIX.Splines.GETIJ(ysp, ref YS, L, L, 0, NSPCN - 1);

                    EVRALIX.Splines.NUMPold(xsp, NX, L, out NXS);

                    // T receives the non-NaN entries of row L, columns 0..NSPLN-1, and NUM is how
                    // many there are.
                    PAKTIJ(zsp, ref T, L, L, 0, NSPLN - 1, out var NUM);
                    int NDIV, I2;
                    // Splines with an index below BIGSP run along the first node index at a fixed
                    // second index. The others run along the second index at a fixed first index,
                    // so the refinement factor and the scaling of SP swap between the two
                    // branches.
                    if (L < BIGSP)
                    {
                        MAKESPL(T, XS, YS, DIM, NXS, NUM, MFAC, out X2, out Y2, out var KMAX, out var TT, 0.0, g.ISWGS84, g.isGeo3D);
                        // SP entries are 1-based coarse indices. Example with SP[L] = {3, 2, 5},
                        // MFAC 4 and NFAC 2: I2 = 4 and i runs from 4 to 16, giving thirteen
                        // nodes, which equals KMAX = 4·(4−1)+1 when NUM is 4.
                        I2 = (SP[L, 0] - 1) * NFAC;
                        NDIV = (SP[L, 1] - 1) * MFAC;
                        var NEND = (SP[L, 2] - 1) * MFAC;
                        int IA = 0;
                        for (int i = NDIV; i <= NEND; i++)
                        {
                            // If the span is longer than KMAX, the extra nodes at its end are left
                            // NaN.
                            if (IA < KMAX)
                            {
                                g.Nodes[i, I2].X = X2[IA];
                                g.Nodes[i, I2].Y = Y2[IA];
                                g.Nodes[i, I2].Flag = 1;
                                g.Nodes[i, I2].Active = true;
                            }
                            IA = IA + 1;
                        }
                    }
                    else
                    {
                        MAKESPL(T, XS, YS, DIM, NXS, NUM, NFAC, out X2, out Y2, out var KMAX, out var TT, 0.0, g.ISWGS84, g.isGeo3D);
                        I2 = (SP[L, 0] - 1) * MFAC;
                        NDIV = (SP[L, 1] - 1) * NFAC;
                        var NEND = (SP[L, 2] - 1) * NFAC;

                        int IA = 0;
                        for (int i = NDIV; i <= NEND; i++)
                        {
                            if (IA < KMAX)
                            {
                                g.Nodes[I2, i].X = X2[IA];
                                g.Nodes[I2, i].Y = Y2[IA];
                                g.Nodes[I2, i].Flag = 1;
                                g.Nodes[I2, i].Active = true;
                            }
                            IA = IA + 1;
                        }
                    }

                    // The comparison here matches the branch above, so spline BIGSP counts toward
                    // the X count.
                    if (L < BIGSP) YSPMAX = Math.Max(YSPMAX, SP[L, 0]);
                    else XSPMAX = Math.Max(XSPMAX, SP[L, 0]);
                }

                // Final node counts from the highest coarse line used. Example: YSPMAX 3 with NFAC
                // 2 gives NJJ = 5.
                int NJJ = (YSPMAX - 1) * NFAC + 1;
                int NKK = (XSPMAX - 1) * MFAC + 1;
                // Each patch is the block between consecutive coarse lines, MFAC+1 by NFAC+1
                // nodes, and neighbouring patches share their edge nodes.
                for (int K = 0; K < XSPMAX - 1; K++)
                    for (int J = 0; J < YSPMAX - 1; J++)
                    {
                        // Index 1 of each side array is reset as a sentinel. The scan below writes
                        // it again only if the node next to the patch corner on that side is set.
                        X2[1] = double.NaN;
                        X3[1] = double.NaN;
                        X1[1] = double.NaN;
                        X4[1] = double.NaN;
                        for (int I = 0; I < MFAC + 1; I++)
                        {
                            for (int L = 0; L < NFAC + 1; L++)
                            {
                                int II = K * MFAC + I;
                                int LL = J * NFAC + L;
                                if (!double.IsNaN(g.Nodes[II, LL].X))
                                {
                                    // The I=0 side goes into X2/Y2, the I=MFAC side into X3/Y3,
                                    // the L=0 side into X1/Y1, and the L=NFAC side into X4/Y4.
                                    if (I == 0)
                                    {
                                        X2[L] = g.Nodes[II, LL].X;
                                        Y2[L] = g.Nodes[II, LL].Y;
                                    }

                                    if (I == MFAC)
                                    {
                                        X3[L] = g.Nodes[II, LL].X;
                                        Y3[L] = g.Nodes[II, LL].Y;
                                    }

                                    if (L == 0)
                                    {
                                        X1[I] = g.Nodes[II, LL].X;
                                        Y1[I] = g.Nodes[II, LL].Y;
                                    }

                                    if (L == NFAC)
                                    {
                                        X4[I] = g.Nodes[II, LL].X;
                                        Y4[I] = g.Nodes[II, LL].Y;
                                    }
                                }
                            }
                        }
                        int ierr = 0;
                        // A patch is interpolated only when all four of its sides had a node found
                        // at index 1. Patches with a missing side stay NaN and inactive.
                        if (double.IsNaN(X2[1])) ierr = 1;
                        if (double.IsNaN(X3[1])) ierr = 1;
                        if (double.IsNaN(X1[1])) ierr = 1;
                        if (double.IsNaN(X4[1])) ierr = 1;

                        if (ierr == 0)
                        {
                            // With this argument order, the I=0 and I=MFAC sides fill TRANFN2's
                            // X1/X2 slots, and the L=0 and L=NFAC sides fill its X3/X4 slots.
                            TRANFN2(MFAC, NFAC, X2, X3, X1, X4, Y2, Y3, Y1, Y4, ref xg, ref yg, g.ISWGS84, g.isGeo3D);
                            for (int I = 0; I < MFAC + 1; I++)
                            {
                                for (int L = 0; L < NFAC + 1; L++)
                                {
                                    int II = K * MFAC + I;
                                    int LL = J * NFAC + L;
                                    // Only NaN nodes are filled, so spline nodes and edges already
                                    // set by a neighbouring patch keep their values.
                                    if (double.IsNaN(g.Nodes[II, LL].X))
                                    {
                                        g.Nodes[II, LL].X = xg[I, L];
                                        g.Nodes[II, LL].Y = yg[I, L];
                                        g.Nodes[II, LL].Flag = 1;
                                        g.Nodes[II, LL].Active = true;
                                    }
                                }
                            }
                        }
                    }
                // Trims the reported extents to the nodes the coarse lines reach.
                g.NX = NKK;
                g.NY = NJJ;
            }

            return code;
        }

        /// <summary>
        /// Fills one patch from its four sides. The first index runs between sides X1 and X2
        /// (NFAC+1 points each) and the second between X3 and X4 (MFAC+1 points each). An
        /// arc-length-weighted blend of the sides gives the start, and ITIN sweeps of weighted
        /// neighbour averaging then smooth the interior while the sides stay fixed.
        /// </summary>
        private static void TRANFN2(int MFAC, int NFAC, double[] X1, double[] X2, double[] X3, double[] X4, double[] Y1, double[] Y2, double[] Y3, double[] Y4, ref double[,] XRH, ref double[,] YRH, int isGeo, int isGeo3D)
        {
            double B;
            //PREAMBLE: BOUNDARY COORDINATES ARE ASSUMED TO BE CYCLIC IN i.

            int NY = NFAC + 1;
            int NX = MFAC + 1;

            var AL = new double[NX, NY];
            var AR = new double[NX, NY];
            var AA = new double[NX, NY];
            var BA = new double[NX, NY];
            var XTA = new double[NX, NY];
            var YTA = new double[NX, NY];
            double XA, XIJ, XIP1J, XIJP1, XIJM1, YIJ, YIP1J, YIJP1, YIJM1;

            /// END PREAMBLE        
            ABREL2(X1, Y1, out var T1, NY, out var T1NY, isGeo, isGeo3D);
            // T1 and T2 are the normalized arc-length fractions along sides X1 and X2, and S3 and
            // S4 along sides X3 and X4. T1NY, T2NY, S3NX and S4NX are the total lengths of those
            // sides.
            ABREL2(X2, Y2, out var T2, NY, out var T2NY, isGeo, isGeo3D);
            ABREL2(X3, Y3, out var S3, NX, out var S3NX, isGeo, isGeo3D);
            ABREL2(X4, Y4, out var S4, NX, out var S4NX, isGeo, isGeo3D);
            for (int II = 0; II < NX; II++)
                for (int LL = 0; LL < NY; LL++)
                {
                    /// INITINTERPOLATING FUNCTIONS WITHOUT CORNERS TYPE 1
                    double S = II / (double)MFAC;
                    double T = LL / (double)NFAC;
                    // XTA is the fractional position across the first index, blended between sides
                    // X3 and X4 by the position across the second index. YTA is the same for the
                    // second index.
                    XTA[II, LL] = (1 - T) * S3[II] + T * S4[II];
                    YTA[II, LL] = (1 - S) * T1[LL] + S * T2[LL];
                    /// END INITINTERPOLATING FUNCTIONS WITHOUT CORNERS TYPE 1
                }
            /// CORRECT INTERPOLATING FUNCTIONS TO INCLUDE CORNERS TYPE 1
            for (int II = 0; II < NX; II++)
                for (int LL = 0; LL < NY; LL++)
                {
                    AL[II, LL] = (1 - YTA[II, LL]) * S3NX + YTA[II, LL] * S4NX;
                    AR[II, LL] = (1 - XTA[II, LL]) * T1NY + XTA[II, LL] * T2NY;
                    // These steps turn the two blended side lengths into weights that sum to 1.
                    // Example: AL = 1 and AR = 2 give AA = 2, BA = 0.5, B = 0.4, and final weights
                    // AL = 0.8 and AR = 0.2.
                    AA[II, LL] = AR[II, LL] / AL[II, LL];
                    BA[II, LL] = AL[II, LL] / AR[II, LL];
                    B = 1.0 / (AA[II, LL] + BA[II, LL]);
                    AL[II, LL] = B * AA[II, LL];
                    AR[II, LL] = B * BA[II, LL];
                }
            /// END INTERPOLATING FUNCTIONS TO INCLUDE CORNERS TYPE 1

            /// INTERPOLATE XCOORD(II,LL=1) & XCOORD(II,LL=NY) FROM X3 & X4 BY TYPE 2
            /// INTERPOLATE XCOORD(II=1,LL) & XCOORD(II=NX,LL) FROM X1 & X2 BY TYPE 2
            for (int IC = 0; IC < NX; IC++)
            {
                // The second loop overwrites the four corners, so corners take their values from
                // X1/X2 rather than X3/X4.
                XRH[IC, 0] = X3[IC];
                XRH[IC, NY - 1] = X4[IC];
                YRH[IC, 0] = Y3[IC];
                YRH[IC, NY - 1] = Y4[IC];
            }

            for (int iB = 0; iB < NY; iB++)
            {
                XRH[0, iB] = X1[iB];
                XRH[NX - 1, iB] = X2[iB];
                YRH[0, iB] = Y1[iB];
                YRH[NX - 1, iB] = Y2[iB];
            }

            /// body
            for (int IC = 1; IC < NX - 1; IC++)
                for (int iB = 1; iB < NY - 1; iB++)
                {
                    // Each interior node mixes an interpolation between sides X1 and X2 with one
                    // between sides X3 and X4, using the weights computed above.
                    XRH[IC, iB] = ((1.0 - XTA[IC, iB]) * X1[iB] + XTA[IC, iB] * X2[iB]) * AL[IC, iB] + ((1.0 - YTA[IC, iB]) * X3[IC] + YTA[IC, iB] * X4[IC]) * AR[IC, iB];
                    YRH[IC, iB] = ((1.0 - XTA[IC, iB]) * Y1[iB] + XTA[IC, iB] * Y2[iB]) * AL[IC, iB] + ((1.0 - YTA[IC, iB]) * Y3[IC] + YTA[IC, iB] * Y4[IC]) * AR[IC, iB];
                }

            for (int IC = 0; IC < NX; IC++)
                for (int iB = 0; iB < NY; iB++)
                {
                    // AL and AR are reused here to hold absolute arc lengths, measured along the
                    // first and second index.
                    AL[IC, iB] = (1.0 - YTA[IC, iB]) * S3[IC] * S3NX + YTA[IC, iB] * S4[IC] * S4NX;
                    AR[IC, iB] = (1.0 - XTA[IC, iB]) * T1[iB] * T1NY + XTA[IC, iB] * T2[iB] * T2NY;
                }

            for (int IC = 1; IC < NX; IC++)
                for (int iB = 0; iB < NY; iB++)
                {
                    // AA is the length of each cell step along the first index, and BA the length
                    // along the second index.
                    AA[IC, iB] = AL[IC, iB] - AL[IC - 1, iB];
                }

            for (int IC = 0; IC < NX; IC++)
                for (int iB = 1; iB < NY; iB++)
                {
                    BA[IC, iB] = AR[IC, iB] - AR[IC, iB - 1];
                }

            /// FIRST PASS (TYPE 5).
            for (int IC = 1; IC < NX; IC++)
                for (int iB = 1; iB < NY - 1; iB++)
                {
                    // The coupling weight for a first-index neighbour is the mean of the four
                    // surrounding second-index step lengths divided by the first-index step
                    // length. AR below is the mirror of this.
                    AL[IC, iB] = 0.25 * (BA[IC, iB] + BA[IC, iB + 1] + BA[IC - 1, iB] + BA[IC - 1, iB + 1]) / AA[IC, iB];
                }

            for (int IC = 1; IC < NX - 1; IC++)
                for (int iB = 1; iB < NY; iB++)
                {
                    AR[IC, iB] = 0.25 * (AA[IC, iB] + AA[IC, iB - 1] + AA[IC + 1, iB] + AA[IC + 1, iB - 1]) / BA[IC, iB];
                }

            /// END FIRST PASS (TYPE 5)

            /// 14. INTERATION
            for (int ITER = 0; ITER < ITIN; ITER++)
            {
                // This assigns references, so XTA and XRH are the same array. Each sweep therefore
                // updates in place, and later nodes in a sweep use neighbours already updated in
                // that sweep.
                XTA = XRH;
                YTA = YRH;
                for (int IC = 1; IC < NX - 1; IC++)
                    for (int iB = 1; iB < NY - 1; iB++)
                    {
                        XIJ = XTA[IC - 1, iB];
                        XIP1J = XTA[IC + 1, iB];
                        XIJP1 = XTA[IC, iB - 1];
                        XIJM1 = XTA[IC, iB + 1];
                        YIJ = YTA[IC - 1, iB];
                        YIP1J = YTA[IC + 1, iB];
                        YIJP1 = YTA[IC, iB - 1];
                        YIJM1 = YTA[IC, iB + 1];
                        // The new node is the weighted average of its four neighbours. Boundary
                        // rows and columns are never written, so the sides stay fixed.
                        XA = 1.0 / (AL[IC, iB] + AL[IC + 1, iB] + AR[IC, iB] + AR[IC, iB + 1]);
                        XRH[IC, iB] = XA * (XIJ * AL[IC, iB] + XIP1J * AL[IC + 1, iB] + XIJP1 * AR[IC, iB] + XIJM1 * AR[IC, iB + 1]);
                        YRH[IC, iB] = XA * (YIJ * AL[IC, iB] + YIP1J * AL[IC + 1, iB] + YIJP1 * AR[IC, iB] + YIJM1 * AR[IC, iB + 1]);
                    }
            }
        }

        /// <summary>
        /// D gets the cumulative distance along the NN points, scaled so that D[0] = 0 and D[NN-1]
        /// = 1. T gets the total length. Points that all coincide give T = 0, and the division then
        /// produces NaN fractions.
        /// </summary>
        private static void ABREL2(double[] X, double[] Y, out double[] D, int NN, out double T, int isGeo, int isGeo3D)
        {
            D = new double[NN];
            D[0] = 0.0;
            /// DETERMINE ABSOLUTE DISTANCE
            for (int I = 1; I < NN; I++)
            {
                D[I] = D[I - 1] + (EVRALIX.Cartography.dbdistance(X[I - 1], Y[I - 1], X[I], Y[I], isGeo, isGeo3D, double.NaN));
            }
            T = D[NN - 1];
            /// NORMALIZE D
            for (int I = 0; I < NN; I++)
            {
                D[I] = D[I] / T;
            }
        }

        /// <summary>
        /// Clears TH, then copies the non-NaN entries of the rectangle rows I1..I2, columns J1..J2,
        /// row by row into TH from index 0. NUM is the number copied.
        /// </summary>
        private static void PAKTIJ(double[,] T, ref double[] TH, int I1, int I2, int J1, int J2, out int NUM)
        {
            Array.Clear(TH, 0, TH.Length);
            int NUM2 = 0;
            for (int I = I1; I <= I2; I++)
                for (int J = J1; J <= J2; J++)
                {
                    if (!double.IsNaN(T[I, J]))
                    {
                        TH[NUM2] = T[I, J];
                        NUM2 = NUM2 + 1;
                    }
                }
            NUM = NUM2;
        }

        /// <summary>
        /// Resamples one spline into KMAX points. The points are spaced by arc length so that there
        /// are MNFAC steps between consecutive parameters in T, graded by the ratio of neighbouring
        /// segment lengths.
        /// </summary>
        private static void MAKESPL(double[] T, double[] X, double[] Y, int IMAX, int N, int NT, int MNFAC, out double[] XH, out double[] YH, out int KMAX, out double[] TT, double H, int isGeo, int isGeo3D)
        {
            var X2 = new double[IMAX];
            var Y2 = new double[IMAX];
            var S = new double[IMAX];
            var S2 = new double[IMAX];
            var SSQ = new double[IMAX];
            var SR = new double[IMAX];
            var SL = new double[IMAX];
            var A = new double[IMAX];
            XH = new double[IMAX];
            YH = new double[IMAX];
            TT = new double[IMAX];

            MAKES(X, Y, ref X2, ref Y2, T, ref S, ref S2, IMAX, N, NT, H, isGeo, isGeo3D);

            // Example: NT = 4 and MNFAC = 3 give KMAX = 10. The targets at 0, 3, 6 and 9 are the
            // arc lengths at the four parameters.
            KMAX = MNFAC * (NT - 1) + 1;

            if (NT >= 2)
            {
                MAKESSQ(S, ref A, ref SR, ref SL, ref SSQ, NT, MNFAC, IMAX);

                // START NFAC LOOP (1)
                for (int I = 0; I < NT - 1; I++)
                {
                    int II1 = MNFAC * I;
                    int II2 = II1 + MNFAC;
                    int NCNT = 0;
                    bool NMTEST = false;

                    // While a segment's targets are not non-decreasing, the interior values of
                    // that segment are replaced by neighbour averages until they are. The segment
                    // endpoints are never changed.
                    while (!NMTEST)
                    {
                        NMTEST = true;
                        if (NCNT == 1)
                        {
                            // START N LOOP (1)
                            for (int N2 = II1 + 1; N2 <= II2 - 1; N2++)
                            {
                                SSQ[N2] = 0.5 * (SSQ[N2 - 1] + SSQ[N2 + 1]);
                            } // CONTINUE

                            // END N LOOP (1)
                        }

                        // START N LOOP (2)
                        {
                            for (int NE2 = II1; NE2 <= II2 - 1; NE2++)
                            {
                                if (SSQ[NE2 + 1] < SSQ[NE2])
                                {
                                    NCNT = 1;
                                    NMTEST = false;
                                    break;
                                }
                            }
                        } // CONTINUE
                          // END N  LOOP (2)
                    }
                } // CONTINUE
            }
            else
            {
                // With fewer than two parameters, the single target is T[0] itself.
                SSQ[0] = T[0];
            }

            // Each target arc length SSQ[K] is turned back into a parameter TT[K] and a position
            // on the spline.
            for (int K = 0; K < KMAX; K++)
            {
                GETXY(T, X, X2, Y, Y2, IMAX, N, NT, SSQ[K], out XH[K], out YH[K], out TT[K], H, isGeo, isGeo3D);
            }
        }

        /// <summary>
        /// Fits cubic splines to X and Y over the control index, then gives S[I], the arc length
        /// from the start to each parameter T[I].
        /// </summary>
        private static void MAKES(double[] X, double[] Y, ref double[] X2, ref double[] Y2, double[] T, ref double[] S, ref double[] S2, int IMAX, int N, int NT, double H, int isGeo, int isGeo3D)
        {
            /// find S for each NT

            SPLINXY(X, Y, ref X2, ref Y2, N);

            for (int I = 0; I < NT; I++)
            {
                GETDIS(X, Y, X2, Y2, N, T[I], out S[I], H, isGeo, isGeo3D);
            }

            EVRALIX.Splines.SPLINE(S, NT, ref S2);
        }

        /// <summary>
        /// Spreads MFAC+1 points from S0 to S1 so that each step is AR times the one before.
        /// Example: AR = 2 and MFAC = 3 give unscaled sums 0, 1, 3, 7. With S0 = 0 and S1 = 7, B =
        /// 1, so the points are 0, 1, 3, 7. AR = 1 gives equal steps.
        /// </summary>
        private static void MAKESR(double AR, double S0, double S1, out double[] SR, int MFAC)
        {
            SR = new double[MFAC + 1];
            double A = 1.0;
            SR[0] = 0.0;

            /// This is the summation of the equation that give the control points an exponentially growing 
            /// curve between each control point.  The control points can equal one another (AR=1).

            for (int M = 0; M < MFAC; M++)
            {
                SR[M + 1] = SR[M] + A;
                A = A * AR;
            }

            // Scaling by the final sum makes the last point equal S1 exactly, so neighbouring
            // segments meet at the shared control arc length.
            double B = (S1 - S0) / SR[MFAC];

            for (int M = 0; M <= MFAC; M++)
                SR[M] = S0 + B * SR[M];
        }

        private static void MAKESSQ(double[] S, ref double[] A, ref double[] SR, ref double[] SL, ref double[] SSQ, int NT, int MFAC, int IMAX)
        {
            double[] AP = new double[NT];
            double AL, AU;

            for (int I = 1; I < NT - 1; I++)
            {
                // AP is the ratio of each segment's length to the one before it. Example: S = 0,
                // 2, 6 gives AP[1] = 2.
                AP[I] = (S[I + 1] - S[I]) / (S[I] - S[I - 1]);
            }

            // With two parameters, the targets are evenly spaced. Example: S = 0 and 6 with MFAC 3
            // give 0, 2, 4, 6.
            if (NT == 2)
            {
                for (int K = 0; K < MFAC + 1; K++)
                {
                    SSQ[K] = (S[0]) + (S[1] - S[0]) * K / MFAC;
                }
                return;
            }

            if (NT >= 3)
            {
                for (int I = 1; I < NT - 1; I++)
                {
                    A[I] = AP[I];
                }

                // The end ratios are copied from their neighbours because they have no segment on
                // one side.
                A[0] = A[1];
                A[NT - 1] = A[NT - 2];

                for (int I = 0; I < NT - 1; I++)
                {
                    // Taking the MFAC-th root makes the growth ratio compound to A over one
                    // segment. Example: A = 8 and MFAC = 3 give a step ratio of 2.
                    AU = Math.Pow(A[I + 1], (1.0 / MFAC));
                    MAKESR(AU, S[I], S[I + 1], out SR, MFAC);
                    AL = Math.Pow(A[I], (1.0 / MFAC));
                    MAKESR(AL, S[I], S[I + 1], out SL, MFAC);

                    for (int K = 0; K < MFAC + 1; K++)
                    {
                        int M = I * MFAC + K;
                        AU = (double)K / (double)MFAC;
                        AL = 1.0 - AU;
                        SSQ[M] = AU * SR[K] + AL * SL[K];
                        // The first blend weighs SR by K/MFAC. The weight is then recomputed from
                        // the provisional value's relative position in the segment, and the blend
                        // is repeated. Example: segment 0..7, MFAC 3, upper ratio 8, lower ratio
                        // 1, K = 1: SR[1] = 1 and SL[1] = 2.333, giving first 1.889 and then about
                        // 1.974.
                        AU = (SSQ[M] - S[I]) / (S[I + 1] - S[I]);
                        AL = 1.0 - AU;
                        SSQ[M] = AU * SR[K] + AL * SL[K];
                    }
                }
            }
        }

        /// <summary>
        /// Searches the whole parameter range T[0]..T[NT-1], starting from its midpoint, for the
        /// parameter whose arc length is closest to SSQ. It then evaluates the splines there.
        /// </summary>
        private static void GETXY(double[] T, double[] X, double[] X2, double[] Y, double[] Y2, int IMAX, int N, int NT, double SSQ, out double XT, out double YT, out double TT, double H, int isGeo, int isGeo3D)
        {
            double B;
            /// INITIALIZATION
            double A = T[0];
            double C = T[NT - 1];
            double ZRAT = 1e-5;
            double X0 = (A + C) / 2.0;
            GOLDDIS(A, X0, C, ZRAT, X, X2, Y, Y2, T, N, NT, out TT, out B, SSQ, H, isGeo, isGeo3D);
            SPLINTXY(X, Y, X2, Y2, N, TT, out XT, out YT);
        }

        private static void SPLINXY(double[] X, double[] Y, ref double[] X2, ref double[] Y2, int N)
        {
            // calculates cubic spline arrays X2 and Y2

            EVRALIX.Splines.SPLINE(X, N, ref X2);
            EVRALIX.Splines.SPLINE(Y, N, ref Y2);
        }

        private static void SPLINTXY(double[] X, double[] Y, double[] X2, double[] Y2, int N, double T, out double XT, out double YT)
        {
            // calculates the x, y location at x with a cubic spline fitted to X,Y of order n

            EVRALIX.Splines.SPLINT(X, X2, N, T, out XT);
            EVRALIX.Splines.SPLINT(Y, Y2, N, T, out YT);
        }

        /// <summary>
        /// Approximates arc length from parameter 0 up to TS by summing chords between spline
        /// points 0.1 apart. When H is above 1e-8, each chord is scaled by 1 + H·TL using curvature
        /// from comp_curv. Every call in this file passes H = 0, so only the plain chord sum is
        /// used.
        /// </summary>
        private static void GETDIS(double[] X, double[] Y, double[] X2, double[] Y2, int N, double TS, out double SS, double H, int isGeo, int isGeo3D)
        {
            double XX, YY, TL = 0, THET = 0, PSIJ1 = 0, PSJ1 = 0, PSJ2 = 0;
            bool CURVEFLAG;
            /// SUBROUTINE DETERMINES THE ARC LENGTH.  THIS IS EQUIVELENT TO 
            /// SOLVING   INTEGRAL FROM T1 TO T2 ((1+(DX/DT)**2+(DY/DT)**2))DT

            /// INITIALIZATION
            CURVEFLAG = H > 0.00000001;
            // Parameters beyond N are clipped to N.
            TS = Math.Min(TS, (double)N);
            double ARCL = 0.1;
            SS = 0.0;
            double T1 = 0.0;
            double X1 = X[0];
            double Y1 = Y[0];
            double T2;

            do
            {
                T2 = T1 + ARCL;
                if (T2 < TS)
                {
                    SPLINTXY(X, Y, X2, Y2, N, T2, out XX, out YY);
                    if (CURVEFLAG)
                        EVRALIX.Cartography.comp_curv(N, X, Y, X2, Y2, 0.5 * (T1 + T2), out TL, out THET, out PSIJ1, out PSJ1, out PSJ2, isGeo, isGeo3D);
                }
                else
                {
                    SPLINTXY(X, Y, X2, Y2, N, TS, out XX, out YY);
                    if (CURVEFLAG)
                        EVRALIX.Cartography.comp_curv(N, X, Y, X2, Y2, 0.5 * (T1 + TS), out TL, out THET, out PSIJ1, out PSJ1, out PSJ2, isGeo, isGeo3D);
                }

                if (!CURVEFLAG)
                    SS = SS + EVRALIX.Cartography.dbdistance(X1, Y1, XX, YY, isGeo, isGeo3D, double.NaN);
                else
                    SS = SS + EVRALIX.Cartography.dbdistance(X1, Y1, XX, YY, isGeo, isGeo3D, double.NaN) * (1.0 + H * TL);

                T1 = T2;
                X1 = XX;
                Y1 = YY;
            } while (!(T2 >= TS));
        }

        /// <summary>
        /// Golden-section minimization of |arc length(t) − SSQ| over [AX, CX]. R and C are the
        /// golden-ratio fractions, with C = 1 − R. The search depends on the misfit having a single
        /// minimum in the bracket, which holds when arc length grows with the parameter.
        /// </summary>
        private static void GOLDDIS(double AX, double BX, double CX, double TOL, double[] P, double[] P2, double[] Y, double[] Y2, double[] T, int N, int NT, out double XMIN, out double DIS, double SSQ, double H, int isGeo, int isGeo3D)
        {
            const double R = 0.61803399;
            const double C = 0.38196602;
            double A = AX,
            X1,
            X2,
            X3 = CX;

            // The second probe is placed inside the larger of the two sub-intervals around BX.
            if (Math.Abs(CX - BX) > Math.Abs(BX - AX))
            {
                X1 = BX;
                X2 = BX + C * (CX - BX);
            }
            else
            {
                X2 = BX;
                X1 = BX - C * (BX - AX);
            }

            double F0, F1, F2, F3, F4;
            GETDIS(P, Y, P2, Y2, N, X1, out F4, H, isGeo, isGeo3D);
            F1 = Math.Abs(F4 - SSQ);
            GETDIS(P, Y, P2, Y2, N, X2, out F4, H, isGeo, isGeo3D);
            F2 = Math.Abs(F4 - SSQ);

            // SOLUTION START
            while (Math.Abs(X3 - A) > TOL * Math.Max(Math.Abs(X1) + Math.Abs(X2), 1e-08))
            {
                if (F2 < F1)
                {
                    A = X1;
                    X1 = X2;
                    X2 = R * X1 + C * X3;
                    F0 = F1;
                    F1 = F2;
                    GETDIS(P, Y, P2, Y2, N, X2, out F4, H, isGeo, isGeo3D);
                    F2 = Math.Abs(F4 - SSQ);
                }
                else
                {
                    X3 = X2;
                    X2 = X1;
                    X1 = R * X2 + C * A;
                    F3 = F2;
                    F2 = F1;
                    GETDIS(P, Y, P2, Y2, N, X1, out F4, H, isGeo, isGeo3D);
                    F1 = Math.Abs(F4 - SSQ);
                }
            }

            // SOLUTION END	
            if (F1 < F2)
            {
                DIS = F1;
                XMIN = X1;
            }
            else
            {
                DIS = F2;
                XMIN = X2;
            }
        }
    }

    /// <summary>
    /// Holds fields only. Its constructor leaves every field at its default value.
    /// </summary>
    public class UndoRedoAction
    {
        public UndoRedoAction()
        { }

        public int Index;
        public DateTime Time;
        public ActionType Type;
        public EVRALIX.Common.ViewLayers.Layer Layer;
        public long Postion;
        public int Size;
    }


}
