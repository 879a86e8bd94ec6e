/*
 * Smooths node positions of a curvilinear grid inside a block over ITSMO passes. LineSmooth always
 * picks mode 9, while BlockSmooth and Smooth pick 9 for a two-point block and 17 otherwise; blocks
 * with fewer than two points are ignored. DOSMOOTH keeps a snapshot XWK/YWK, computes new
 * positions in the grid data from that snapshot and refreshes the snapshot after each pass. Mode 9
 * slides points along one grid direction to even out the spacing on either side. Mode 17 relaxes
 * interior points toward their neighbours and moves edge points along their grid line.
 */
namespace GridPlus
{
    public static class GridSmooth
    {
        public static int ITSMO = 20; // number of smoothing iterations
        public static double CSMO = 0.5; // smoothing weight balance

        public static void LineSmooth(ref CurvilinearGrid? g, GridBlock? blk)
        {
            if (blk is null || blk.Count < 2) return;
            DOSMOOTH(ref g, blk, 9); // NFLD = 9 → line smooth
        }

        public static void BlockSmooth(ref CurvilinearGrid? g, GridBlock? blk)
        {
            if (blk is null || blk.Count < 2) return;
            // A block of exactly two points is smoothed as a line and a larger block as an area.
            int n = blk.Count == 2 ? 9 : 17;
            DOSMOOTH(ref g, blk, n);
        }

        public static void Smooth(ref CurvilinearGrid? g, GridBlock? blk)
        {
            if (blk is null || blk.Count < 2) return;
            int n = blk.Count == 2 ? 9 : 17;
            DOSMOOTH(ref g, blk, n);
        }

