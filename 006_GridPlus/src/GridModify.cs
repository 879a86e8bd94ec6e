/*
 * Edits a curvilinear grid in place: adding, deleting and moving nodes, moving or deleting blocks,
 * and snapping a block's first line onto a land boundary or a spline given in another coordinate
 * system. The public entry points locate nodes with FINDPOINT or FINDNM, copy node coordinates
 * into a GridData working set, change that copy, and write it back with SetCoords and SetGrid.
 * MODFLD is the shared kernel that spreads one node's displacement over its neighbours, either
 * through the block's smoothing function or with a raised-cosine falloff. Fitting works through
 * static fields: FitToLandboundary and FitToSpline fill the land or spline arrays that MODGR4,
 * TOLAND and TOSPLINE then read, so those arrays must be filled before MODGR4 runs, and every call
 * shares them. ADJUST re-bases the grid after deletions at its outer edge.
 */
using System;

using EVRALIX.Common.Geometry;

using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace GridPlus
{
    public static class GridModify
    {
        // called by GridModify.MODFLD
        public static double DSIX;

        // for InvertTo3d, GridCutWater, Spline
        public static int MCS;       // am number of splines
        /// <summary>
        /// FitToSpline sets this to the number of kept control points, and TOSPLINE sizes its work
        /// arrays by it.
        /// </summary>
        public static int MAXSPLEN;  // n number of controls for each spline
        public static int[] LENSP;   // am
        /// <summary>
        /// FitToSpline fills only row 0, which is also the only row TOSPLINE reads.
        /// </summary>
        public static double[,] XSP; // am, n
        public static double[,] YSP; // am, n

        // for Land boundary
        public static double[] XLAN; // xs
        /// <summary>
        /// FitToLandboundary fills these with deduplicated points in the grid's coordinate system,
        /// and TOLAND reads consecutive pairs of them as segments.
        /// </summary>
        public static double[] YLAN; // ys
        public static int[] NCLAN;   // np
        /// <summary>
        /// MODGR4 does nothing while this is 0, and TOLAND scans segments up to point index MXLAN -
        /// 1.
        /// </summary>
        public static int MXLAN;     // number of land boundary
        public static int MAXLAN;    // number of nodes

        // for ROPPT
        public static double[] XPL; // xp
        /// <summary>
        /// Polygon consulted only by TOLAND when JAINVIEW is 2: there a land segment counts only
        /// when both of its ends lie inside.
        /// </summary>
        public static double[] YPL; // yp
        public static int NPL;      // kp
        public static int NPH;      // np
        public static int MAXPOL;
        public static int MP; // kp
        public static int MPS;// num

        /// <summary>
        /// Passed unchanged to every PINPOK call in this class.
        /// </summary>
        public static int jins = 1;

        // add a point to Grid, and change IN, JN
        public static void AddPoint(ref CurvilinearGrid g, double XP, double YP)
        {
            // FINDNM reports the cell containing the point and which of its four sides the point
            // is nearest; MODGR1 then extrapolates new nodes beyond that side.
            int in1, jn, m2, n2, inside;
            double[] wf;
            FINDNM(g, XP, YP, out inside, out m2, out n2, out in1, out jn, out wf);

            // if outside the table, return 
            if (inside == 1)
            {
                // INSIDE is 1 only when FINDNM found an enclosing cell, so a point outside the
                // grid adds nothing.
                MODGR1(ref g, -1, m2, n2, in1, jn);
            }
        }

        // delete a point */
        public static void DeletePoint(ref CurvilinearGrid g, double XP, double YP)
        {
            int in1 = 0;
            int jn = 0;

            GridNode node = FINDPOINT(g, XP, YP);
            if (node != null)
            {
                MODGR1(ref g, -2, node.I, node.J, in1, jn);
            }
        }

        public static void MovePoint(ref CurvilinearGrid g, double XP, double YP)
        {
            // Only the nearest node moves; its neighbours keep their positions, unlike in
            // MoveBlock.
            GridNode node = FINDPOINT(g, XP, YP);
            if (node != null)
            {
                node.X = XP;
                node.Y = YP;
            }
        }

        // change the configuration of block and fields affected
        public static void MoveBlock(ref CurvilinearGrid g, GridBlock blk,
            double XP, double YP, int NUMP)
        {
            // change the position of the grid point nearest to 'point'
            GridNode node = FINDPOINT(g, XP, YP);
            if (node == null)
            {
                return;
            }
            // Blocks with fewer than four nodes get a plain node move with no smoothing.
            if (blk.Count < 4)
            {
                node.X = XP;
                node.Y = YP;
                return;
            }

            // XH/YH are copies, so MODFLD can compare each new position against the original
            // XC/YC.
            GridData data = new GridData(g);
            double[,] XH = GridData.CopyArray(data.XC);
            double[,] YH = GridData.CopyArray(data.YC);
            // The target is written into the copy first because MODFLD reads the displacement as
            // XH minus XC at the moved node. Example: a node at (100, 50) dragged to (110, 50)
            // gives a displacement of (10, 0).
            XH[node.I, node.J] = XP;
            YH[node.I, node.J] = YP;

            // With IN = JN = 1 and NLOC = 1, a block of type 3 is covered along both indices up to
            // its edges, and otherwise NUMP nodes each way are covered with distance weighting;
            // the displacement is passed through TransformLocal.
            MODFLD(ref g, blk, ref XH, ref YH, data.XC, data.YC, data.MC, data.NC, g.NX, g.NY, node.I, node.J, NUMP, 1, 1, 1);

            // The edited copy reaches the grid only through these two calls.
            data.SetCoords(XH, YH);
            data.SetGrid(ref g, 0, 0);
        }

        // delete a block
        public static void DeleteBlock(ref CurvilinearGrid g, GridBlock blk)
        {
            // set grid points in the block undefined
            NULFIELD(ref g, blk);
            // Clearing a block on an edge can leave whole leading rows or columns undefined;
            // ADJUST shifts the remaining nodes back to index 0 and recounts the size.
            if (blk.I1 == 0 || blk.I2 == g.NX - 1 || blk.J1 == 0 || blk.J2 == g.NY - 1)
            {
                ADJUST(ref g);
            }
        }

        public static void FitToLandboundary(ref CurvilinearGrid grid, GridBlock block,
           Polyline3D line, CoordinateSystem coordSys)
        {

            int npar = line.PointCount;

            MXLAN = npar;
            MAXLAN = npar;

            // A single boundary piece holding all the points.
            NCLAN = new int[] { npar };

            XLAN = new double[npar];
            YLAN = new double[npar];

            CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
            // Line points are converted from the caller's coordinate system into the grid's before
            // snapping.
            ICoordinateTransformation trans = ctf.CreateFromCoordinateSystems(coordSys, grid.CoordSys);

            int npt = 0;
            for (int i = 0; i < npar; i++)
            {
                // Points that are invalid in the grid's coordinate system are dropped, so fewer
                // than npar slots may be filled.
                if (EVRALIX.Cartography.IsCoordinatesValid(line.Points[i].X, line.Points[i].Y, grid.CoordSys))
                {
                    var pt = EVRALIX.Cartography.Transform(trans, line.Points[i].X, line.Points[i].Y);
                    double x = pt.Item1;
                    double y = pt.Item2;

                    bool insign = false;
                    // A point within 1e-9 in both x and y of any point already kept is treated as
                    // a duplicate and skipped, so no zero-length segment is stored.
                    for (int j = 0; j < npt; j++)
                    {
                        if (Math.Abs(x - XLAN[j]) < 1.0E-9 && Math.Abs(y - YLAN[j]) < 1.0E-9)
                        {
                            insign = true;
                        }
                    }
                    if (insign == false)
                    {
                        XLAN[npt] = x;
                        YLAN[npt] = y;
                        npt++;
                    }
                }
            }

            // At least two distinct points are needed to form a segment; otherwise the grid is
            // left unchanged.
            if (npt > 1)
            {
                MXLAN = npt;
                MAXLAN = npt;
                NCLAN[0] = npt;
                // NUMP of 80 lets each snapped node's move reach up to 80 nodes to either side
                // across the line in MODFLD's distance-weighted range.
                MODGR4(ref grid, block, 80, 1);
            }
        }

        public static void FitToSpline(ref CurvilinearGrid grid, GridBlock block,
            EVRALIX.Common.Geometry.Spline spline, CoordinateSystem coordSys)
        {
            int npar = spline.Count;

            // One spline is kept in row 0 of XSP/YSP, replacing any earlier spline state.
            MCS = 1;
            MAXSPLEN = npar;

            LENSP = new int[] { npar };
            XSP = new double[1, npar];
            YSP = new double[1, npar];

            CoordinateTransformationFactory ctf = new CoordinateTransformationFactory();
            ICoordinateTransformation trans = ctf.CreateFromCoordinateSystems(coordSys, grid.CoordSys);

            int npt = 0;
            // The same conversion, validity check and 1e-9 duplicate test as in FitToLandboundary,
            // applied to the control points.
            for (int i = 0; i < npar; i++)
            {
                if (EVRALIX.Cartography.IsCoordinatesValid(spline.Controls[i].X, spline.Controls[i].Y, grid.CoordSys))
                {
                    var pt = EVRALIX.Cartography.Transform(trans, spline.Controls[i].X, spline.Controls[i].Y);
                    double x = pt.Item1;
                    double y = pt.Item2;

                    bool insign = false;
                    for (int j = 0; j < npt; j++)
                    {
                        if (Math.Abs(x - XSP[0, j]) < 1.0E-9 && Math.Abs(y - YSP[0, j]) < 1.0E-9)
                        {
                            insign = true;
                        }
                    }
                    if (insign == false)
                    {
                        XSP[0, npt] = x;
                        YSP[0, npt] = y;
                        npt++;
                    }
                }
            }

            if (npt > 1)
            {
                // LENSP[0] must equal the kept count, because TOSPLINE and the NPP check in MODGR4
                // read it through NUMP.
                LENSP[0] = npt;
                MAXSPLEN = npt;
                // LANDORSPLINE 0 selects projection onto the spline.
                MODGR4(ref grid, block, 80, 0);
            }
        }

        // main function to convert a subgrid 
        public static void Modify(ref CurvilinearGrid g, GridBlock blk,
          int MP, int NP, int NUMP, int NLOC, int IN, int JN)
        {
            // Fewer than four block nodes: nothing changes.
            if (blk.Count < 4)
            {
                return;
            }

            GridData data = new GridData(g);

            // copy
            double[,] XH = GridData.CopyArray(data.XC);
            double[,] YH = GridData.CopyArray(data.YC);

            int MMAX = data.MC;
            int NMAX = data.NC;

            // MODFLD takes the displacement as XH minus XC at (MP, NP); IN and JN pick which index
            // directions receive it, and NUMP picks how many nodes.
            MODFLD(ref g, blk, ref XH, ref YH, data.XC, data.YC, MMAX, NMAX, g.NX, g.NY, MP, NP, NUMP, NLOC, IN, JN);

            // copy back
            data.SetCoords(XH, YH);
            data.SetGrid(ref g, 0, 0);
        }

        // kernel routine thats move the block and adjust the grid field's configuration smoothly 
        private static void MODFLD(ref CurvilinearGrid g, GridBlock blk,
            ref double[,] XH, ref double[,] YH, double[,] X, double[,] Y,
            int MMAX, int NMAX, int MC, int NC, int MP, int NP,
            int NUMP, int NLOC, int IN, int JN)
        {
            int ILIM, IM, IP, JM, JP;

            // ANG is pi/2, so the weight below falls from 1 at the moved node to 0 at DIST1.
            double ANG = Math.Asin(1d);
            double DISP = X[MP, NP];
            double DISQ = Y[MP, NP];
            // Displacement of the moved node, read from the working copy XH against the original
            // X/Y.
            double TX = XH[MP, NP] - X[MP, NP];
            double TY = YH[MP, NP] - Y[MP, NP];
            // Influence radius: the length of the move, but never less than DSIX. Example: a
            // 10-unit move with DSIX at 0 affects only nodes within 10 units of the original
            // position.
            double DIST1 = Math.Max(DSIX, Math.Sqrt(TX * TX + TY * TY));
            // With IN and JN both 0, a block with Type > 0 uses its full bounds and its smooth
            // function; otherwise the range collapses to the node (MP, NP) alone.
            if (IN == 0 && JN == 0)
            {

                if (blk != null && blk.Type > 0)
                {
                    ILIM = 1;
                    IM = blk.I1;
                    IP = blk.I2;
                    JM = blk.J1;
                    JP = blk.J2;
                }
                else
                {
                    ILIM = 0;
                    IM = Math.Max(0, MP - NUMP * IN);
                    IP = Math.Min(MC - 1, MP + NUMP * IN);
                    JM = Math.Max(0, NP - NUMP * JN);
                    JP = Math.Min(NC - 1, NP + NUMP * JN);
                }
            }
            else if (blk != null && blk.Type == 3)
            {
                // Type 3 blocks: ±10000 nodes clipped to the block edges, so an index whose IN or
                // JN is 1 spans the whole block, while a 0 keeps that index at MP or NP.
                ILIM = 1;
                IM = Math.Max(blk.I1, MP - 10000 * IN);
                IP = Math.Min(blk.I2, MP + 10000 * IN);
                JM = Math.Max(blk.J1, NP - 10000 * JN);
                JP = Math.Min(blk.J2, NP + 10000 * JN);
            }
            else
            {
                // Otherwise NUMP nodes to either side along each index whose IN or JN is 1,
                // clipped to 0..MC-1 and 0..NC-1, with distance weighting.
                ILIM = 0;
                IM = Math.Max(0, MP - NUMP * IN);
                IP = Math.Min(MC - 1, MP + NUMP * IN);
                JM = Math.Max(0, NP - NUMP * JN);
                JP = Math.Min(NC - 1, NP + NUMP * JN);
            }

            if (NLOC == 1)
            {
                // Mode 0 applies TransformLocal to the displacement at the moved node; mode 1
                // below applies it again at each receiving node.
                GridSpacing.TransformLocal(ref TX, ref TY, X, Y, MMAX, NMAX, MP, NP, 0, g.ISWGS84, g.isGeo3D);
            }

            double XX, YY, ANGK, WMOD, DIST, DX, DY;
            for (int M = IM; M <= IP; M++)
            {
                for (int N = JM; N <= JP; N++)
                {
                    XX = X[M, N];
                    // Undefined nodes are never moved.
                    if (double.IsNaN(XX))
                    {
                        continue;
                    }

                    YY = Y[M, N];

                    //////////////////////////////////////////////////////////////
                    if (ILIM == 1)
                    {
                        // Block mode: the weight comes from the block's smoothing function, and
                        // every defined node in the range is rewritten.
                        GridSpacing.SmoothFunction(blk, M, N, MP, NP, out WMOD, IN, JN);

                        DX = TX * WMOD;
                        DY = TY * WMOD;
                        if (NLOC == 1)
                        {
                            GridSpacing.TransformLocal(ref DX, ref DY, X, Y, MMAX, NMAX, M, N, 1, g.ISWGS84, g.isGeo3D);
                        }

                        // The result is the original position plus the weighted displacement
                        // rather than an addition to XH, so when several MODFLD calls reach the
                        // same node, the last call wins.
                        XH[M, N] = XX + DX;
                        YH[M, N] = YY + DY;
                    }
                    //////////////////////////////////////////////////////////////
                    else
                    {
                        // Distance is measured from the moved node's original position, not its
                        // new one.
                        DIST = Math.Sqrt((XX - DISP) * (XX - DISP) + (YY - DISQ) * (YY - DISQ));
                        if (DIST < DIST1)
                        {
                            // Raised cosine: WMOD = (1 + cos(pi * DIST / DIST1)) / 2. Example:
                            // DIST 5 with DIST1 10 gives cos(pi/2) = 0, so WMOD = 0.5 and the node
                            // moves half as far; at DIST 0 it moves fully, and nodes at DIST1 or
                            // beyond are skipped.
                            ANGK = ANG * DIST / DIST1;
                            WMOD = (1 + Math.Cos(2 * ANGK)) / 2;
                            DX = TX * WMOD;
                            DY = TY * WMOD;
                            if (NLOC == 1)
                            {
                                GridSpacing.TransformLocal(ref DX, ref DY, X, Y, MMAX, NMAX, M, N, 1, g.ISWGS84, g.isGeo3D);
                            }

                            XH[M, N] = XX + DX;
                            YH[M, N] = YY + DY;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds nodes (NPUT -1) beside cell (MP, NP) or deletes node (MP, NP) (NPUT -2) on a
        /// GridData copy, then writes the copy back. When adding, IN/JN name the side found by
        /// FINDNM: 1 or -1 in one index and 0 in the other.
        /// </summary>
        private static void MODGR1(ref CurvilinearGrid g, int NPUT, int MP, int NP, int IN, int JN)
        {
            int IERR = 0;
            int iChanged = 0;
            GridData data = new GridData(g);

            int NHX = g.NX;
            int NHY = g.NY;
            int MMAX = NHX;
            int NMAX = NHY;

            // add
            if (NPUT == -1)
            {
                IERR = 0;

                // setting array size
                if (MP >= MMAX - 1)
                {
                    // A cell in the last column has no room for MP + 2, so the grid is enlarged to
                    // MP + 2 columns and the call returns before any node is added.
                    data.ChangeSize(g, MP + 2, NMAX);
                    return;
                }

                if (MP == 0 && IN == -1)
                {
                    GridMirror.ShiftArray(ref data, 1, 0, ref MP, ref NP, ref NHX, ref NHY);
                }

                if (NP >= NMAX - 1)
                {
                    data.ChangeSize(g, MMAX, NP + 2);
                    return;
                }

                if (NP == 0 && JN == -1)
                {
                    GridMirror.ShiftArray(ref data, 0, 1, ref MP, ref NP, ref NHX, ref NHY);
                }

                if (IN == 1)
                {
                    if (MP >= NHX - 2)
                    {
                        NHX = NHX + 1;
                    }

                    // Linear extrapolation past the side: new = 2 * inner - outer. Example: XC[MP,
                    // NP] = 10 and XC[MP + 1, NP] = 12 give XC[MP + 2, NP] = 14. Only undefined
                    // slots are filled, and Z is left undefined.
                    if (double.IsNaN(data.XC[MP + 2, NP]))
                    {
                        data.XC[MP + 2, NP] = 2.0 * data.XC[MP + 1, NP] - data.XC[MP, NP];
                        data.YC[MP + 2, NP] = 2.0 * data.YC[MP + 1, NP] - data.YC[MP, NP];
                        data.ZC[MP + 2, NP] = double.NaN;
                        iChanged = 1;
                    }
                    // Both ends of the cell side, rows NP and NP + 1, get a node, so the new cell
                    // is complete.
                    if (double.IsNaN(data.XC[MP + 2, NP + 1]))
                    {
                        data.XC[MP + 2, NP + 1] = 2.0 * data.XC[MP + 1, NP + 1] - data.XC[MP, NP + 1];
                        data.YC[MP + 2, NP + 1] = 2.0 * data.YC[MP + 1, NP + 1] - data.YC[MP, NP + 1];
                        data.ZC[MP + 2, NP + 1] = double.NaN;
                        iChanged = 1;
                    }
                }
                else if (IN == -1)
                {
                    // The IN == 1 case mirrored to one column left of the cell, extrapolating from
                    // MP and MP + 1.
                    if (double.IsNaN(data.XC[MP - 1, NP]))
                    {
                        data.XC[MP - 1, NP] = 2.0 * data.XC[MP, NP] - data.XC[MP + 1, NP];
                        data.YC[MP - 1, NP] = 2.0 * data.YC[MP, NP] - data.YC[MP + 1, NP];
                        data.ZC[MP - 1, NP] = double.NaN;
                        iChanged = 1;
                    }
                    if (double.IsNaN(data.XC[MP - 1, NP + 1]))
                    {
                        data.XC[MP - 1, NP + 1] = 2.0 * data.XC[MP, NP + 1] - data.XC[MP + 1, NP + 1];
                        data.YC[MP - 1, NP + 1] = 2.0 * data.YC[MP, NP + 1] - data.YC[MP + 1, NP + 1];
                        data.ZC[MP - 1, NP + 1] = double.NaN;
                        iChanged = 1;
                    }
                }
                else if (JN == 1)
                {
                    if (NP >= NHY - 2)
                    {
                        NHY = NHY + 1;
                    }

                    // JN == 1 extrapolates along J to NP + 2 for columns MP and MP + 1.
                    if (double.IsNaN(data.XC[MP, NP + 2]))
                    {
                        data.XC[MP, NP + 2] = 2.0 * data.XC[MP, NP + 1] - data.XC[MP, NP];
                        data.YC[MP, NP + 2] = 2.0 * data.YC[MP, NP + 1] - data.YC[MP, NP];
                        data.ZC[MP, NP + 2] = double.NaN;
                        iChanged = 1;
                    }
                    if (double.IsNaN(data.XC[MP + 1, NP + 2]))
                    {
                        data.XC[MP + 1, NP + 2] = 2.0 * data.XC[MP + 1, NP + 1] - data.XC[MP + 1, NP];
                        data.YC[MP + 1, NP + 2] = 2.0 * data.YC[MP + 1, NP + 1] - data.YC[MP + 1, NP];
                        data.ZC[MP + 1, NP + 2] = double.NaN;
                        iChanged = 1;
                    }
                }
                else if (JN == -1)
                {
                    if (double.IsNaN(data.XC[MP, NP - 1]))
                    {
                        data.XC[MP, NP - 1] = 2.0 * data.XC[MP, NP] - data.XC[MP, NP + 1];
                        data.YC[MP, NP - 1] = 2.0 * data.YC[MP, NP] - data.YC[MP, NP + 1];
                        data.ZC[MP, NP - 1] = double.NaN;
                        iChanged = 1;
                    }
                    if (double.IsNaN(data.XC[MP + 1, NP - 1]))
                    {
                        data.XC[MP + 1, NP - 1] = 2.0 * data.XC[MP + 1, NP] - data.XC[MP + 1, NP + 1];
                        data.YC[MP + 1, NP - 1] = 2.0 * data.YC[MP + 1, NP] - data.YC[MP + 1, NP + 1];
                        data.ZC[MP + 1, NP - 1] = double.NaN;
                        iChanged = 1;
                    }
                }
            }
            // delete a point at MP, NP
            else if (NPUT == -2)
            {
                // Deletion only undefines X and Y; Z keeps its value.
                data.XC[MP, NP] = double.NaN;
                data.YC[MP, NP] = double.NaN;
                // Deleting a node on the outer edge may empty a whole row or column, so the grid
                // is written back and ADJUST shifts and recounts it.
                if (MP == 0 || MP == MMAX - 1 || NP == 0 || NP == NMAX - 1)
                {
                    data.SetGrid(ref g, 0, 0);
                    ADJUST(ref g);
                    return;
                }
            }

            data.SetGrid(ref g, 0, 0);
        }

        // GridModfy for GF
        // for block:NA,MS,NE,MF,KC,NB
        // smooth: NVAL   NVALE VALES NVALEA VALEAS MVAL NVALS
        private static void MODGR2(ref CurvilinearGrid g, GridBlock blk, int NUMP)
        {
            // Walks the block's first line, interpolates the displacement linearly between
            // breakpoint nodes, and spreads each interpolated move with MODFLD.
            double XGK, YGK, XGK1, YGK1, WF, WFK;
            double SMALL = 0.00001;

            if (blk.Count < 4)
            {
                return;
            }

            // GetFistLine returns MS, NS, ME, NE of the block's first line; null ends the call
            // with the grid unchanged.
            int[] fline = blk.GetFistLine();
            if (fline == null)
            {
                return;
            }

            GridData data = new GridData(g);

            int MMAX = g.NX;
            int NMAX = g.NY;
            int MSUBX = MMAX;
            int NSUBX = NMAX;

            double[,] XH = GridData.CopyArray(data.XC);
            double[,] YH = GridData.CopyArray(data.YC);

            int MS = fline[0];
            int NS = fline[1];
            int ME = fline[2];
            int NE = fline[3];

            int ILO = 1;
            // IN0 is 1 when the line runs along I (ME > MS), and JN0 is 1 when it runs along J;
            // they choose the index that WF interpolates along.
            int IN0 = Math.Min(1, ME - MS);
            int JN0 = Math.Min(1, NE - NS);

            int MN = MS;
            int NN = NS;
            // XGK/YGK holds the displacement at the start node of the current stretch, which
            // begins at (MS, NS).
            XGK = XH[MN, NN] - data.XC[MN, NN];
            YGK = YH[MN, NN] - data.YC[MN, NN];

            int MF;
            int MFN, NFN;

            for (MF = MS + IN0; MF <= ME; MF++)
            {
                for (int NFC = NS + JN0; NFC <= NE; NFC++)
                {
                    // Breakpoints are nodes whose working position differs from the original by
                    // more than SMALL in x or y, plus the last node of the line.
                    if (!(Math.Abs(XH[MF, NFC] - data.XC[MF, NFC]) > SMALL || Math.Abs(YH[MF, NFC] - data.YC[MF, NFC]) > SMALL || (MF == ME && NFC == NE)))
                    {
                        continue;
                    }

                    MFN = MF;
                    NFN = NFC;
                    XGK1 = XH[MF, NFC] - data.XC[MF, NFC];
                    YGK1 = YH[MF, NFC] - data.YC[MF, NFC];
                    // At the last node ILO becomes 0, so the inner loops include the end node
                    // itself; otherwise they stop one short, and that breakpoint is handled as the
                    // start of the next stretch.
                    if (MF == ME && NFC == NE)
                    {
                        ILO = 0;
                    }

                    for (int MK = MN; MK <= MFN - IN0 * ILO; MK++)
                    {
                        for (int NK = NN; NK <= NFN - JN0 * ILO; NK++)
                        {
                            if (IN0 == 1)
                            {
                                // Linear blend of the two breakpoint displacements. Example: MN =
                                // 2, MFN = 6 and MK = 3 give WF = 0.25, so the node gets 0.75 of
                                // the start displacement plus 0.25 of the end one.
                                WF = (MK - MN) / (double)(MFN - MN);
                            }
                            else
                            {
                                WF = (NK - NN) / (double)(NFN - NN);
                            }

                            WFK = 1.0 - WF;
                            XH[MK, NK] = data.XC[MK, NK] + WFK * XGK + WF * XGK1;
                            YH[MK, NK] = data.YC[MK, NK] + WFK * YGK + WF * YGK1;

                            // IN and JN are passed swapped (JN0, IN0), so each node's displacement
                            // spreads across the line rather than along it.
                            MODFLD(ref g, blk, ref XH, ref YH, data.XC, data.YC, MSUBX, NSUBX, g.NX, g.NY, MK, NK, NUMP, 1, JN0, IN0);
                        }
                    }

                    // The current breakpoint becomes the start of the next stretch.
                    MN = MFN;
                    NN = NFN;
                    XGK = XGK1;
                    YGK = YGK1;
                }
            }

            data.SetCoords(XH, YH);
            data.SetGrid(ref g, 0, 0);
        }

        /// <summary>
        /// Snaps each node of the block's first line onto the land boundary (LANDORSPLINE 1) or
        /// onto spline 0 (LANDORSPLINE 0), and spreads each resulting move with MODFLD.
        /// </summary>
        private static void MODGR4(ref CurvilinearGrid g, GridBlock blk, int NUMP, int LANDORSPLINE)
        {
            // lanORSPLINE determines wether to use MODGR4 for setting land boundary (LANDORSPLINE=1) or spline (LANDORSPLINE=0)
            int NPP;
            double XGK, YGK, XBC, YBC, XGK1, YGK1, SMALL = 0.000000001;
            int NSS;

            if (LANDORSPLINE == 1)
            {
                if (MXLAN == 0)
                {
                    return;
                }
            }
            else
            {
                // Spline mode needs at least one spline with two or more control points.
                GridModify.NUMP(0, out NPP);
                if (MCS < 1 || NPP < 2)
                {
                    return;
                }
            }

            // Blocks with fewer than three nodes are left as they are.
            if (blk.Count < 3)
            {
                return;
            }

            int[] fline = blk.GetFistLine();
            if (fline == null)
            {
                return;
            }

            GridData data = new GridData(g);

            int MMAX = g.NX;
            int NMAX = g.NY;
            int MSUBX = MMAX;
            int NSUBX = NMAX;

            double[,] XH = GridData.CopyArray(data.XC);
            double[,] YH = GridData.CopyArray(data.YC);

            int MS = fline[0];
            int NS = fline[1];
            int ME = fline[2];
            int NE = fline[3];

            // Swapped relative to MODGR2: a line along J (NE > NS) gives IN0 = 1, so MODFLD
            // spreads each move along I, across the line.
            int IN0 = Math.Min(1, NE - NS);
            int JN0 = Math.Min(1, ME - MS);

            for (int MN = MS; MN <= ME; MN++)
            {
                for (int NN = NS; NN <= NE; NN++)
                {
                    // Projection starts from the original position, so earlier MODFLD calls in
                    // this loop do not change where a line node lands.
                    XGK = data.XC[MN, NN];
                    YGK = data.YC[MN, NN];

                    if (LANDORSPLINE == 1)
                    {
                        // Searches every land segment from point 0 to MXLAN - 1, with no polygon
                        // filter (JAINVIEW 1).
                        TOLAND(XGK, YGK, 0, MXLAN - 1, 1, out XBC, out YBC, out XGK1, out NSS, out YGK1, g.ISWGS84, g.isGeo3D);
                    }
                    else  // LANDORSPLINE==0
                    {
                        TOSPLINE(XGK, YGK, out XBC, out YBC);
                    }

                    XH[MN, NN] = XBC;
                    YH[MN, NN] = YBC;

                    // Only nodes that moved by more than 1e-9 pass their displacement on to
                    // neighbours.
                    if (Math.Abs(data.XC[MN, NN] - XH[MN, NN]) > SMALL || Math.Abs(data.YC[MN, NN] - YH[MN, NN]) > SMALL)
                    {
                        MODFLD(ref g, blk, ref XH, ref YH, data.XC, data.YC, MSUBX, NSUBX, g.NX, g.NY, MN, NN, NUMP, 1, IN0, JN0);
                    }
                }
            }

            data.SetCoords(XH, YH);
            data.SetGrid(ref g, 0, 0);
        }

        // shift the defined part of the grid to the origin and recount its size
        private static void ADJUST(ref CurvilinearGrid g)
        {
            int MFIRST, NFIRST;
            int MC = g.NX;
            int NC = g.NY;
            int MMAX = MC;
            int NMAX = NC;
            GridData data = new GridData(g);

            // MFIRST is the lowest column index holding any defined node, and NFIRST is the lowest
            // row index; -1 means there is none.
            MFIRST = -1;
            for (int i = 0; i < g.NX; i++)
            {
                for (int j = 0; j < g.NY; j++)
                {
                    if (!double.IsNaN(g.Nodes[i, j].X) && MFIRST < 0)
                    {
                        MFIRST = i;
                    }
                }
            }

            NFIRST = -1;
            for (int j = 0; j < g.NY; j++)
            {
                for (int i = 0; i < g.NX; i++)
                {
                    if (!double.IsNaN(g.Nodes[i, j].X) && NFIRST < 0)
                    {
                        NFIRST = j;
                    }
                }
            }

            // If no node is defined anywhere, the grid is reset to size 0 by 0.
            if (MFIRST < 0 || NFIRST < 0)
            {
                MC = 0;
                NC = 0;
            }
            else
            {
                for (int M = 0; M < MC; M++)
                {
                    for (int N = 0; N < NC; N++)
                    {
                        // Shifts by (MFIRST, NFIRST): node (M + MFIRST, N + NFIRST) moves to (M,
                        // N), and slots past the old extent become undefined. Example: with MFIRST
                        // = 2, column 2 becomes column 0. Values are read from g.Nodes, so writes
                        // into data do not disturb later reads.
                        if (M + MFIRST < MC && N + NFIRST < NC)
                        {
                            GridNode node = g.Nodes[M + MFIRST, N + NFIRST];
                            data.XC[M, N] = node.X;
                            data.YC[M, N] = node.Y;
                            data.ZC[M, N] = node.Z;
                        }
                        else
                        {
                            data.XC[M, N] = double.NaN;
                            data.YC[M, N] = double.NaN;
                            data.ZC[M, N] = double.NaN;
                        }
                    }
                }

                // NUMS derives the new counts MC and NC from the shifted X array, and SetGrid
                // applies them.
                EVRALIX.Splines.NUMS(data.XC, MMAX, NMAX, out MC, out NC);
            }

            data.SetGrid(ref g, MC, NC);
        }

        /// <summary>
        /// Projects (XX, YY) onto spline 0 held in XSP/YSP and returns the nearest curve point in
        /// XV, YV.
        /// </summary>
        private static void TOSPLINE(double XX, double YY, out double XV, out double YV)
        {
            double[] XA = new double[MAXSPLEN];
            double[] YA = new double[MAXSPLEN];
            double[] XD = new double[MAXSPLEN];
            double[] YD = new double[MAXSPLEN];

            double WSMALL;
            int NSS;
            double DISMIN;
            int I0 = 0;

            // NSS is the control count of spline 0 taken from LENSP.
            NUMP(I0, out NSS);

            WSMALL = NSS / 2.0;

            // Copies controls 0..NSS-1 of spline 0 into XA and YA.
            EVRALIX.Splines.GETIJ(XSP, ref XA, I0, I0, 0, NSS - 1);
            EVRALIX.Splines.GETIJ(YSP, ref YA, I0, I0, 0, NSS - 1);

            // SPLINE fills XD and YD for each coordinate sequence; FindMinDist uses them with XA
            // and YA to locate the nearest point on the curve, with WSMALL set to half the control
            // count.
            EVRALIX.Splines.SPLINE(XA, NSS, ref XD);
            EVRALIX.Splines.SPLINE(YA, NSS, ref YD);

            GridOrtho.FindMinDist(XA, XD, YA, YD, XX, YY, NSS, out DISMIN, WSMALL, out XV, out YV);
        }

        private static void NUMP(int m, out int npts)
        {
            // Returns -1 when m exceeds MCS; otherwise returns the control count stored for spline
            // m.
            if (m > MCS)
            {
                npts = -1;
            }
            else
            {
                npts = LENSP[m];
            }
        }

        private static void TOLAND(double XX, double YY, int JSTART, int JEND, int JAINVIEW, out double XV, out double YV, out double DISMIN, out int JOUT, out double RLOUT, int isGeo, int isGeo3D)
        {
            // Defaults are the input point, DISMIN 9e33, JOUT -999 and RLOUT -1; they are returned
            // unchanged when no segment qualifies, which leaves the node where it was.
            XV = XX;
            YV = YY;
            JOUT = -999;
            RLOUT = -1;

            DISMIN = 9.0E33;

            if (MXLAN == 0)
            {
                return;
            }

            int IFINE = 0, INPOL = 0;
            int IOUT = -999;
            bool istrue;
            double xx1, yy1, xx2, yy2, XV1 = 0, YV1 = 0, DIST = 0, THETA = 0;

            // Segment j joins points j and j + 1, so JEND is the last point index used.
            for (int j = JSTART; j <= JEND - 1; j++)
            {
                xx1 = XLAN[j];
                yy1 = YLAN[j];
                xx2 = XLAN[j + 1];
                yy2 = YLAN[j + 1];

                // A NaN x at either end skips the segment, so NaN entries split the boundary into
                // separate pieces.
                if (!(!double.IsNaN(xx1) && !double.IsNaN(xx2)))
                {
                    continue;
                }

                istrue = true;

                // JAINVIEW 2 keeps only segments whose two ends both lie inside the XPL/YPL
                // polygon.
                if (JAINVIEW == 2)
                {
                    EVRALIX.Cartography.PINPOK(xx1, yy1, NPL, XPL, YPL, out INPOL, jins, double.NaN);
                    EVRALIX.Cartography.PINPOK(xx2, yy2, NPL, XPL, YPL, out IOUT, jins, double.NaN);

                    if (INPOL == 1 && IOUT == 1)
                    {
                        istrue = true;
                    }
                    else
                    {
                        istrue = false;
                    }
                }

                if (istrue)
                {
                    // dLINEDIS3 returns the distance to the segment, the foot point XV1/YV1 and
                    // THETA; the result counts only when IFINE is 1.
                    EVRALIX.Cartography.dLINEDIS3(XX, YY, xx1, yy1, xx2, yy2, out IFINE, out DIST, out XV1, out YV1, out THETA, isGeo, isGeo3D);

                    // length of the intercept in relative scale
                    double RL = THETA;
                    THETA = Math.Min(Math.Max(THETA, 0.0d), 1.0d);

                    // The distance must be strictly smaller, so on a tie the earlier segment is
                    // kept.
                    if (IFINE == 1 && DIST < DISMIN)
                    {
                        XV = XV1;
                        YV = YV1;
                        DISMIN = DIST;
                        JOUT = j;
                        // RLOUT keeps THETA as returned, before the clamp to 0..1.
                        RLOUT = RL;
                    }

                }
            }
        }

        /// <summary>
        /// Scans linearly for the closest active node with defined X, by squared distance; returns
        /// null for an empty grid or when no node qualifies.
        /// </summary>
        private static GridNode FINDPOINT(CurvilinearGrid g, double XL, double YL)
        {
            double XD, YD, DISXY;
            double DISTMIN = 9.9E21;
            GridNode result = null;

            for (int i = 0; i < g.NX; i++)
            {
                for (int j = 0; j < g.NY; j++)
                {
                    GridNode node = g.Nodes[i, j];
                    if (!(g.NodeActive(i, j) && !double.IsNaN(node.X)))
                    {
                        continue;
                    }

                    XD = XL - node.X;
                    YD = YL - node.Y;

                    DISXY = XD * XD + YD * YD;
                    if (DISXY < DISTMIN)
                    {
                        DISTMIN = DISXY;
                        result = node;
                        result.I = i;
                        result.J = j;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the cell containing (XL, YL): MV and NV are its lower corner indices, WF holds the
        /// bilinear weights from BILIN5, and IN/JN name the side nearest the point. INSIDE is 1
        /// only on success; otherwise MV and NV stay -1.
        /// </summary>
        private static void FINDNM(CurvilinearGrid g, double XL, double YL,
            out int INSIDE, out int MV, out int NV, out int IN, out int JN, out double[] WF)  // INDICATES WHERE THE POINT LIES
        {
            double[] XP = new double[4];
            double[] YP = new double[4];

            double[] XT = new double[3];
            double[] YT = new double[3];

            int M = 0;
            IN = -1;
            JN = -1;
            MV = -1;
            NV = -1;
            INSIDE = 0;
            WF = null;

            int MML, MMP, MMS, NND, IND = 0, ILSTM = 0;
            double YGC9, WA9, YG9, XGC9, XG9;
            int IMBS = 0, JMBS = 0;
            int IMBSI = -1;
            int JMBSI = -1;
            // indicates that the point lies outside the grid

            if (g.NX == 0 || g.NY == 0)
            {
                // Empty grid: INSIDE stays 0.
                return;
            }

            int ICALL = 0;
            double OLDDIS = 9.9e21;

            while (true)
            {
                MV = -1;
                NV = -1;

                // find the point with minimum distance saved in imbs jmbs
                if (IMBSI >= 0)
                {
                    IMBS = IMBSI;
                    JMBS = JMBSI;
                }
                else
                {
                    // Nearest defined node by squared distance; OLDDIS persists across passes, so
                    // a repeated scan settles on the same node.
                    for (int i = 0; i < g.NX; i++)
                    {
                        for (int j = 0; j < g.NY; j++)
                        {
                            if (!double.IsNaN(g.Nodes[i, j].X))
                            {
                                XGC9 = XL - g.Nodes[i, j].X;
                                YGC9 = YL - g.Nodes[i, j].Y;
                                WA9 = XGC9 * XGC9 + YGC9 * YGC9;

                                if (WA9 < OLDDIS)
                                {
                                    OLDDIS = WA9;
                                    IMBS = i;
                                    JMBS = j;
                                }
                            }
                        }
                    }
                }

                // Search window: cells whose lower corner lies from two below to one above the
                // nearest node in each index, clipped so that the cell's +1 corner stays inside
                // the grid.
                MML = Math.Max(0, IMBS - 2);
                MMP = Math.Min(g.NX - 2, IMBS + 1);
                MMS = Math.Max(0, JMBS - 2);
                NND = Math.Min(g.NY - 2, JMBS + 1);

                INSIDE = 0;

                IMBSI = -1;
                JMBSI = -1;
                for (int i = MML; i <= MMP; i++)
                {
                    for (int j = MMS; j <= NND; j++)
                    {
                        XP[0] = g.Nodes[i, j].X;
                        YP[0] = g.Nodes[i, j].Y;
                        XP[1] = g.Nodes[i + 1, j].X;
                        YP[1] = g.Nodes[i + 1, j].Y;
                        XP[2] = g.Nodes[i + 1, j + 1].X;
                        YP[2] = g.Nodes[i + 1, j + 1].Y;
                        XP[3] = g.Nodes[i, j + 1].X;
                        YP[3] = g.Nodes[i, j + 1].Y;
                        // Cells with any undefined corner are skipped.
                        if (!(!double.IsNaN(XP[0]) && !double.IsNaN(XP[1]) && !double.IsNaN(XP[2]) && !double.IsNaN(XP[3])))
                        {
                            continue;
                        }

                        EVRALIX.Cartography.PINPOK(XL, YL, 4, XP, YP, out INSIDE, jins, double.NaN);
                        if (INSIDE != 1)
                        {
                            continue;
                        }

                        EVRALIX.Cartography.BILIN5(XP, YP, XL, YL, out WF, out IND);
                        IMBSI = i;
                        JMBSI = j;
                        MV = i;
                        NV = j;
                        // The cell is split into four triangles meeting at its corner average, and
                        // the triangle containing the point names the side. Corners run (i,j),
                        // (i+1,j), (i+1,j+1), (i,j+1), so edge 0 is the low-J side (JN = -1), edge
                        // 1 high-I (IN = 1), edge 2 high-J (JN = 1) and edge 3 low-I (IN = -1).
                        XG9 = (XP[0] + XP[1] + XP[2] + XP[3]) / 4;
                        YG9 = (YP[0] + YP[1] + YP[2] + YP[3]) / 4;
                        IN = 0;
                        JN = 0;
                        for (int k = 0; k < 4; k++)
                        {
                            M = (k + 1) % 4;
                            XT[0] = XP[k];
                            YT[0] = YP[k];
                            XT[1] = XP[M];
                            YT[1] = YP[M];
                            XT[2] = XG9;
                            YT[2] = YG9;
                            EVRALIX.Cartography.PINPOK(XL, YL, 3, XT, YT, out ILSTM, jins, double.NaN);

                            if (ILSTM == 1)
                            {
                                if (k == 0)
                                    JN = -1;
                                if (k == 1)
                                    IN = 1;
                                if (k == 2)
                                    JN = 1;
                                if (k == 3)
                                    IN = -1;
                                return;
                            }
                            else
                            {
                                // If none of the four triangles reports the point inside, IN and
                                // JN both stay 0.
                                if (k == 3)
                                    return;
                            }
                        }
                    }
                }

                // A second pass is made at most once; after it the method returns with INSIDE not
                // equal to 1.
                if (ICALL == 1)
                {
                    return;
                }

                ICALL = 1;
            }
        }

        /// <summary>
        ///  whole segment of node is unset!!!
        /// </summary>
        /// <param name="blk"></param>
        private static void NULFIELD(ref CurvilinearGrid g, GridBlock blk)
        {

            if (g == null || blk == null)
            {
                return;
            }

            int I1, J1, I2, J2;

            I1 = blk.I1;
            J1 = blk.J1;
            I2 = blk.I2;
            J2 = blk.J2;

            int M, N;
            // Bounds are inclusive; only X and Y are undefined, and Z keeps its value.
            for (M = I1; M <= I2; M++)
            {
                for (N = J1; N <= J2; N++)
                {
                    g.Nodes[M, N].X = double.NaN;
                    g.Nodes[M, N].Y = double.NaN;
                }
            }
        }

        /// <summary>
        /// block inside is unset!!!
        /// </summary>
        /// <param name="blk"></param>
        private static void CUTFIELD(ref CurvilinearGrid g, GridBlock blk)
        {

            if (g == null || blk == null)
            {
                return;
            }

            int I1, J1, I2, J2;

            I1 = blk.I1;
            J1 = blk.J1;
            I2 = blk.I2;
            J2 = blk.J2;

            // The opposite of NULFIELD: every node outside the inclusive block bounds loses its X
            // and Y.
            for (int i = 0; i < g.NX; i++)
            {
                for (int j = 0; j < g.NY; j++)
                {
                    if (i < I1 || i > I2 || j < J1 || j > J2)
                    {
                        g.Nodes[i, j].X = double.NaN;
                        g.Nodes[i, j].Y = double.NaN;
                    }
                }
            }
        }
    }
}
