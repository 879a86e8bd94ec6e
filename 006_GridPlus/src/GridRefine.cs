/*
 * Coarsens or refines a structured curvilinear grid, either whole or only inside an index block.
 * Coarsen walks the nodes with a larger step inside the block and packs the nodes it keeps into
 * compact arrays. Refine enlarges the grid and fills each cell whose Code is 1 with new nodes. To
 * do so it builds spline tables per coordinate, then XYSPLN evaluates splines along each cell's
 * four sides, and TRANFN with ABREL places the interior nodes from those sides. Both methods write
 * their result back into the grid through GridData.SetGrid.
 */
namespace GridPlus
{
    /// <summary>Grid refinement / coarsening algorithms.</summary>
    public static class GridRefine
    {
        public static int MFAC = 5;
        public static int NFAC = 5;

        /// <summary>
        /// Returns 0 after writing the thinned grid back into g, or a negative code before anything
        /// is changed.
        /// </summary>
        public static int Coarsen(ref CurvilinearGrid? g, GridBlock? blk, int MFAC, int NFAC)
        {
            // Codes -11 and -12 report a factor that is not smaller than the grid's node count in
            // that direction.
            if (MFAC >= g.NX) return -11;
            if (NFAC >= g.NY) return -12;

            int i, ii, j, jj, MM, NN, MC, NC;
            var gData = new GridData(g);
            MC = gData.MC; NC = gData.NC;

            // Inside the index range [M1, M2) the walk below advances by the factor; before M1 and
            // from M2 on it advances by one.
            int M1 = 0, M2 = g.NX - 1, N1 = 0, N2 = g.NY - 1;
            if (blk != null) { M1 = blk.I1; N1 = blk.J1; M2 = blk.I2; N2 = blk.J2; }

            int PMAX = MC, QMAX = NC;
            double[,] tmpX = new double[PMAX, QMAX];
            double[,] tmpY = new double[PMAX, QMAX];
            double[,] tmpZ = new double[PMAX, QMAX];

            // Slots that the walk does not fill keep NaN.
            for (i = 0; i < PMAX; ++i)
                for (j = 0; j < QMAX; ++j) { tmpX[i, j] = double.NaN; tmpY[i, j] = double.NaN; tmpZ[i, j] = double.NaN; }

            int NMM2_NMM1 = M2 - M1;
            int NN2_NN1 = N2 - N1;
            int M_FAC = MFAC, N_FAC = NFAC;
            // A block with no width in one direction keeps step one there, so only the other
            // direction is thinned.
            if (NMM2_NMM1 == 0) M_FAC = 1;
            if (NN2_NN1 == 0) N_FAC = 1;

            MM = 0;
            ii = 0;
            // ii is the source row and MM the target row. With M1 = 0, M2 = 10, factor 5 and 11
            // rows, ii visits 0, 5 and 10 and then 11, which ends the copy, so three rows land in
            // MM 0 to 2.
            for (i = 0; i < MC; ++i)
            {
                int MSTEP;
                if (ii >= M1 && ii < M2) MSTEP = M_FAC; else MSTEP = 1;
                NN = 0;
                jj = 0;
                if (ii < MC)
                {
                    // Columns follow the same walk with jj, N1, N2 and the J factor, while NN
                    // counts the kept columns.
                    for (j = 0; j < NC; ++j)
                    {
                        int NSTEP;
                        if (jj >= N1 && jj < N2) NSTEP = N_FAC; else NSTEP = 1;
                        if (jj < NC)
                        {
                            tmpX[MM, NN] = gData.XC[ii, jj];
                            tmpY[MM, NN] = gData.YC[ii, jj];
                            tmpZ[MM, NN] = gData.ZC[ii, jj];
                            NN++;
                            jj += NSTEP;
                        }
                    }
                    MM++;
                    ii += MSTEP;
                }
            }

            // The compact arrays have the original dimensions, so the copy overwrites every node
            // of the old arrays, NaN slots included.
            GridSmooth.UpdateArray(tmpX, ref gData.XC, PMAX, QMAX);
            GridSmooth.UpdateArray(tmpY, ref gData.YC, PMAX, QMAX);
            GridSmooth.UpdateArray(tmpZ, ref gData.ZC, PMAX, QMAX);

            // The row and column counts that NUMS reports from the compact X array become the size
            // passed to SetGrid.
            EVRALIX.Splines.NUMS(gData.XC, PMAX, QMAX, out MC, out NC);
            gData.SetGrid(ref g, MC, NC);
            return 0;
        }

