/*
 * Moves curvilinear grid points toward (attraction) or away from (repulsion) selected anchor
 * points of a GridBlock. ATTRACTREPULSE reads coordinates from a GridData built from the grid and
 * writes moved positions into separate arrays. Each point therefore moves relative to its starting
 * position, and the arrays are applied back to the grid at the end. A displacement is the product
 * of the shared RFAC, a weight and the local spacing from DXYB. The weight is distance falloff for
 * two-point selections or the cosine taper from SmoothFunction otherwise. The anchor side sets its
 * sign, and TransformLocal turns the grid-index-aligned result into x/y.
 */
using System;
using System.Linq;


namespace GridPlus
{
    public static class GridSpacing
    {
        //+++++++++++++++++++ LINE SMOOTHING ROUTINES ++++++++++++++++++++
        /// <summary>  Smooths out a selected DI x DJ portion of the grid by sucking or spreading out grid points </summary>
        /// <param name="NUMP">Attraction or Repulsion Pull</param>
        public static void LineAttraction(ref CurvilinearGrid g, GridBlock blk, int NUMP)
        {
            // JA is a sign multiplier: −1 pulls neighbours toward the anchors, and repulsion
            // passes +1.
            ATTRACTREPULSE(ref g, blk, NUMP, -1);
        }

        /// <summary>  Push grid to make it more Spreading Out</summary>
        public static void LineRepulsion(ref CurvilinearGrid g, GridBlock blk, int NUMP)
        {
            ATTRACTREPULSE(ref g, blk, NUMP, 1);
        }