        private static void DOSMOOTH(ref CurvilinearGrid? g, GridBlock? blk, int NFLD)
        {
            if (blk is null || blk.Count < 2) return;
            // The block's first line decides the mode-9 direction below; without one, nothing is
            // smoothed.
            int[]? LLINE = blk.GetFistLine();
            if (LLINE is null) return;

            var d = new GridData(g);
            int MC = d.MC, NC = d.NC;
            int PMAX = MC, QMAX = NC;
            double[,] XWK = new double[PMAX, QMAX];
            double[,] YWK = new double[PMAX, QMAX];

            // UpdateCodes runs on d before the Flag values are read below.
            GridOrtho.UpdateCodes(ref d, true);
            // Every neighbour read in a pass uses XWK and YWK, and each node is visited once per
            // pass, so the visiting order does not change the result.
            UpdateArray(d.XC, ref XWK, PMAX, QMAX);
            UpdateArray(d.YC, ref YWK, PMAX, QMAX);

            // n is zero when LLINE[0] equals LLINE[2], which selects the branch that moves points
            // in J; m being zero selects the branch that moves them in I.
            int n = LLINE[2] - LLINE[0];
            int m = LLINE[3] - LLINE[1];

            int M1 = blk.I1, N1 = blk.J1, M2 = blk.I2, N2 = blk.J2;
            int IO = 1;

            double TVS1, TVS2, X4, Y4, TC;
            for (int IT = 0; IT < ITSMO; ++IT)
            {
                // Only nodes strictly between J1 and J2 with Flag 10, 2 or 4 move, each toward its
                // J-1 or J+1 neighbour.
                if (n == 0 && NFLD == 9)
                {
                    for (int I = 0; I < MC; ++I)
                        for (int J = 1; J < NC - 1; ++J)
                            if (J > N1 && J < N2)
                            {
                                if (d.Flag[I, J] == 10 || d.Flag[I, J] == 2 || d.Flag[I, J] == 4)
                                {
                                    // TVS1 and TVS2 are the distances to the J-1 and J+1
                                    // neighbours.
                                    TVS1 = System.Math.Sqrt(System.Math.Pow(XWK[I, J] - XWK[I, J - 1], 2) + System.Math.Pow(YWK[I, J] - YWK[I, J - 1], 2));
                                    TVS2 = System.Math.Sqrt(System.Math.Pow(XWK[I, J] - XWK[I, J + 1], 2) + System.Math.Pow(YWK[I, J] - YWK[I, J + 1], 2));
                                    // TC scales the step, and it stays 1 when the block has no
                                    // width in I.
                                    if (M2 - M1 != 0) GridSpacing.SmoothFunction(blk, I, J, blk.I1, J, out TC, 1, 0);
                                    else TC = 1.0;
                                    if (IO == 1)
                                    {
                                        // The point moves toward the farther neighbour by the
                                        // fraction W of that gap. With TVS1 = 3, TVS2 = 1, TC = 1
                                        // and CSMO = 0.5, DQS = 1 and W = 1/6, so the point moves
                                        // 0.5 toward J-1, and on a straight line the gaps become
                                        // 2.5 and 1.5.
                                        if (TVS1 > TVS2)
                                        {
                                            double DQS = (TVS1 - TVS2) / 2.0;
                                            double W = TC * CSMO * DQS / TVS1;
                                            X4 = XWK[I, J] + W * (XWK[I, J - 1] - d.XC[I, J]);
                                            Y4 = YWK[I, J] + W * (YWK[I, J - 1] - d.YC[I, J]);
                                        }
                                        else
                                        {
                                            double DQS = (TVS2 - TVS1) / 2.0;
                                            // Zero gaps on both sides give W = 0, so coincident
                                            // points stay where they are.
                                            double W = TVS2 > 0.0 ? TC * CSMO * DQS / TVS2 : 0.0;
                                            X4 = XWK[I, J] + W * (XWK[I, J + 1] - d.XC[I, J]);
                                            Y4 = YWK[I, J] + W * (YWK[I, J + 1] - d.YC[I, J]);
                                        }
                                    }
                                    else
                                    {
                                        double W = 0.1;
                                        if (TVS1 < TVS2) { X4 = XWK[I, J] + W * (XWK[I, J - 1] - d.XC[I, J]); Y4 = YWK[I, J] + W * (YWK[I, J - 1] - d.YC[I, J]); }
                                        else { X4 = XWK[I, J] + W * (XWK[I, J + 1] - d.XC[I, J]); Y4 = YWK[I, J] + W * (YWK[I, J + 1] - d.YC[I, J]); }
                                    }
                                    d.XC[I, J] = X4;
                                    d.YC[I, J] = Y4;
                                }
                            }
                }
                else if (m == 0 && NFLD == 9)
                {
                    // This branch mirrors the J branch for nodes strictly between I1 and I2 with
                    // Flag 10, 1 or 3.
                    for (int I = 1; I < MC - 1; ++I)
                        for (int J = 0; J < NC; ++J)
                            if (I > M1 && I < M2)
                            {
                                if (d.Flag[I, J] == 10 || d.Flag[I, J] == 1 || d.Flag[I, J] == 3)
                                {
                                    // Here TVS1 and TVS2 are squared distances, and W is formed
                                    // from them. Distances 3 and 1 give squares 9 and 1, DQS = 4
                                    // and W = 0.5*4/9 = 2/9, so the point moves 2/3 toward I-1.
                                    TVS1 = System.Math.Pow(XWK[I, J] - XWK[I - 1, J], 2) + System.Math.Pow(YWK[I, J] - YWK[I - 1, J], 2);
                                    TVS2 = System.Math.Pow(XWK[I, J] - XWK[I + 1, J], 2) + System.Math.Pow(YWK[I, J] - YWK[I + 1, J], 2);
                                    if (N2 - N1 != 0) GridSpacing.SmoothFunction(blk, I, J, I, blk.J1, out TC, 0, 1);
                                    else TC = 1.0;
                                    double W;
                                    if (IO == 1)
                                    {
                                        if (TVS1 > TVS2)
                                        {
                                            double DQS = (TVS1 - TVS2) / 2.0;
                                            // A larger squared gap below 1e-8 uses the fixed W =
                                            // 0.5.
                                            W = (System.Math.Abs(TVS1) < 1e-8) ? 0.5 : (TC * CSMO * DQS / TVS1);
                                            X4 = XWK[I, J] + W * (XWK[I - 1, J] - d.XC[I, J]);
                                            Y4 = YWK[I, J] + W * (YWK[I - 1, J] - d.YC[I, J]);
                                        }
                                        else
                                        {
                                            double DQS = (TVS2 - TVS1) / 2.0;
                                            W = (System.Math.Abs(TVS2) < 1e-8) ? 0.5 : (TC * CSMO * DQS / TVS2);
                                            X4 = XWK[I, J] + W * (XWK[I + 1, J] - d.XC[I, J]);
                                            Y4 = YWK[I, J] + W * (YWK[I + 1, J] - d.YC[I, J]);
                                        }
                                    }
                                    else
                                    {
                                        W = 0.1;
                                        if (TVS1 < TVS2) { X4 = XWK[I, J] + W * (XWK[I - 1, J] - d.XC[I, J]); Y4 = YWK[I, J] + W * (YWK[I - 1, J] - d.YC[I, J]); }
                                        else { X4 = XWK[I, J] + W * (XWK[I + 1, J] - d.XC[I, J]); Y4 = YWK[I, J] + W * (YWK[I + 1, J] - d.YC[I, J]); }
                                    }
                                    d.XC[I, J] = X4;
                                    d.YC[I, J] = Y4;
                                }
                            }
                }
                else if (NFLD == 17)
                {
                    // Mode 17 treats every node inside the block, bounds included. Flag 10 nodes
                    // read all four neighbours and Flag 1 to 4 nodes read three, so a flagged node
                    // must not sit where a neighbour it reads lies off the grid.
                    double CKSM = CSMO;
                    double CKSM1 = 1.0 - CKSM;
                    for (int I = 0; I < MC; ++I)
                        for (int J = 0; J < NC; ++J)
                            if (I >= M1 && I <= M2 && J >= N1 && J <= N2)
                            {
                                if (d.Flag[I, J] == 10)
                                {
                                    // With CSMO = 0.5, a Flag 10 node becomes half its old
                                    // position plus half the mean of its four neighbours.
                                    d.XC[I, J] = CKSM1 * XWK[I, J] + CKSM * (XWK[I - 1, J] + XWK[I + 1, J]) / 4.0
                                                                   + CKSM * (XWK[I, J - 1] + XWK[I, J + 1]) / 4.0;
                                    d.YC[I, J] = CKSM1 * YWK[I, J] + CKSM * (YWK[I - 1, J] + YWK[I + 1, J]) / 4.0
                                                                   + CKSM * (YWK[I, J - 1] + YWK[I, J + 1]) / 4.0;
                                }
                                else if (1 <= d.Flag[I, J] && d.Flag[I, J] <= 4)
                                {
                                    double x2, y2;
                                    // Each edge flag leaves out one neighbour: Flag 1 drops J-1, 3
                                    // drops J+1, 2 drops I+1, and the last case, Flag 4, drops
                                    // I-1. The three-point mean is blended the same way as for
                                    // Flag 10.
                                    if (d.Flag[I, J] == 1) { x2 = CKSM1 * XWK[I, J] + CKSM * (XWK[I - 1, J] + XWK[I + 1, J] + XWK[I, J + 1]) / 3.0; y2 = CKSM1 * YWK[I, J] + CKSM * (YWK[I - 1, J] + YWK[I + 1, J] + YWK[I, J + 1]) / 3.0; }
                                    else if (d.Flag[I, J] == 3) { x2 = CKSM1 * XWK[I, J] + CKSM * (XWK[I - 1, J] + XWK[I + 1, J] + XWK[I, J - 1]) / 3.0; y2 = CKSM1 * YWK[I, J] + CKSM * (YWK[I - 1, J] + YWK[I + 1, J] + YWK[I, J - 1]) / 3.0; }
                                    else if (d.Flag[I, J] == 2) { x2 = CKSM1 * XWK[I, J] + CKSM * (XWK[I, J - 1] + XWK[I, J + 1] + XWK[I - 1, J]) / 3.0; y2 = CKSM1 * YWK[I, J] + CKSM * (YWK[I, J - 1] + YWK[I, J + 1] + YWK[I - 1, J]) / 3.0; }
                                    else { x2 = CKSM1 * XWK[I, J] + CKSM * (XWK[I, J - 1] + XWK[I, J + 1] + XWK[I + 1, J]) / 3.0; y2 = CKSM1 * YWK[I, J] + CKSM * (YWK[I, J - 1] + YWK[I, J + 1] + YWK[I + 1, J]) / 3.0; }

                                    double X1b, Y1b, X0, Y0;
                                    if (d.Flag[I, J] == 1 || d.Flag[I, J] == 3) { X0 = XWK[I - 1, J]; Y0 = YWK[I - 1, J]; X1b = XWK[I + 1, J]; Y1b = YWK[I + 1, J]; }
                                    else { X0 = XWK[I, J - 1]; Y0 = YWK[I, J - 1]; X1b = XWK[I, J + 1]; Y1b = YWK[I, J + 1]; }

                                    double TVD0; int IJ0;
                                    // The blended target is projected onto both segments. A foot
                                    // that lies within its segment is preferred, the farther one
                                    // when both do; when neither does, the two feet are averaged.
                                    ORTPRO2(XWK[I, J], YWK[I, J], X0, Y0, x2, y2, out double X01, out double Y01, out TVD0, out IJ0);
                                    double TVD1; int IJ1;
                                    ORTPRO2(XWK[I, J], YWK[I, J], X1b, Y1b, x2, y2, out double X11, out double Y11, out TVD1, out IJ1);
                                    if (IJ0 == 1 && IJ1 == 1)
                                    {
                                        if (TVD1 > TVD0) { d.XC[I, J] = X11; d.YC[I, J] = Y11; }
                                        else { d.XC[I, J] = X01; d.YC[I, J] = Y01; }
                                    }
                                    else if (IJ0 == 1) { d.XC[I, J] = X01; d.YC[I, J] = Y01; }
                                    else if (IJ1 == 1) { d.XC[I, J] = X11; d.YC[I, J] = Y11; }
                                    else { d.XC[I, J] = (X11 + X01) / 2.0; d.YC[I, J] = (Y11 + Y01) / 2.0; }
                                }
                            }
                }
                // The snapshot is refreshed only after the whole pass, so the next pass sees this
                // pass's results.
                UpdateArray(d.XC, ref XWK, PMAX, QMAX);
                UpdateArray(d.YC, ref YWK, PMAX, QMAX);
            }

            UpdateArray(XWK, ref d.XC, PMAX, QMAX);
            UpdateArray(YWK, ref d.YC, PMAX, QMAX);
            d.SetGrid(ref g, 0, 0);
        }