        /// <summary>
        /// Returns 0 after writing the refined grid back into g, or -1 for a null or empty grid,
        /// which is left unchanged.
        /// </summary>
        public static int Refine(ref CurvilinearGrid? g, GridBlock? blk, int MFAC, int NFAC)
        {
            if (g is null || g.NX == 0 || g.NY == 0) return -1;
            int M1, M2, N1, N2;
            int MC, NC, MCR, NCR;

            GridData d = new GridData(g);
            MC = d.MC; NC = d.NC;

            M1 = 0; N1 = 0; M2 = MC - 1; N2 = NC - 1;
            if (blk != null) { M1 = blk.I1; N1 = blk.J1; M2 = blk.I2; N2 = blk.J2; }

            int NBLOCK = M2 - M1;
            int MBLOCK = N2 - N1;
            // Each block interval becomes MFAC intervals while the other intervals stay, so MCR =
            // MC + NBLOCK*(MFAC - 1). For MC = 11, a block from I 2 to 6 and MFAC = 3, this gives
            // 11 - 4 + 12 = 19 rows.
            MCR = MC - NBLOCK + 1 + NBLOCK * MFAC - 1;
            NCR = NC - MBLOCK + 1 + MBLOCK * NFAC - 1;
            // ChangeSize gets the new counts before the result is copied into d.XC and d.YC, which
            // must then hold MCR by NCR values.
            d.ChangeSize(g, MCR, NCR);

            int PMAX = MCR, QMAX = NCR;
            // The larger dimension sizes the one-dimensional line buffers inside XYSPLN.
            int NMAX2 = System.Math.Max(PMAX, QMAX);
            double[,] XIC2 = new double[PMAX, QMAX];
            double[,] XJC2 = new double[PMAX, QMAX];
            double[,] YIC2 = new double[PMAX, QMAX];
            double[,] YJC2 = new double[PMAX, QMAX];
            double[,] XR = new double[PMAX, QMAX];
            double[,] YR = new double[PMAX, QMAX];
            double[,] ZR = new double[PMAX, QMAX];
            double[,] XRH = new double[PMAX, QMAX];
            double[,] YRH = new double[PMAX, QMAX];

            // XYSPLN fills only cells whose Code is 1, so the codes are refreshed before
            // interpolation.
            GridOrtho.UpdateCodes(ref d, true);
            GridOrtho.GetSplineDev2(d.XC, ref XIC2, ref XJC2, MC, NC, PMAX, QMAX);
            GridOrtho.GetSplineDev2(d.YC, ref YIC2, ref YJC2, MC, NC, PMAX, QMAX);

            // When both factors are 1, XR and YR take the grid's own coordinates, so the grid is
            // written back as it is.
            if (MFAC != 1 || NFAC != 1)
                XYSPLN(d, ref XR, ref YR, ref ZR, XIC2, YIC2, XJC2, YJC2, XRH, YRH, PMAX, QMAX, NMAX2,
                      M1, N1, M2, N2, MC, NC, MFAC, NFAC);
            else { XR = d.XC; YR = d.YC; }

            // Nodes that no coded cell's patch reached still hold NaN in XR and YR, and that NaN
            // is copied into the grid.
            GridSmooth.UpdateArray(XR, ref d.XC, PMAX, QMAX);
            GridSmooth.UpdateArray(YR, ref d.YC, PMAX, QMAX);
            d.SetGrid(ref g, MCR, NCR);
            return 0;
        }

        // --- Spline interpolation kernels ---