        private static void ATTRACTREPULSE(ref CurvilinearGrid g, GridBlock blk, int NUMP, int JA)
        {
            int l, i, j, m, n, p, q, k;
            double DN = 0.0;
            // A null block or one with fewer than two points leaves the grid untouched.
            if (blk == null || blk.Count < 2) return;

            double DS, DE, D, DSTRM = 0.0, FR, X0, Y0, DX0, DY0;
            double xc00, yc00;
            int[] n1 = blk.GetFistLine();
            if (n1 == null) return;

            //
            double rtE = EVRALIX.Cartography.earth_radius;
            double raddeg = EVRALIX.Cartography.raddeg_hp;
            int MC, NC;
            GridData aGrid = new GridData(g);
            double[,] _XC = GridData.CopyArray(aGrid.XC);
            double[,] _YC = GridData.CopyArray(aGrid.YC);
            MC = aGrid.MC;
            NC = aGrid.NC;
            int count = blk.Count;

            // The four values from GetFistLine are used as the start (I1,J1) and end (I2,J2)
            // indices of the anchor line.
            int I1 = n1[0];  // start x_index
            int J1 = n1[1];
            int I2 = n1[2];
            int J2 = n1[3];
            int IS1 = Math.Min(1, I2 - I1);
            int IS2 = Math.Min(1, J2 - J1);
            int JM = IS2 * NUMP;
            int IM = IS1 * NUMP;
            double xx0 = aGrid.XC[I1, J1];
            double yy0 = aGrid.YC[I1, J1];
            double xx1 = aGrid.XC[I2, J2];
            double yy1 = aGrid.YC[I2, J2];
            DN = EVRALIX.Cartography.dbdistance(xx0, yy0, xx1, yy1, g.ISWGS84, g.isGeo3D);
            // In the two-point case only points closer than a sixth of the anchor line's length
            // move. For ends 600 apart, DN is 100, and a point 25 away gets DS=(100−25)/100=0.75.
            DN /= 6.0;
            for (j = I1; j <= I2; j++)  //(I1, I2)
            {
                for (k = J1; k <= J2; k++)  //(J1, J2)
                {
                    X0 = aGrid.XC[j, k];
                    Y0 = aGrid.YC[j, k];
                    //
                    if (!double.IsNaN(X0))
                    {
                        if (count <= 2)
                        {
                            // For a two-point selection the window is ±NUMP indices across the
                            // line, clamped to the grid.
                            l = Math.Max(0, j - JM);
                            m = Math.Min(j + JM, aGrid.MC - 1);
                            n = Math.Max(0, k - IM);
                            p = Math.Min(k + IM, aGrid.NC - 1);
                        }
                        else
                        {
                            // For larger blocks the reach is multiplied by 1000, so the window
                            // extends to the block bounds unless the block is wider than
                            // 1000·NUMP.
                            l = Math.Max(blk.I1, j - JM * 1000);
                            m = Math.Min(j + JM * 1000, blk.I2);
                            n = Math.Max(blk.J1, k - IM * 1000);
                            p = Math.Min(k + IM * 1000, blk.J2);
                        }
                        for (i = l; i <= m; i++)
                        {
                            for (q = n; q <= p; q++)
                            {
                                xc00 = aGrid.XC[i, q];
                                // NaN marks an inactive point. Inactive points and the anchor
                                // itself are never moved.
                                if (!double.IsNaN(xc00) && (i != j || q != k))
                                {
                                    yc00 = aGrid.YC[i, q];
                                    if (count <= 2)
                                    {
                                        D = EVRALIX.Cartography.dbdistance(xc00, yc00, X0, Y0, g.ISWGS84, g.isGeo3D);
                                        if (D < DN)
                                        {
                                            DS = (DN - D) / DN;
                                            // DSTRM is +1 beyond the anchor index, −1 before it
                                            // and 0 level with it. With JA=−1, points on both
                                            // sides therefore shift toward the anchor.
                                            if (IS2 == 1) DSTRM = Math.Sign(i - j);
                                            else if (IS1 == 1) DSTRM = Math.Sign(q - k);
                                            DXYB(aGrid.XC, aGrid.YC, aGrid.MC, aGrid.NC, i, q, IS2, IS1, out DE, g.ISWGS84, g.isGeo3D);

                                            // determine displacement based on distance to the grid point, DE, stream direction, and RFAC
                                            FR = RFAC * DSTRM * DS * JA * DE;
                                            // For geographic grids the length is divided by the
                                            // earth radius and scaled by raddeg, giving a
                                            // coordinate offset rather than a distance.
                                            if (g.ISWGS84 == 1) FR = raddeg * FR / rtE;
                                            DX0 = FR * IS2;
                                            DY0 = FR * IS1;
                                            TransformLocal(ref DX0, ref DY0, aGrid.XC, aGrid.YC, MC, NC, i, q, 1, g.ISWGS84, g.isGeo3D);
                                            // Each write starts from the unmoved coordinate, so
                                            // when several anchors reach the same point, only the
                                            // last anchor's displacement remains.
                                            _XC[i, q] = xc00 + DX0;
                                            _YC[i, q] = yc00 + DY0;
                                        }
                                    }
                                    else
                                    {
                                        SmoothFunction(blk, i, q, j, k, out DS, IS2, IS1);
                                        if (IS2 == 1) DSTRM = Math.Sign(i - j);
                                        else if (IS1 == 1) DSTRM = Math.Sign(q - k);
                                        DXYB(aGrid.XC, aGrid.YC, aGrid.MC, aGrid.NC, i, q, IS2, IS1, out DE, g.ISWGS84, g.isGeo3D);

                                        // determine displacement based on distance to the grid point, DE, stream direction, and RFAC
                                        FR = RFAC * DSTRM * DS * JA * DE;
                                        if (g.ISWGS84 == 1) FR = raddeg * FR / rtE;
                                        DX0 = FR * IS2;
                                        DY0 = FR * IS1;
                                        TransformLocal(ref DX0, ref DY0, aGrid.XC, aGrid.YC, MC, NC, i, q, 1, g.ISWGS84, g.isGeo3D);
                                        _XC[i, q] = xc00 + DX0;
                                        _YC[i, q] = yc00 + DY0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // g is passed by ref, so SetGrid may leave the caller holding a different grid object.
            aGrid.SetCoords(_XC, _YC);
            aGrid.SetGrid(ref g);
        }

        /// <summary> determine smoothing factor </summary>
        public static void SmoothFunction(GridBlock blk, int i, int j, int MP, int NP, out double FR, int IN, int JN)
        {
            //
            // determine smoothing factor
            //
            double ARG;
            FR = 0.0;
            if (i == MP)
                ARG = 0;
            else if (i > MP && i < blk.I2)
                ARG = Math.PI * Convert.ToDouble(i - MP) / Convert.ToDouble(blk.I2 - MP);
            else if (i < MP && i > blk.I1)
                ARG = Math.PI * Convert.ToDouble(MP - i) / Convert.ToDouble(MP - blk.I1);
            else
                ARG = Math.PI;

            double FI = (1.0 + Math.Cos(ARG)) / 2.0;

            if (j == NP)
                ARG = 0.0;
            else if (j > NP && j < blk.J2)
                ARG = Math.PI * Convert.ToDouble(j - NP) / Convert.ToDouble(blk.J2 - NP);
            else if (j < NP && j > blk.J1)
                ARG = Math.PI * Convert.ToDouble(NP - j) / Convert.ToDouble(NP - blk.J1);
            else
                ARG = Math.PI;

            double FJ = (1.0 + Math.Cos(ARG)) / 2.0;
            // Both flags set takes the geometric mean of the two tapers, one flag uses that
            // direction's taper, and neither leaves FR at 0.
            if (IN == 1 && JN == 1)
            {
                FR = Math.Sqrt(FI * FJ);
            }
            else if (JN == 1)
            {
                FR = FJ;
            }
            else if (IN == 1)
            {
                FR = FI;
            }
        }

        public static double RFAC = 0.1; //(RF + RFAC) > 1.0 shrink or reduces grid point displacement;*(RF + RFAC) < 1.0 expands displacement.

        /// <summary>
        /// Averages the distance from (i,j) to its forward neighbour (i+IN,j+JN) and its backward
        /// neighbour (i−IN,j−JN). Distances 4 and 6 give 5. With only one valid neighbour its
        /// distance is used alone, and with none the result is 0.
        /// </summary>
        private static void DXYB(double[,] X, double[,] Y, int MC, int NC, int i, int j, int IN, int JN, out double DXY0, int isGeo, int jasfer3D)
        {
            double X0, Y0, X1, Y1, D;
            D = 0.0; int M = 0; DXY0 = 0.0;
            if (i + IN < MC && j + JN < NC)
            {
                X0 = X[i + IN, j + JN];
                if (!double.IsNaN(X0))
                {
                    Y0 = Y[i + IN, j + JN];
                    DXY0 = EVRALIX.Cartography.dbdistance(X[i, j], Y[i, j], X0, Y0, isGeo, jasfer3D);
                    M = M + 1;
                }
            }
            if (i - IN >= 0 && j - JN >= 0)
            {
                X1 = X[i - IN, j - JN];
                if (!double.IsNaN(X1))
                {
                    Y1 = Y[i - IN, j - JN];
                    D = EVRALIX.Cartography.dbdistance(X[i, j], Y[i, j], X1, Y1, isGeo, jasfer3D);
                    M = M + 1;
                    DXY0 = (DXY0 + D) / (M);
                }
            }
        }


        /// <summary> converts coordinate system to a reference with ortogonal unit vectors. </summary>
        public static void TransformLocal(ref double DX0, ref double DY0,
                  double[,] X, double[,] Y, int MMAX, int NMAX, int MP, int NP, int NTO, int isGeo, int isGeo3D)
        {
            // Converts to local and transform back to global
            double DX0rot, DY0rot, DSR, DGR;
            double deg2rad = EVRALIX.Cartography.degrad_hp;


            double X0 = X[MP, NP];
            double Y0 = Y[MP, NP];
            double DSX = 0.0;
            double DSY = 0.0;
            double DGR0 = 0.0;
            double DX0P = 0.0;
            double DY0P = 0.0;
            double DLT = 0.0;
            // DSX,DSY become the I-direction tangent, a central difference X[MP+1]−X[MP−1] when
            // both neighbours are valid, otherwise a one-sided difference. A point with neither
            // valid neighbour keeps 0.
            if (MP < MMAX - 1)
            {
                var px = X[MP + 1, NP];
                if (!double.IsNaN(px))
                {
                    DSX = px - X0;
                    DSY = Y[MP + 1, NP] - Y0;
                }
            }

            if (MP > 0)
            {
                var px = X[MP - 1, NP];
                if (!double.IsNaN(px))
                {
                    DSX = DSX - px + X0;
                    DSY = DSY - Y[MP - 1, NP] + Y0;
                }
            }

            if (isGeo == 1)
            {
                // Y0 is taken as latitude in degrees: scaling x differences by cos(latitude) makes
                // them comparable with y differences.
                DSX = DSX * Math.Cos(deg2rad * Y0);
            }


            if (NP < NMAX - 1)
            {
                var py = X[MP, NP + 1];
                if (!double.IsNaN(py))
                {
                    DGR0 = py - X0;
                    DLT = Y[MP, NP + 1] - Y0;
                }
            }
            if (NP > 0)
            {
                var px = X[MP, NP - 1];
                if (!double.IsNaN(px))
                {
                    DGR0 = DGR0 - px + X0;
                    DLT = DLT - Y[MP, NP - 1] + Y0;
                }
            }


            if (isGeo == 1)
            {
                DGR0 = DGR0 * Math.Cos(deg2rad * Y0);
            }
            DX0P = Math.Sqrt(DSX * DSX + DSY * DSY);
            DY0P = Math.Sqrt(DGR0 * DGR0 + DLT * DLT);
            if (DX0P != 0.0)
            {
                if (NTO == 0)
                {
                    DSR = (DX0 * DSX + DY0 * DSY) / DX0P;
                    DGR = (DY0 * DSX - DX0 * DSY) / DX0P;
                }
                else
                {
                    DSR = (DX0 * DSX - DY0 * DSY) / DX0P;
                    DGR = (DX0 * DSY + DY0 * DSX) / DX0P;
                }
            }
            else
            {
                // With no valid I-direction neighbour the tangent is zero, and the displacement is
                // cancelled rather than guessed.
                DSR = 0.0;
                DGR = 0.0;
            }
            DX0rot = DSR;
            DY0rot = DGR;

            DX0 = DX0rot;
            DY0 = DY0rot;
        }
    }
}