        /// <summary>
        /// Projects (X3, Y3) onto the line from (X1, Y1) through (X2, Y2). TV is first the
        /// parameter t of the foot (X4, Y4); JA becomes 1 when t lies in [0, 1] and stays -1
        /// otherwise; TV is then scaled to the signed distance from (X1, Y1). For (0,0), (2,0) and
        /// (1,5) the foot is (1,0), t = 0.5, JA = 1 and TV = 1.
        /// </summary>
        private static void ORTPRO2(double X1, double Y1, double X2, double Y2, double X3, double Y3, out double X4, out double Y4, out double TV, out int JA)
        {
            JA = -1;
            double A1 = X2 - X1, A2 = Y2 - Y1;
            double S2 = A1 * A1 + A2 * A2;
            TV = (X3 * A1 + Y3 * A2 - X1 * A1 - Y1 * A2) / S2;
            X4 = X1 + TV * A1;
            Y4 = Y1 + TV * A2;
            if (0.0 <= TV && TV <= 1.0) JA = 1;
            TV = TV * System.Math.Sqrt(S2);
        }

        /// <summary>
        /// Copies the leading mmax by nmax values of xr into x element by element, so both arrays
        /// must be at least that large, and x keeps its identity because only its elements are
        /// assigned.
        /// </summary>
        public static void UpdateArray(double[,] xr, ref double[,] x, int mmax, int nmax)
        {
            for (int i = 0; i < mmax; ++i)
                for (int j = 0; j < nmax; ++j) x[i, j] = xr[i, j];
        }
    }
}