        private static void XYSPLN(
            GridData d,
            ref double[,] XR, ref double[,] YR, ref double[,] ZR,
            double[,] XI2, double[,] YI2, double[,] XJ2, double[,] YJ2,
            double[,] XRH, double[,] YRH,
            int MMAX, int NMAX, int IMAX,
            int M1, int N1, int M2, int N2, int MC, int NC, int MFAC, int NFAC)
        {
            // Each source cell (ii, jj) with Code 1 becomes a patch of (MSTEP+1) by (NSTEP+1)
            // nodes written at target offset (MM, NN). MM and NN grow by the step even for skipped
            // cells, so neighbouring patches share their edge rows and columns, and a later cell
            // overwrites those shared nodes.
            double TI, TJ;
            int i, ii, j, jj, MM, NN, M_FAC, N_FAC, MSTEP, NSTEP, NMM2_NMM1, NN2_NN1;

            // locals sized to IMAX
            var XC = new double[IMAX]; var XIN = new double[IMAX]; var XC1 = new double[IMAX]; var XIN1 = new double[IMAX];
            var XJ = new double[IMAX]; var XJIN = new double[IMAX]; var XJ1 = new double[IMAX]; var XJIN1 = new double[IMAX];
            var YC = new double[IMAX]; var YIN = new double[IMAX]; var YC1 = new double[IMAX]; var YIN1 = new double[IMAX];
            var YJ = new double[IMAX]; var YJIN = new double[IMAX]; var YJ1 = new double[IMAX]; var YJIN1 = new double[IMAX];
            var XB1 = new double[IMAX]; var YB1 = new double[IMAX]; var XB2 = new double[IMAX]; var YB2 = new double[IMAX];
            var XB3 = new double[IMAX]; var YB3 = new double[IMAX]; var XB4 = new double[IMAX]; var YB4 = new double[IMAX];

            // XR, YR and ZR start as NaN over the full MMAX by NMAX output.
            for (ii = 0; ii < MMAX; ++ii)
                for (jj = 0; jj < NMAX; ++jj) { XR[ii, jj] = double.NaN; YR[ii, jj] = double.NaN; ZR[ii, jj] = double.NaN; }

            NMM2_NMM1 = M2 - M1; NN2_NN1 = N2 - N1;
            M_FAC = MFAC; N_FAC = NFAC;
            if (NMM2_NMM1 == 0) M_FAC = 1;
            if (NN2_NN1 == 0) N_FAC = 1;

            MM = 0;
            for (ii = 0; ii < MC - 1; ++ii)
            {
                if (ii >= M1 && ii < M2) MSTEP = M_FAC; else MSTEP = 1;
                int ip1 = ii + 1;

                // The I-lines ii and ii+1 and their tables depend only on ii, so they are
                // extracted once per source row.
                EVRALIX.Splines.GETIJ(d.XC, ref XC, ii, ii, 0, NC - 1);
                EVRALIX.Splines.GETIJ(XI2, ref XIN, ii, ii, 0, NC - 1);
                EVRALIX.Splines.GETIJ(d.XC, ref XC1, ip1, ip1, 0, NC - 1);
                EVRALIX.Splines.GETIJ(XI2, ref XIN1, ip1, ip1, 0, NC - 1);
                EVRALIX.Splines.GETIJ(d.YC, ref YC, ii, ii, 0, NC - 1);
                EVRALIX.Splines.GETIJ(YI2, ref YIN, ii, ii, 0, NC - 1);
                EVRALIX.Splines.GETIJ(d.YC, ref YC1, ip1, ip1, 0, NC - 1);
                EVRALIX.Splines.GETIJ(YI2, ref YIN1, ip1, ip1, 0, NC - 1);

                NN = 0;
                for (jj = 0; jj < NC - 1; ++jj)
                {
                    if (jj >= N1 && jj < N2) NSTEP = N_FAC; else NSTEP = 1;
                    int jp1 = jj + 1;

                    // The J-lines jj and jj+1 bound the cell on its other two sides; judged by the
                    // index ranges passed, each spans all MC rows of one column.
                    EVRALIX.Splines.GETIJ(d.XC, ref XJ, 0, MC - 1, jj, jj);
                    EVRALIX.Splines.GETIJ(XJ2, ref XJIN, 0, MC - 1, jj, jj);
                    EVRALIX.Splines.GETIJ(d.XC, ref XJ1, 0, MC - 1, jp1, jp1);
                    EVRALIX.Splines.GETIJ(XJ2, ref XJIN1, 0, MC - 1, jp1, jp1);
                    EVRALIX.Splines.GETIJ(d.YC, ref YJ, 0, MC - 1, jj, jj);
                    EVRALIX.Splines.GETIJ(YJ2, ref YJIN, 0, MC - 1, jj, jj);
                    EVRALIX.Splines.GETIJ(d.YC, ref YJ1, 0, MC - 1, jp1, jp1);
                    EVRALIX.Splines.GETIJ(YJ2, ref YJIN1, 0, MC - 1, jp1, jp1);

                    if (d.Code[ii, jj] == 1)
                    {
                        // I-direction: evaluate along the J-lines jj and jj+1
                        for (i = 0; i <= MSTEP; ++i)
                        {
                            // TI runs from ii to ii+1 in MSTEP equal steps. For ii = 2 and MSTEP =
                            // 3 it takes 2, 2.333, 2.667 and 3, so both ends fall on the cell's
                            // corner indices.
                            TI = ii + (double)i / MSTEP;
                            EVRALIX.Splines.SPLINT(XJ, XJIN, MC, TI, out XB3[i]);
                            EVRALIX.Splines.SPLINT(XJ1, XJIN1, MC, TI, out XB4[i]);
                            EVRALIX.Splines.SPLINT(YJ, YJIN, MC, TI, out YB3[i]);
                            EVRALIX.Splines.SPLINT(YJ1, YJIN1, MC, TI, out YB4[i]);
                        }

                        // J-direction: evaluate along the I-lines ii and ii+1
                        for (j = 0; j <= NSTEP; ++j)
                        {
                            TJ = jj + (double)j / NSTEP;
                            EVRALIX.Splines.SPLINT(XC, XIN, NC, TJ, out XB1[j]);
                            EVRALIX.Splines.SPLINT(XC1, XIN1, NC, TJ, out XB2[j]);
                            EVRALIX.Splines.SPLINT(YC, YIN, NC, TJ, out YB1[j]);
                            EVRALIX.Splines.SPLINT(YC1, YIN1, NC, TJ, out YB2[j]);
                        }

                        // The four lists of side points become the patch border, and TRANFN fills
                        // the interior from them.
                        TRANFN(XB1, XB2, XB3, XB4, YB1, YB2, YB3, YB4, MSTEP, NSTEP, ref XRH, ref YRH);

                        for (i = 0; i <= MSTEP; ++i)
                            for (j = 0; j <= NSTEP; ++j)
                            {
                                XR[MM + i, NN + j] = XRH[i, j];
                                YR[MM + i, NN + j] = YRH[i, j];
                            }
                    }
                    NN += NSTEP;
                }
                MM += MSTEP;
            }
        }

