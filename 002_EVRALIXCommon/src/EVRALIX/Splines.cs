/*
 * Builds the layout of a curvilinear grid from polylines stored as rows of X and Y, with NaN
 * marking unused points. SECTR drives everything. It compacts the rows with CHECKSPL and finds
 * each pair's crossing through SECT3R. It then splits the lines into two families so that crossing
 * lines belong to different families, orders each family by where its members cross the other
 * family, and numbers them in MN12. SECT3R first locates a crossing on straight segments, then
 * refines it on cubic splines built by SPLINE and evaluated by SPLINT, both using the point index
 * as the parameter. The remaining helpers measure, copy, swap and reverse rows of the shared
 * arrays in place.
 */
using System;

namespace EVRALIX
{
    

	/// <summary>
	/// Description résumée de Splines.
	/// </summary>
	public static class Splines
	{
        /// <summary>
        /// Turns the rows of X and Y into grid lines and sets TIJ[I,J] to the position along line
        /// I, in point-index units, where it crosses line J. X, Y, TIJ and NTYP are changed in
        /// place. NUMI ends as the number of family-1 lines, NTYP holds each line's family as 1 or
        /// -1, and MN12 holds grid numbers. Returns 0 on success or a negative code: -5 fewer than
        /// four lines, -6 more than IMAX, -7 or -8 refining would overflow NMAX, -9 a line joins no
        /// family, -10 ordering keeps cycling.
        /// </summary>
        public static int SECTR(double[,] X, double[,] Y, double[,] TIJ, int MMAX, int NMAX, int IMAX, out int NUMI, out int NUMSPL,
                out int NUMPX, ref int[] NTYP, out int[,] MN12, ref double[] XI, ref double[] YI, ref double[] XJ, ref double[] YJ, int isGeo, int isGeo3D)
        {
            double DIST;
            double INTRV;
            double TIV = 0;
            double TJV = 0;
            double XP = 0;
            double YP = 0;
            int INITER, NUMCK, NUMCRO, NUMI2, IIN, IOUT, NUMPI, NUMPJ, INIL, MCS, NCS, ICOD,
            IINC, ILIM, ICC, JLIM, NLIM;

            MN12 = new int[IMAX, 3];

            // "CHECK ANY SPLINES WHICH HAVE 1 POINT OR LESS AND REMOVE
            // "IF ALL SPLINE ARE OK THEN INITERATION WILL STILL BE 0 OR 1
            NUMI = 0;
            NUMSPL = 0;
            NUMPX = 0;
            INITER = 0;

            // Rows with at most one point are blanked to NaN, and a later usable row is swapped
            // into each blanked slot.
            CHECKSPL(ref X, ref Y, MMAX, NMAX, out MCS, out NCS);

            bool REGRID = true;
            // After the first pass, each pass refines every line and redoes all crossings from
            // scratch. A new pass starts whenever two lines cross twice or two lines of one family
            // cross.
            while (REGRID) // L0:
            {
                REGRID = false;
                // NUMSPL is one past the last non-empty row, not a count of rows, and NUMPX is the
                // point count of the longest line.
                NUMS(X, MMAX, NMAX, out NUMSPL, out NUMPX);
                if (NUMSPL < 4)
                {
                    Console.WriteLine("You need 4 splines or more to create a grid");
                    return -5;
                }
                if (NUMSPL > IMAX)
                {
                    Console.WriteLine("Number of splines NUMSPL={0} larger than IMAX={1}", NUMSPL, IMAX);
                    Console.WriteLine("Reduce the number of splines!");
                    return -6;
                }

                // "Re-initialize flags to spline intersect spline

                NTYP = new int[IMAX];
                Array.Clear(NTYP, 0, NTYP.Length);
                NTYP[0] = 1;

                // "When changes are made to splines the numbers of points on the splines need
                // "to be checked. This is a small security measure jsut in case the splines are more than twice
                // "as long as required

                if (INITER >= 1)
                {
                    // On a regrid, each line of INIL points becomes 2*INIL-1 points: the old
                    // points are kept and one spline midpoint is added between each neighbouring
                    // pair. INIL=4 gives 7.
                    for (IINC = 0; IINC < NUMSPL; IINC++)
                    {
                        NUMPold(X, NMAX, IINC, out INIL);

                        GETIJ(X, ref XI, IINC, IINC, 0, INIL - 1);
                        GETIJ(Y, ref YI, IINC, IINC, 0, INIL - 1);
                        // XJ and YJ serve here only as scratch space for the second derivatives of
                        // XI and YI, so all four buffers must be at least as long as the longest
                        // line.
                        SPLINE(XI, INIL, ref XJ);
                        SPLINE(YI, INIL, ref YJ);

                        // Walks backwards so original points are moved to even slots before being
                        // overwritten; e.g. INIL=4 moves point 3 to 6, 2 to 4, 1 to 2, and index 0
                        // stays.
                        for (ICOD = (2 * INIL - 2); ICOD >= 1; ICOD -= 2)
                        {
                            ICC = ICOD / 2;

                            X[IINC, ICOD] = X[IINC, ICC];
                            Y[IINC, ICOD] = Y[IINC, ICC];
                        }
                        // Fills the odd slots from 1 to 2*INIL-3 with values interpolated from
                        // the fitted spline at parameter ILIM+0.5.
                        for (ILIM = 0; ILIM < INIL - 1; ILIM++)
                        {
                            INTRV = ILIM + 0.5;
                            ICC = 2 * ILIM + 1;
                            SPLINT(XI, XJ, INIL, INTRV, out X[IINC, ICC]);
                            SPLINT(YI, YJ, INIL, INTRV, out Y[IINC, ICC]);
                        }
                    }

                    // NUMPX must be recomputed because every line just grew, and the overflow
                    // guards below compare it with NMAX.
                    NUMS(X, MMAX, NMAX, out NUMSPL, out NUMPX);
                }

                // "Assume by default that spline I and J do not intersect
                NUMCK = 0;
                bool RECHECK = true;
                // Families spread one crossing at a time, so a single scan can leave a line
                // untyped when it only crosses lines typed later in that scan. This loop rescans
                // until every line has a family.
                while (RECHECK) // L1:
                {
                    RECHECK = false;
                    for (int I = 0; I < NUMSPL && !REGRID; I++)
                    {
                        for (int J = I + 1; J < NUMSPL; J++)
                        {
                            NUMPold(X, NMAX, I, out NUMPI);
                            NUMPold(X, NMAX, J, out NUMPJ);

                            GETIJ(X, ref XI, I, I, 0, NUMPI - 1);
                            GETIJ(Y, ref YI, I, I, 0, NUMPI - 1);
                            GETIJ(X, ref XJ, J, J, 0, NUMPJ - 1);
                            GETIJ(Y, ref YJ, J, J, 0, NUMPJ - 1);

                            SECT3R(XI, YI, XJ, YJ, IMAX, out DIST, NUMPI, NUMPJ, out NUMCRO, out TIV, out TJV, out XP, out YP, isGeo, isGeo3D);

                            if (NUMCRO == 1)
                            {
                                // A product of 1 means both lines already belong to the same
                                // family, which a grid cannot have, so the lines are refined and
                                // everything is recomputed.
                                if (NTYP[I] * NTYP[J] == 1)
                                {
                                    // INTERSECT HAS ALREADY BEEN ESTABLISHED FOR TWO GRID LINES
                                    // SPLINE HAS TO BE RECONSTRUCTED
                                    // First however work out whether there are too
                                    // many gridlines

                                    if (NUMPX > NMAX / 2)
                                    {
                                        // Refining turns NUMPX points into 2*NUMPX-1, which fits
                                        // only when NUMPX is at most NMAX/2. For NMAX=100, 50
                                        // points become 99, while 51 would need 101.
                                        return -7;
                                    }
                                    INITER++;
                                    REGRID = true;
                                    break;
                                }
                                else if ((NTYP[I] != 0) || (NTYP[J] != 0))
                                {
                                    // The untyped line joins the family opposite to the typed one.
                                    // If both lines are typed with opposite signs, or neither is
                                    // typed, no family changes, but the positions are still
                                    // recorded below.
                                    if (NTYP[J] == 0)
                                    {
                                        NTYP[J] = -NTYP[I];
                                        if (DIST * NTYP[I] < 0.0)
                                        {
                                            // Spline is flipped to ensure values of 0 different points near
                                            // intersect are consecutive
                                            SWITCH(ref X, ref Y, MMAX, NMAX, J, NUMPJ);
                                            // Reversing a line of n points maps position t to
                                            // (n-1)-t. With NUMPJ=5, TJV=1.3 becomes 2.7.
                                            TJV = (NUMPJ - 1) - TJV;
                                        }
                                    }
                                    else if (NTYP[I] == 0)
                                    {
                                        NTYP[I] = -NTYP[J];
                                        if (DIST * NTYP[J] > 0.0)
                                        {
                                            // Spline is flipped to ensure values of 0 different points near
                                            // intersect are consecutive
                                            SWITCH(ref X, ref Y, MMAX, NMAX, I, NUMPI);

                                            TIV = (NUMPI - 1) - TIV;
                                        }
                                    }
                                }
                                
                                // Only crossing pairs are written. Later steps use IsNaN on TIJ to
                                // decide whether two lines cross, so TIJ must come in filled with
                                // NaN.
                                TIJ[I, J] = TIV;
                                TIJ[J, I] = TJV;
                            }
                            else if (NUMCRO >= 2)
                            {
                                // If more than one intersection then there are too many points
                                // on a spline, need to reconstruct
                                if (NUMPX > NMAX / 2)
                                {
                                    return -8;
                                }
                                INITER++;
                                REGRID = true;
                                break;
                            }
                        }
                    }
                    // Leaves the rescan loop so the outer loop can refine the lines and start
                    // over.
                    if (REGRID)
                    {
                        break;
                    }
                    // "Check that each spline intersects at least one other spline

                    for (int J = 0; J < NUMSPL; J++)
                    {
                        NUMPold(X, NMAX, J, out NUMPJ);

                        // NUMCK counts rescans since the last regrid. After 1000 rescans, a line
                        // that still has no family is reported as not attached.
                        if (NTYP[J] == 0)
                        {
                            NUMCK++;
                            if (NUMCK <= 1000)
                            {
                                RECHECK = true;
                                break;
                            }
                            Console.WriteLine("One of the splines (#{0}) cannot be attached in the grid!", J);
                            return -9;
                        }
                    }
                }
            }
            // "There are two basic types of line  and we re-order the grid lines
            // "such that the first type of line comes first.  It is also easier to
            // "to work out the boundary lines this way

            for (int I = 0; I < NUMSPL; I++)
            {
                // At this point every line has family 1 or -1. Swapping each -1 line with the next
                // family-1 line after it leaves all family-1 lines first, so NUMI below equals
                // their count.
                if (NTYP[I] == -1)
                {
                    for (int J = I + 1; J < NUMSPL; J++)
                    {
                        if (NTYP[J] == 1)
                        {
                            CHAROW(ref X, I, J, NUMPX);
                            CHAROW(ref Y, I, J, NUMPX);
                            // TIJ is swapped by row and by column so that TIJ[a,b] still refers to
                            // the same pair of lines after the swap.
                            CHAROW(ref TIJ, I, J, NUMSPL);
                            CHACOL(ref TIJ, I, J, NUMSPL);

                            NTYP[I] = 1;
                            NTYP[J] = -1;

                            break;
                        }
                    }
                }
            }

            for (int I = 0; I < NUMSPL; I++)
            {
                if (NTYP[I] == 1)
                {
                    NUMI = I + 1;
                }
            }

            // "Try to ensure that the grid lines are ordered along the boundary
            // "This makes things much easier later
            JLIM = 0;
            // Sorts the second family (rows NUMI to NUMSPL-1) by where its lines cross each
            // first-family line. It then sorts the first family by where its lines cross each
            // second-family line. Both sorts repeat until a whole pass makes no swap. Each swap
            // restarts its scan, and JLIM counts swaps over all passes.
            do // L2:
            {
                NLIM = 0;
                bool REORDER = false;
                for (IIN = 0; IIN < NUMI && !REORDER; IIN++)
                {
                    for (IOUT = NUMI; IOUT < NUMSPL && !REORDER; IOUT++)
                    {
                        NUMPold(X, NMAX, IIN, out NUMPI);
                        NUMPold(X, NMAX, IOUT, out NUMPJ);

                        if (!double.IsNaN(TIJ[IIN, IOUT]))
                        {
                            // A later line that crosses IIN at a smaller position than IOUT trades
                            // places with IOUT. For example, lines crossing IIN at 4.2 and then
                            // 1.7 are swapped, so the 1.7 line comes first.
                            for (int I = IOUT + 1; I < NUMSPL; I++)
                            {
                                if ((!double.IsNaN(TIJ[IIN, I])) && TIJ[IIN, IOUT] > TIJ[IIN, I])
                                {
                                    CHAROW(ref X, IOUT, I, NUMPX);
                                    CHAROW(ref Y, IOUT, I, NUMPX);
                                    CHAROW(ref TIJ, IOUT, I, NUMSPL);
                                    CHACOL(ref TIJ, IOUT, I, NUMSPL);

                                    NLIM = 1;
                                    JLIM++;
                                    // A consistent order needs fewer swaps than this in all, so
                                    // more means crossing orders disagree and the sort would cycle.
                                    if (JLIM > NUMSPL * NUMSPL)
                                    {
                                        Console.WriteLine("Problem in spline ordering, modify splines!");
                                        return -10;
                                    }
                                    REORDER = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (REORDER)
                {
                    // In a do-while, continue jumps to the condition. NLIM is 1 here, so the pass
                    // starts over from the second-family sort.
                    continue;
                }
                // "Check for occurrences of downward curves
                bool REORDERCURVES = true;
                // Same sort with the roles exchanged: first-family lines are ordered by where they
                // cross each second-family line.
                while (REORDERCURVES) // L3:
                {
                    REORDERCURVES = false;
                    for (IIN = NUMI; IIN < NUMSPL && !REORDERCURVES; IIN++)
                    {
                        for (IOUT = 0; IOUT < NUMI && !REORDERCURVES; IOUT++)
                        {

                            NUMPold(X, NMAX, IIN, out NUMPI);
                            NUMPold(X, NMAX, IOUT, out NUMPJ);

                            if (!double.IsNaN(TIJ[IIN, IOUT]))
                            {
                                for (int I = IOUT + 1; I < NUMI; I++)
                                {
                                    if ((!double.IsNaN(TIJ[IIN, I])) && TIJ[IIN, IOUT] > TIJ[IIN, I])
                                    {
                                        CHAROW(ref X, IOUT, I, NUMPX);
                                        CHAROW(ref Y, IOUT, I, NUMPX);
                                        CHAROW(ref TIJ, IOUT, I, NUMSPL);
                                        CHACOL(ref TIJ, IOUT, I, NUMSPL);
                                        NLIM = 1;
                                        JLIM++;
                                        if (JLIM > NUMSPL * NUMSPL)
                                        {
                                            Console.WriteLine("Problem in spline ordering, modify splines!");
                                            return -10;
                                        }
                                        REORDERCURVES = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            } while (NLIM == 1);
            // INITAILISE MN
            for (int I = 0; I < NUMSPL; I++)
            {
                // Column 0 will hold each line's 1-based number within its family. Columns 1 and 2
                // serve as scratch first.
                MN12[I, 0] = 0;
                MN12[I, 1] = 0;
                MN12[I, 2] = 0;
            }

            for (int I = 0; I < NUMI; I++)
            {
                for (int J = NUMI; J < NUMSPL; J++)
                {
                    NUMI2 = 0;
                    ILIM = 0;
                    for (IIN = 0; IIN <= I; IIN++)
                    {
                        if (!double.IsNaN(TIJ[J, IIN]))
                        {
                            NUMI2 = MN12[ILIM, 0] + 1;
                            ILIM = IIN;
                        }
                    }
                    MN12[J, 1] = NUMI2;
                }
                NUMI2 = 0;
                for (IIN = NUMI; IIN < NUMSPL; IIN++)
                {
                    if (!double.IsNaN(TIJ[IIN, I]))
                    {
                        NUMI2 = Math.Max(MN12[IIN, 1], NUMI2);
                    }
                }
                MN12[I, 0] = NUMI2;
            }


            // Numbers the second family the same way, starting again from 1 at row NUMI and using
            // column 2 as scratch.
            for (int I = NUMI; I < NUMSPL; I++)
            {
                for (int J = 0; J < NUMI; J++)
                {
                    NUMI2 = 0;
                    ILIM = NUMI;
                    for (IIN = NUMI; IIN <= I; IIN++)
                    {
                        if (!double.IsNaN(TIJ[J, IIN]))
                        {
                            NUMI2 = MN12[ILIM, 0] + 1;
                            ILIM = IIN;
                        }
                    }
                    MN12[J, 2] = NUMI2;
                }
                NUMI2 = 0;
                for (IIN = 0; IIN < NUMI; IIN++)
                {
                    if (!double.IsNaN(TIJ[IIN, I]))
                    {
                        NUMI2 = Math.Max(MN12[IIN, 2], NUMI2);
                    }
                }
                MN12[I, 0] = NUMI2;
            }

            // "These points will be needed to interpolate the boundary of the grid
            for (int I = 0; I < NUMSPL; I++)
            {
                // Columns 1 and 2 are reused for the numbers of the first and last lines of the
                // other family that cross each line, in the sorted order.
                MN12[I, 1] = 0;
                MN12[I, 2] = 0;
            }

            for (IIN = 0; IIN < NUMI; IIN++)
            {
                for (int I = NUMI; I < NUMSPL; I++)
                {
                    if (!double.IsNaN(TIJ[IIN, I]))
                    {
                        // Zero marks an unfilled slot, so column 1 keeps the first crossing line's
                        // number while column 2 ends with the last one's.
                        if (MN12[IIN, 1] == 0)
                        {
                            MN12[IIN, 1] = MN12[I, 0];
                        }
                        MN12[IIN, 2] = MN12[I, 0];
                    }
                }
            }

            for (int I = NUMI; I < NUMSPL; I++)
            {
                for (IIN = 0; IIN < NUMI; IIN++)
                {
                    if (!double.IsNaN(TIJ[I, IIN]))
                    {
                        if (MN12[I, 1] == 0)
                        {
                            MN12[I, 1] = MN12[IIN, 0];
                        }
                        MN12[I, 2] = MN12[IIN, 0];
                    }
                }
            }

            return 0;
        }

        // SUBROUTINE SECT3R(XI, YI, XJ, YJ, IMAX, CRP, NUMPI, NUMPJ, NUMCRO, TIV, TJV, XP, YP)
        private static void SECT3R(double[] XI, double[] YI, double[] XJ, double[] YJ, int IMAX, out double CRP, int NUMPI, int NUMPJ, out int NUMCRO, out double TIV, out double TJV, out double XP, out double YP, int isGeo, int isGeo3D)
        {
            double B;
            double BJ = 0;
            double JFINP = 0;
            double INTRV, JNTRV;
            double D, XNEW, YNEW, JFIN, JFINC, IFIN, CRPNEW;
            double XBOUND = 0;
            double YBOUND = 0;
            // DI2 and DJ2 receive the second derivatives of XI and YI, and XG and YG those of XJ
            // and YJ.
            double[] DI2 = new double[Math.Max(IMAX, NUMPI)];
            double[] DJ2 = new double[Math.Max(IMAX, NUMPI)];
            double[] XG = new double[Math.Max(IMAX, NUMPJ)];
            double[] YG = new double[Math.Max(IMAX, NUMPJ)];
            double[] X1G = new double[4];
            double[] Y1G = new double[4];
            CRP = 0;
            TIV = 0;
            TJV = 0;
            XP = 0;
            YP = 0;
            NUMCRO = 0;
            const double TOL1 = 1e-4;
            const double TOL2 = 1e-6;

            //	    Find the significant interval for spline intersect spline

            //	    "Search linearly along both splines to find the region where
            //	    "the intersection lies
            B = -1.0;
            JFIN = -1.0;
            IFIN = 0;
            JFINC = 0;

            double DMIN = 1.0E+99;
            int NUMCR;

            // B and JFIN hold the kept crossing as segment index plus fraction, and IFIN and JFINC
            // hold its segment indices. BJ and JFINP hold the other crossing most recently seen.
            for (int JINT = 0; JINT < (NUMPI - 1); JINT++)
            {
                for (int JINTC = 0; JINTC < (NUMPJ - 1); JINTC++)
                {
                    X1G[0] = XI[JINT];
                    Y1G[0] = YI[JINT];
                    X1G[1] = XI[JINT + 1];
                    Y1G[1] = YI[JINT + 1];
                    X1G[2] = XJ[JINTC];
                    Y1G[2] = YJ[JINTC];
                    X1G[3] = XJ[JINTC + 1];
                    Y1G[3] = YJ[JINTC + 1];

                    CRP = -1234;
                    Cartography.CROSS(X1G[0], Y1G[0], X1G[1], Y1G[1], X1G[2], Y1G[2],
                                                 X1G[3], Y1G[3], out NUMCR, out INTRV, out JNTRV, out XBOUND, out YBOUND, ref CRP, isGeo, double.NaN);

                    if (NUMCR == 1)
                    {
                        double DROUGH;
                        // When one line is a single segment, crossings nearer the middle of that
                        // segment are preferred. Otherwise DROUGH equals DMIN, so only the first
                        // crossing found is kept.
                        if (NUMPI == 2)
                        {
                            DROUGH = Math.Min(DMIN, Math.Abs(INTRV - 0.5));
                        }
                        else if (NUMPJ == 2)
                        {
                            DROUGH = Math.Abs(JNTRV - 0.5);
                        }
                        else
                        {
                            DROUGH = DMIN;
                        }

                        if ((DROUGH < DMIN) || (NUMCRO == 0))
                        {
                            DMIN = DROUGH;
                            BJ = B;
                            JFINP = JFIN;
                            NUMCRO = NUMCRO + 1;
                            IFIN = JINT;
                            JFINC = JINTC;
                            B = IFIN + INTRV;
                            JFIN = JFINC + JNTRV;
                        }
                        else
                        {
                            BJ = JINT + INTRV;
                            JFINP = JINTC + JNTRV;
                            NUMCRO = NUMCRO + 1;
                        }
                        // Two hits count as separate crossings only if both positions differ by
                        // more than TOL1. A crossing exactly at a shared vertex is reported by
                        // both neighbouring segments at the same position (segment 2 fraction 1.0
                        // and segment 3 fraction 0.0 both give 3), and it must count once.
                        if ((NUMCRO >= 2) && (Math.Abs(BJ - B) > TOL1) && (Math.Abs(JFINP - JFIN) > TOL1))
                        {
                            return;
                        }
                    }
                }
            }

            // No segment pair crosses, so pairs whose crossing fractions lie between -0.2 and 1.2
            // on both segments are taken instead. The last such pair wins.
            if (NUMCRO == 0)
            {
                for (int JINT = 0; JINT < (NUMPI - 1); JINT++)
                {
                    int PT = -999;
                    for (int JINTC = 0; JINTC < (NUMPJ - 1); JINTC++)
                    {
                        if (JINTC <= (PT + 1))
                        {
                            continue;
                        }
                        X1G[0] = XI[JINT];
                        Y1G[0] = YI[JINT];
                        X1G[1] = XI[JINT + 1];
                        Y1G[1] = YI[JINT + 1];
                        X1G[2] = XJ[JINTC];
                        Y1G[2] = YJ[JINTC];
                        X1G[3] = XJ[JINTC + 1];
                        Y1G[3] = YJ[JINTC + 1];
                        INTRV = double.NaN;
                        JNTRV = double.NaN;
                        Cartography.CROSS(X1G[0], Y1G[0], X1G[1], Y1G[1], X1G[2], Y1G[2],
                                                 X1G[3], Y1G[3], out NUMCR, out INTRV, out JNTRV, out XBOUND, out YBOUND, ref CRP, isGeo, double.NaN);

                        if ((INTRV > -0.2) && (INTRV < 1.2) && (JNTRV > -0.2) && (JNTRV < 1.2))
                        {
                            NUMCRO = NUMCRO + 1;
                            IFIN = JINT;
                            JFINC = JINTC;
                            B = IFIN + INTRV;
                            JFIN = JFINC + JNTRV;
                        }
                    }
                }
            }

            double NTEMP = IFIN;
            double JTEMP = JFINC;
            if (NUMCRO == 0)
            {
                return;
            }
            // NUMCRO is counted again by the refinement below. A near-miss estimate therefore
            // counts only if some refinement step finds the chords crossing.
            NUMCRO = 0;
            double RI = NUMPI - 1;
            double RJ = NUMPJ - 1.0;

            // INTRV and JNTRV become the fractions within the chosen segments. A fraction strictly
            // inside (0,1) lets the first refinement step halve the window.
            INTRV = B - NTEMP;
            JNTRV = JFIN - JTEMP;

            // Positions are clamped to 0 to n-1 so that the first window is centred on the line.
            B = Math.Max(0.0, Math.Min(RI, B));
            JFIN = Math.Max(0.0, Math.Min(RJ, JFIN));

            //	     "Fit splines through points on splines I and J to get spline
            //	     "co-efficients
            SPLINE(XI, NUMPI, ref DI2);
            SPLINE(YI, NUMPI, ref DJ2);
            //	     "Fit splines through points on splines X and Y to get spline
            //	      "co-efficients
            SPLINE(XJ, NUMPJ, ref XG);
            SPLINE(YJ, NUMPJ, ref YG);
            bool ILOOP = true;
            int CHECCRSS = 0;

            double DELMAX = 1.0;
            double DELMAY = 1.0;

            // Each step evaluates both splines at the ends of a window around the estimate,
            // intersects the two chords, and moves the estimate to that crossing. It stops after
            // 20 steps, when both positions move by at most TOL1, when the crossing point moves by
            // at most TOL2, or when the fractions fall outside (-2,3).
            while (ILOOP)
            {
                ILOOP = false;
                CHECCRSS++;

                // Reduce region but keep same size as long as possible
                if ((INTRV > 0.0) && (INTRV < 1.0))
                {
                    // The window halves only when the last crossing lay strictly inside the
                    // previous chord. Otherwise it keeps its width and only moves to the new
                    // centre.
                    DELMAX = 0.5 * DELMAX;
                }
                if ((JNTRV > 0.0) && (JNTRV < 1.0))
                {
                    DELMAY = 0.5 * DELMAY;
                }

                // Window ends are clamped to 0 to n-1, and DELMAX and DELMAY become the clamped
                // widths so that fractions map back correctly. For example, B=0.1 with width 0.5
                // gives [0, 0.35] and width 0.35.
                double XD0 = Math.Max(0.0, Math.Min(RI, B - (DELMAX / 2.0)));
                double XD1 = Math.Max(0.0, Math.Min(RI, B + (DELMAX / 2.0)));
                double YD0 = Math.Max(0.0, Math.Min(RJ, JFIN - (DELMAY / 2.0)));
                double YD1 = Math.Max(0.0, Math.Min(RJ, JFIN + (DELMAY / 2.0)));
                DELMAX = XD1 - XD0;
                DELMAY = YD1 - YD0;

                // "Find the coordinates of points on the splines in the vicinity of
                // "interception points
                // "To enable increased accuracy. Increment in B and JFIN
                SPLINT(XI, DI2, NUMPI, XD0, out X1G[0]);
                SPLINT(YI, DJ2, NUMPI, XD0, out Y1G[0]);


                SPLINT(XI, DI2, NUMPI, XD1, out X1G[1]);
                SPLINT(YI, DJ2, NUMPI, XD1, out Y1G[1]);


                SPLINT(XJ, XG, NUMPJ, YD0, out X1G[2]);
                SPLINT(YJ, YG, NUMPJ, YD0, out Y1G[2]);

                SPLINT(XJ, XG, NUMPJ, YD1, out X1G[3]);
                SPLINT(YJ, YG, NUMPJ, YD1, out Y1G[3]);

                // "The old point of intersection becomes the first check point
                XNEW = XBOUND;
                YNEW = YBOUND;

                INTRV = double.NaN;
                JNTRV = double.NaN;
                CRPNEW = -1234;

                Cartography.CROSS(X1G[0], Y1G[0], X1G[1], Y1G[1], X1G[2], Y1G[2], X1G[3], Y1G[3], out NUMCR, out INTRV, out JNTRV, out XBOUND, out YBOUND, ref CRPNEW, isGeo, double.NaN);


                //	         "CHECK:  If yp >  MAX(yb) - small then intersect off boundary search
                //	         "to try to find it.
                if ((INTRV > -2.0) && (INTRV < 3.0) && (JNTRV > -2.0) && (JNTRV < 3.0))
                {
                    // " Update NTEMP, JTEMP
                    NTEMP = B;
                    JTEMP = JFIN;

                    // " Update the point of intersection
                    B = XD0 + (INTRV * DELMAX);
                    // Both positions are mapped from chord fractions back to line positions. A
                    // window [3.15, 3.65] with fraction 0.5 gives B = 3.15 + 0.5*0.5 = 3.4.
                    JFIN = YD0 + (JNTRV * DELMAY);

                    B = Math.Max(0.0, Math.Min(RI, B));
                    JFIN = Math.Max(0.0, Math.Min(RJ, JFIN));

                    //	         "Two criterion for convergence; less than some tolerance between
                    //	         "last two estimates of intersection, or less than some tolerance between
                    //	         "last estimate of intersection and actual splines intersect points

                    if (NUMCR == 1)
                    {
                        // A step whose chords do not cross leaves NUMCRO as it was, so a crossing
                        // is reported only if at least one step found one.
                        NUMCRO = 1;
                        CRP = CRPNEW;
                    }
                    if (CHECCRSS < 20)
                    {
                        if ((Math.Abs(B - NTEMP) > TOL1) || (Math.Abs(JFIN - JTEMP) > TOL1))
                        {
                            D = Cartography.dbdistance(XNEW, YNEW, XBOUND, YBOUND, isGeo, isGeo3D, double.NaN);
                            if (D > TOL2)
                            {
                                ILOOP = true;
                            }
                        }
                    }
                }
            }

            // A returned TIV of 3.4 lies at parameter 3.4 of line I's spline, between points 3 and
            // 4.
            if (NUMCRO == 1)
            {
                XP = XBOUND;
                YP = YBOUND;
                TIV = B;
                TJV = JFIN;
            }
        }

        // SUBROUTINE CHECKSPL(X,Y,MMAX,NMAX,MCS,NCS)
        private static void CHECKSPL(ref double[,] X, ref double[,] Y, int MMAX, int NMAX, out int MCS, out int NCS)
        {
            int NUMPI, NUMPJ;

            MCS = 0;
            NCS = 0;

            // Each row with at most one point is blanked. The next row with two or more points is
            // swapped into its place, and the blank row moves to that later index. MCS counts and
            // NCS measures the rows that already had two or more points when reached.
            for (int I = 0; I < MMAX - 1; I++)
            {
                NUMPold(X, NMAX, I, out NUMPI);

                if (NUMPI <= 1)
                {
                    for (int J = 0; J < NMAX; J++)
                    {
                        X[I, J] = double.NaN;
                        Y[I, J] = double.NaN;
                    }
                    for (int J = I + 1; J < MMAX; J++)
                    {
                        NUMPold(X, NMAX, J, out NUMPJ);
                        if (NUMPJ > 1)
                        {
                            CHAROW(ref X, J, I, NMAX);
                            CHAROW(ref Y, J, I, NMAX);
                            break;
                        }
                    }
                }
                else if (NUMPI >= 2)
                {
                    NCS = Math.Max(NCS, NUMPI);
                    MCS = MCS + 1;
                }
            }
        }

        //SUBROUTINE NUMS(X,MMAX,NMAX,MC,NC)
        public static void NUMS(double[,] X, int MMAX, int NMAX, out int MC, out int NC)
        {
            // MC is one past the last row holding any non-NaN value, so empty rows before it are
            // included. NC is the largest NUMPold length.
            int NUMPI;

            MC = 0;
            NC = 0;

            for (int I = 0; I < MMAX; I++)
            {
                NUMPold(X, NMAX, I, out NUMPI);

                if (NUMPI != 0)
                {
                    MC = I + 1;
                    NC = Math.Max(NC, NUMPI);
                }
            }
        }

        //SUBROUTINE NUMPold(X,NMAX,MP,NUMPI)
        public static void NUMPold(double[,] X, int NMAX, int MP, out int NUMPI)
        {
            // Gives one past the last non-NaN entry of row MP, so NaN gaps before it are counted.
            // An all-NaN row gives 0.
            NUMPI = 0;
            for (int I = 0; I < NMAX; I++)
            {
                if (!double.IsNaN(X[MP, I]))
                {
                    NUMPI = I + 1;
                }
            }
        }


        //SUBROUTINE GETIJ(X,XH,I1,I2,J1,J2)
        public static void GETIJ(double[,] X, ref double[] XH, int i1, int i2, int j1, int j2)
        {
            // Copies rows i1 to i2 and columns j1 to j2 into XH from index 0, column by column.
            // With i1 equal to i2 it copies one row. XH must hold (i2-i1+1)*(j2-j1+1) values.
            int N = 0;
            for (int J = j1; J <= j2; J++)
            {
                for (int I = i1; I <= i2; I++)
                {
                    XH[N] = X[I, J];
                    N++;
                }
            }
        }

        //SUBROUTINE PUTIJ(X,XH,I1,I2,J1,J2)
        public static void PUTIJ(ref double[,] X, double[] XH, int i1, int i2, int j1, int j2)
        {
            // Writes XH back into the block in the same column-by-column order that GETIJ reads
            // it.
            int N = 0;
            for (int J = j1; J <= j2; J++)
            {
                for (int I = i1; I <= i2; I++)
                {
                    X[I, J] = XH[N];
                    N++;
                }
            }
        }

        //SUBROUTINE SWITCH (X,Y,MMAX,NMAX,JN,NUMPJ)
        private static void SWITCH(ref double[,] X, ref double[,] Y, int MMAX, int NMAX, int JN, int NUMPJ)
        {
            double SW, SWD;

            // Reverses the first NUMPJ points of row JN in both X and Y by swapping mirror pairs.
            // For an odd NUMPJ the middle point stays put.
            for (int J = 0; J < NUMPJ / 2; J++)
            {
                int JC = NUMPJ - J - 1;
                SW = X[JN, J];
                X[JN, J] = X[JN, JC];
                X[JN, JC] = SW;

                SWD = Y[JN, J];
                Y[JN, J] = Y[JN, JC];
                Y[JN, JC] = SWD;
            }
        }


        // SUBROUTINE CHAROW(X, I1, I2, NUM)
        private static void CHAROW(ref double[,] X, int i1, int i2, int NUM)
        {
            // Swaps the first NUM entries of rows i1 and i2. Entries past NUM stay where they are.
            for (int I = 0; I < NUM; I++)
            {
                double SW = X[i1, I];
                X[i1, I] = X[i2, I];
                X[i2, I] = SW;
            }
        }

        // SUBROUTINE CHACOL(X, J1, J2, NUM)
        private static void CHACOL(ref double[,] X, int j1, int j2, int NUM)
        {
            // Swaps the first NUM entries of columns j1 and j2.
            for (int I = 0; I < NUM; I++)
            {
                double SW = X[I, j1];
                X[I, j1] = X[I, j2];
                X[I, j2] = SW;
            }
        }


        /*
         * ROUTINES SPLINE AND SPLINT
         * Subroutine to generate second derivative points
         */
        public static void SPLINE(double[] Y, int N, ref double[] DY2)
        {
            // Computes the second derivatives of a natural cubic spline through Y[0..N-1] with
            // unit knot spacing, so the parameter is the point index. It uses a forward
            // tridiagonal sweep and then back substitution. Both end values are 0. With N=2 every
            // value is 0, and SPLINT becomes straight-line interpolation. DY2 must hold N values.
            double P;

            double[] U = new double[N];
            DY2[0] = 0.0;
            U[0] = 0.0;

            for (int I = 1; I < N - 1; I++)
            {
                // With unit spacing, the off-diagonal weight is 0.5 and the diagonal is 2. U
                // carries the eliminated right-hand side, 6 times the second difference over 2.
                P = 0.5 * DY2[I - 1] + 2.0;
                DY2[I] = -0.5 / P;
                U[I] = (6.0 * (Y[I + 1] - Y[I] - (Y[I] - Y[I - 1])) / 2.0 - 0.5 * U[I - 1]) / P;
            }

            DY2[N - 1] = 0.0;
            for (int K = N - 2; K >= 0; K--)
            {
                // For K=0 this keeps DY2[0] at 0, because DY2[0] and U[0] are both 0.
                DY2[K] = (DY2[K] * DY2[K + 1]) + U[K];
            }
        }

        // Subroutine to generate point on spline
        public static void SPLINT(double[] YC, double[] DY2, int NUMP, double X, out double Y)
        {
            // Evaluates the spline from SPLINE at parameter X, where knot k sits at X=k.
            double WA, WB;
            int A, A0, A1;

            const double TOL = 1e-5;


            // Truncation gives the interval start for X >= 0. Within TOL above a knot, the knot
            // value is returned exactly; for example, X=3.000004 gives YC[3].
            A = (int)X;
            if ((X - A) < TOL)
            {
                Y = YC[A];
                return;
            }

            A0 = A;
            A1 = A0 + 1;

            // When A+1 equals the array length, the interval moves back one, so both indices stay
            // inside the array and X is extrapolated from the final interval.
            if (A1 == YC.Length)
            {
                A0--;
                A1--;
            }
            // WA and WB are linear weights that sum to 1. X=2.25 gives WA=0.75 and WB=0.25, and
            // the cubic terms add the curvature correction from DY2.
            WA = A1 - X;
            WB = X - A0;
            Y = (WA * YC[A0]) + (WB * YC[A1]) + (((WA * WA * WA - WA) * DY2[A0]) + (WB * WB * WB - WB) * DY2[A1]) / 6.0;
        }

       
        
    }
}