        /// <summary>
        /// Interpolates YH2 linearly at a fractional index, so TJ = 2.25 gives 0.75*YH2[2] +
        /// 0.25*YH2[3]. TJ must be nonnegative, and index (int)TJ + 1 must exist.
        /// </summary>
        private static void EQDINT(double[] YH2, double TJ, out double Y2)
        {
            int ij = (int)TJ, ijp1 = ij + 1;
            double WT2 = TJ - (int)TJ;
            double WT1 = 1.0 - WT2;
            Y2 = WT1 * YH2[ij] + WT2 * YH2[ijp1];
        }

        /// <summary>
        /// Builds a patch from its four sides: X1/Y1 and X2/Y2 are rows 0 and MFAC, and X3/Y3 and
        /// X4/Y4 are columns 0 and NFAC. For each interior node, B1 to B4 are normalised arc-length
        /// positions on the sides, and SN, WT2 and WT4 blend them into positions along the straight
        /// segments that join opposite side points. The node is where the line through AD2
        /// perpendicular to (C1, C2) meets the line through AD3 perpendicular to (C3, C4). That 2
        /// by 2 system is solved by Cramer's rule with determinant WT3.
        /// </summary>
        private static void TRANFN(double[] X1, double[] X2, double[] X3, double[] X4,
                                   double[] Y1, double[] Y2, double[] Y3, double[] Y4,
                                   int MFAC, int NFAC, ref double[,] XRH, ref double[,] YRH)
        {
            double B1, B2, B3, B4, C1, C2, C3, C4, WT2, WT3, WT4, AD2, SN, AD2D, AD3D, AD3N;
            double[] B1R = new double[NFAC + 1], B2R = new double[NFAC + 1], B3R = new double[MFAC + 1], B4R = new double[MFAC + 1];
            ABREL(X1, Y1, ref B1R, NFAC); ABREL(X2, Y2, ref B2R, NFAC);
            ABREL(X3, Y3, ref B3R, MFAC); ABREL(X4, Y4, ref B4R, MFAC);
            for (int i = 1; i < MFAC; ++i)
            {
                for (int j = 1; j < NFAC; ++j)
                {
                    B1 = B1R[j]; B2 = B2R[j]; B3 = B3R[i]; B4 = B4R[i];
                    SN = 1.0 - (B4 - B3) * (B2 - B1);
                    WT2 = ((1 - B1) * B3 + B1 * B4) / SN;
                    WT4 = ((1 - B3) * B1 + B3 * B2) / SN;
                    C1 = X2[j] - X1[j]; C2 = Y2[j] - Y1[j]; C3 = X4[i] - X3[i]; C4 = Y4[i] - Y3[i];
                    AD2 = X1[j] + WT2 * C1; AD2D = Y1[j] + WT2 * C2;
                    AD3N = X3[i] + WT4 * C3; AD3D = Y3[i] + WT4 * C4;
                    WT3 = C1 * C4 - C3 * C2;
                    // Parallel joining segments give a zero determinant, and the node is set to
                    // NaN rather than divided by zero.
                    if (WT3 == 0.0) { XRH[i, j] = double.NaN; YRH[i, j] = double.NaN; }
                    else
                    {
                        XRH[i, j] = ((AD2 * C1 + AD2D * C2) * C4 - (AD3N * C3 + AD3D * C4) * C2) / WT3;
                        YRH[i, j] = ((AD3N * C3 + AD3D * C4) * C1 - (AD2 * C1 + AD2D * C2) * C3) / WT3;
                    }
                }
            }
            // The border is copied from the sides after the interior is done. Rows 0 and MFAC are
            // written last, so at the four corners the X1/X2 and Y1/Y2 values replace those from
            // X3/X4.
            for (int i = 0; i <= MFAC; ++i) { XRH[i, 0] = X3[i]; XRH[i, NFAC] = X4[i]; YRH[i, 0] = Y3[i]; YRH[i, NFAC] = Y4[i]; }
            for (int j = 0; j <= NFAC; ++j) { XRH[0, j] = X1[j]; XRH[MFAC, j] = X2[j]; YRH[0, j] = Y1[j]; YRH[MFAC, j] = Y2[j]; }
        }

        /// <summary>
        /// Fills B1R[1..NFAC] with the cumulative polyline length from point 0, divided by the
        /// total length; B1R[0] is not written and is zero for a fresh array. Segments of length 1,
        /// 1 and 2 give 0.25, 0.5 and 1.
        /// </summary>
        private static void ABREL(double[] X1, double[] Y1, ref double[] B1R, int NFAC)
        {
            double B1 = 0.0;
            for (int i = 1; i <= NFAC; ++i)
            {
                B1 += System.Math.Sqrt(System.Math.Pow(X1[i] - X1[i - 1], 2) + System.Math.Pow(Y1[i] - Y1[i - 1], 2));
                B1R[i] = B1;
            }
            for (int i = 1; i <= NFAC; ++i) B1R[i] = B1R[i] / B1R[NFAC];
        }
    }
}
