/*
 * Builds the layout of a two-family curvilinear grid from splines stored as NaN-padded rows of X
 * and Y, with each spline parameterized by its fractional point index. SECTR compacts the rows
 * with CHECKSPL, intersects every pair through SECT3R and gives each spline family 1 or -1. When a
 * conflict appears, it doubles every spline's point count with SPLINE and SPLINT and tries again.
 * It then moves family 1 to the top rows, sorts each family by crossing position and numbers the
 * lines in MN12. Rows and columns are swapped with CHAROW and CHACOL, applied to X, Y and TIJ
 * together.
 */
using System;
using EVRALIX.Common.Mapping;

namespace EVRALIX.Common.Geometry;

public static class Splines
{
    /// <summary>
    /// Finds where each pair of splines crosses and splits the splines into two families for a
    /// grid. Each row of X and Y is one spline, with NaN for absent points. X, Y and TIJ are
    /// reordered in place. Returns 0 on success, -5 below 4 splines, -6 above IMAX splines, -7 or
    /// -8 when points can no longer be doubled, -9 when a spline never joins a family, and -10
    /// when the splines cannot be ordered.
    /// </summary>
    public static int SECTR(double[,] X, double[,] Y, double[,] TIJ, int MMAX, int NMAX, int IMAX, out int NUMI, out int NUMSPL, out int NUMPX, ref int[] NTYP, out int[,] MN12, ref double[] XI, ref double[] YI, ref double[] XJ, ref double[] YJ, CoordSysOpt coordSysOpt, bool isGeo3D)
    {
        // Each row gets three values: the spline's line number within its family, then the numbers
        // of the first and last lines of the other family that it crosses.
        MN12 = new int[IMAX, 3];
        NUMI = 0;
        double R, TIJN, TJIN, XP, YP;
        int NUMSPT, I, N, J, S, IFOUND, IP, JP, IROW, ICOL, JMI, JMJ, MMA, MM1;
        int NITER = 0;
        bool restart, retry, swapped;

        // Short rows are blanked, and rows holding splines are moved up, before anything is
        // counted.
        CHECKSPL(ref X, ref Y, MMAX, NMAX, out I, out J);

        // Each pass starts from a fresh family assignment. A pass ends with restart set when the
        // points must be doubled and the work begins again.
        while (true)
        {

            // NUMSPL is one past the last non-empty row, and NUMPX is the longest spline's point
            // count.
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

            // Signs start at 0 (unassigned), and spline 0 seeds family 1; assignments from an
            // earlier pass are dropped.
            NTYP = new int[IMAX];
            Array.Clear(NTYP, 0, NTYP.Length);
            NTYP[0] = 1;

            // This allows to treat the case where two points from the same spline are closer together than 0.5

            if (NITER >= 1)
            {
                // Redistribute the points
                for (MMA = 0; MMA < NUMSPL; MMA++)
                {
                    // A spline of N points becomes 2N-1. The old samples move to even indices,
                    // working from the end down so none is overwritten before it is copied, and
                    // the odd indices get spline values at t+0.5. XI and YI keep the old samples
                    // for SPLINT. For example, points 0..3 become 7 points, with old point 3 at
                    // index 6.
                    NUMPold(X, NMAX, MMA, out N);
                    GETIJ(X, ref XI, MMA, MMA, 0, N - 1);
                    GETIJ(Y, ref YI, MMA, MMA, 0, N - 1);
                    SPLINE(XI, N, ref XJ);
                    SPLINE(YI, N, ref YJ);
                    for (var I1 = 2 * N - 2; I1 >= 1; I1 -= 2)
                    {
                        IP = I1 / 2;
                        X[MMA, I1] = X[MMA, IP];
                        Y[MMA, I1] = Y[MMA, IP];
                    }
                    for (var I1 = 0; I1 < N - 1; I1++)
                    {
                        R = I1 + 0.5;
                        IP = 2 * I1 + 1;
                        SPLINT(XI, XJ, N, R, out X[MMA, IP]);
                        SPLINT(YI, YJ, N, R, out Y[MMA, IP]);
                    }
                }
                // Recounting updates NUMPX, which the NMAX/2 checks below depend on.
                NUMS(X, MMAX, NMAX, out NUMSPL, out NUMPX);
            }

            // IFOUND counts the pairing passes that are repeated because a spline was still
            // unassigned.
            IFOUND = 0;
            restart = false;

            while (true)
            {
                // Every pair is intersected. A pair met while both signs are 0 assigns nothing, so
                // a spline linked only through such a pair needs a repeat pass.
                for (MMA = 0; MMA < NUMSPL && !restart; MMA++)
                {
                    for (MM1 = MMA + 1; MM1 < NUMSPL; MM1++)
                    {
                        NUMPold(X, NMAX, MMA, out N);
                        NUMPold(X, NMAX, MM1, out S);

                        GETIJ(X, ref XI, MMA, MMA, 0, N - 1);
                        GETIJ(Y, ref YI, MMA, MMA, 0, N - 1);
                        GETIJ(X, ref XJ, MM1, MM1, 0, S - 1);
                        GETIJ(Y, ref YJ, MM1, MM1, 0, S - 1);
                        // R receives the crossing value from CROSS, and TIJN and TJIN receive the
                        // fractional positions on MMA and MM1.
                        SECT3R(XI, YI, XJ, YJ, IMAX, out R, N, S, out NUMSPT, out TIJN, out TJIN, out XP, out YP, coordSysOpt, isGeo3D);
                        if (NUMSPT == 1)
                        {
                            // Two splines of the same family that cross once (sign product 1)
                            // force a restart with doubled points. The method returns -7 when
                            // NUMPX above NMAX/2 leaves no room for 2N-1 points; for example, with
                            // NMAX 100, 50 points can double but 51 cannot.
                            if (NTYP[MMA] * NTYP[MM1] == 1)
                            {
                                if (NUMPX > NMAX / 2)
                                    return -7;
                                NITER++;
                                restart = true;
                                break;
                            }
                            // The unassigned member takes the sign opposite to its partner; if
                            // both are already assigned, nothing changes. The sign of R times the
                            // known family decides whether the new spline is reversed. The two
                            // tests differ because R comes from the call with MMA passed first.
                            if (NTYP[MMA] != 0 || NTYP[MM1] != 0)
                            {
                                if (NTYP[MM1] == 0)
                                {
                                    NTYP[MM1] = -NTYP[MMA];
                                    if (R * NTYP[MMA] < 0)
                                    {
                                        SWITCH(ref X, ref Y, MMAX, NMAX, MM1, S);
                                        // Reversing S points maps position t to S-1-t, so 1.25 on
                                        // a 6-point spline becomes 3.75.
                                        TJIN = S - 1.0 - TJIN;
                                    }
                                }
                                else if (NTYP[MMA] == 0)
                                {
                                    NTYP[MMA] = -NTYP[MM1];
                                    if (R * NTYP[MM1] > 0)
                                    {
                                        SWITCH(ref X, ref Y, MMAX, NMAX, MMA, N);
                                        TIJN = N - 1.0 - TIJN;
                                    }
                                }
                            }
                            // TIJ[a,b] is the position on spline a where it crosses b. Pairs with
                            // no crossing are not written, and later steps read NaN as no
                            // crossing.
                            TIJ[MMA, MM1] = TIJN;
                            TIJ[MM1, MMA] = TJIN;
                        }
                        else if (NUMSPT >= 2)
                        {
                            // Two distinct crossings between one pair also force doubling, or -8
                            // when doubling no longer fits.
                            if (NUMPX > NMAX / 2)
                                return -8;
                            NITER++;
                            restart = true;
                            break;
                        }
                    }
                }

                // A restart abandons this pass and returns to the redistribution step.
                if (restart)
                    break;

                retry = false;
                // Any spline still at 0 triggers another full pairing pass, up to 1000 repeats,
                // before the method fails with -9.
                for (MMA = 0; MMA < NUMSPL; MMA++)
                {
                    NUMPold(X, NMAX, MMA, out N);
                    if (NTYP[MMA] == 0)
                    {
                        IFOUND++;
                        if (IFOUND <= 1000)
                        {
                            retry = true;
                            break;
                        }
                        Console.WriteLine("One of the splines (#{0}) cannot be attached in the grid!", MMA);
                        return -9;
                    }

                }

                if (!retry)
                    break;
            }

            if (!restart)
                break;
		}
			// Each family -1 row is swapped with the first later family 1 row. Afterwards every
			// family 1 spline sits above every family -1 spline.
			for (MMA = 0; MMA < NUMSPL; MMA++) // Les autres splines deviennent des -1
            {
                if (NTYP[MMA] == -1)
                {
                    for (MM1 = MMA + 1; MM1 < NUMSPL; MM1++)
                    {
                        if (NTYP[MM1] == 1)
                        {
                            CHAROW(ref X, MMA, MM1, NUMPX);
                            CHAROW(ref Y, MMA, MM1, NUMPX);
                            CHAROW(ref TIJ, MMA, MM1, NUMSPL);
                            CHACOL(ref TIJ, MMA, MM1, NUMSPL);
                            NTYP[MMA] = 1;
                            NTYP[MM1] = -1;
                            break;
                        }
                    }
                }
            }

            // NUMI ends up as the number of family 1 splines, which is also the index of the first
            // family -1 row.
            for (MMA = 0; MMA < NUMSPL; MMA++)
            {
                if (NTYP[MMA] == 1)
                    NUMI = MMA + 1;
            }

            // This loop is to sort the columns

            IFOUND = 0;
            // The first inner loop orders the family -1 splines by where they cross each family 1
            // spline, and the second does the reverse. Each swap restarts its scan, and the outer
            // loop repeats until a round swaps nothing.
            do
            {
                do
                {
                    // IROW records whether this round made any swap.
                    IROW = 0;
                    swapped = false;
                    for (IP = 0; IP < NUMI && !swapped; IP++)
                    {
                        for (JP = NUMI; JP < NUMSPL && !swapped; JP++)
                        {
                            NUMPold(X, NMAX, IP, out N);
                            NUMPold(X, NMAX, JP, out S);
                            if (!double.IsNaN(TIJ[IP, JP]))
                            {
                                for (JMJ = JP + 1; JMJ < NUMSPL; JMJ++)
                                {
                                    // A later -1 spline that crosses IP at a smaller position is
                                    // swapped into JP's place.
                                    if (!double.IsNaN(TIJ[IP, JMJ]) && TIJ[IP, JP] > TIJ[IP, JMJ])
                                    {
                                        CHAROW(ref X, JP, JMJ, NUMPX);
                                        CHAROW(ref Y, JP, JMJ, NUMPX);
                                        CHAROW(ref TIJ, JP, JMJ, NUMSPL);
                                        CHACOL(ref TIJ, JP, JMJ, NUMSPL);
                                        IROW = 1;
                                        IFOUND++;
                                        // IFOUND counts every swap across both loops. More than
                                        // NUMSPL squared, for example 25 with 5 splines, ends the
                                        // method with -10.
                                        if (IFOUND > NUMSPL * NUMSPL)
                                        {
                                            Console.WriteLine("Problem in spline ordering, modify splines!");
                                            return -10;
                                        }
                                        swapped = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                } while (swapped);

                do
                {
                    swapped = false;
                    for (IP = NUMI; IP < NUMSPL && !swapped; IP++)
                    {
                        for (JP = 0; JP < NUMI && !swapped; JP++)
                        {
                            NUMPold(X, NMAX, IP, out N);
                            NUMPold(X, NMAX, JP, out S);
                            if (!double.IsNaN(TIJ[IP, JP]))
                            {
                                for (JMI = JP + 1; JMI < NUMI; JMI++)
                                {
                                    if (!double.IsNaN(TIJ[IP, JMI]) && TIJ[IP, JP] > TIJ[IP, JMI])
                                    {
                                        CHAROW(ref X, JP, JMI, NUMPX);
                                        CHAROW(ref Y, JP, JMI, NUMPX);
                                        CHAROW(ref TIJ, JP, JMI, NUMSPL);
                                        CHACOL(ref TIJ, JP, JMI, NUMSPL);
                                        IROW = 1;
                                        IFOUND++;
                                        if (IFOUND > NUMSPL * NUMSPL)
                                        {
                                            Console.WriteLine("Problem in spline ordering, modify splines!");
                                            return -10;
                                        }
                                        swapped = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                } while (swapped);
            } while (IROW == 1);

            // Columns 1 and 2 serve as scratch space before they are given their final values
            // below.
            for (IP = 0; IP < NUMSPL; IP++)
            {
                for (J = 0; J < 3; J++)
                    MN12[IP, J] = 0;
            }

            // Family 1 lines are numbered in row order. For each -1 spline JP, ICOL is one more
            // than the number of the family 1 spline crossed before the last one up to IP, with
            // IROW starting at 0. IP takes the largest such value among the splines crossing it.
            // For example, if one -1 spline crosses splines 0 and 1, spline 0 gets 1 and spline 1
            // gets 2, and a spline crossed by none gets 0.
            for (IP = 0; IP < NUMI; IP++)
            {

                for (JP = NUMI; JP < NUMSPL; JP++)
                {
                    ICOL = 0;
                    IROW = 0;
                    for (J = 0; J < IP + 1; J++)
                    {
                        if (!double.IsNaN(TIJ[JP, J]))
                        {
                            ICOL = MN12[IROW, 0] + 1;
                            IROW = J;
                        }
                    }
                    MN12[JP, 1] = ICOL;
                }

                ICOL = 0;
                for (JP = NUMI; JP < NUMSPL; JP++)
                {
                    if (!double.IsNaN(TIJ[JP, IP]))
                        ICOL = Math.Max(MN12[JP, 1], ICOL);
                }
                MN12[IP, 0] = ICOL;

            }

            // Family -1 lines are numbered the same way from their crossings with family 1, using
            // column 2 as scratch.
            for (JP = NUMI; JP < NUMSPL; JP++)
            {
                for (IP = 0; IP < NUMI; IP++)
                {
                    ICOL = 0;
                    IROW = NUMI;
                    for (J = NUMI; J < JP + 1; J++)
                    {
                        if (!double.IsNaN(TIJ[IP, J]))
                        {
                            ICOL = MN12[IROW, 0] + 1;
                            IROW = J;
                        }
                    }
                    MN12[IP, 2] = ICOL;
                }

                ICOL = 0;
                for (IP = 0; IP < NUMI; IP++)
                {
                    if (!double.IsNaN(TIJ[IP, JP]))
                        ICOL = Math.Max(MN12[IP, 2], ICOL);
                }
                MN12[JP, 0] = ICOL;

            }

            for (IP = 0; IP < NUMSPL; IP++)
            {
                MN12[IP, 1] = 0;
                MN12[IP, 2] = 0;
            }

            // Each family 1 line stores, in columns 1 and 2, the numbers of the first and last
            // family -1 lines it crosses, in row order.
            for (IP = 0; IP < NUMI; IP++)
            {
                for (J = NUMI; J < NUMSPL; J++)
                {
                    if (!double.IsNaN(TIJ[IP, J]))
                    {
                        if (MN12[IP, 1] == 0)
                            MN12[IP, 1] = MN12[J, 0];
                        MN12[IP, 2] = MN12[J, 0];
                    }
                }
            }

            // This does the same for family -1 lines, using the numbers of the family 1 lines they
            // cross.
            for (IP = NUMI; IP < NUMSPL; IP++)
            {
                for (J = 0; J < NUMI; J++)
                {
                    if (!double.IsNaN(TIJ[IP, J]))
                    {
                        if (MN12[IP, 1] == 0)
                            MN12[IP, 1] = MN12[J, 0];
                        MN12[IP, 2] = MN12[J, 0];
                    }
                }
            }

            return 0;
    }

    /// <summary>
    /// Finds one crossing of two splines given as point lists. TIV and TJV are fractional point
    /// indices on each spline. NUMCRO is 1 when a crossing was refined, 2 or more when two distinct
    /// crossings were found, and 0 otherwise; except at 1 the outputs stay 0.
    /// </summary>
    private static void SECT3R(double[] XI, double[] YI, double[] XJ, double[] YJ, int IMAX, out double CRP, int NUMPI, int NUMPJ, out int NUMCRO, out double TIV, out double TJV, out double XP, out double YP, CoordSysOpt opt, bool isGeo3D)
    {
        double TI1, TJ1, TER, RR, TIV1, TJV1, TIV0, TIV2, TJV0, TJV2, II, JJ, IN, JN, IN1, JN1, IERI, IERJ, XPJ, YPJ;
        double RN = 0.0;
        double RV = 0.0;
        double XPT = 0.0;
        double YPT = 0.0;

        int IP, IT, JP, INDER, ITEST;
        bool iterate;
        double[] Y2I = new double[Math.Max(IMAX, NUMPI)];
        double[] Y2J = new double[Math.Max(IMAX, NUMPJ)];
        double[] Y2JI = new double[Math.Max(IMAX, NUMPJ)];
        double[] Y2II = new double[Math.Max(IMAX, NUMPI)];
        double[] XIJ = new double[4];
        double[] YIJ = new double[4];
        CRP = 0;
        TIV = 0;
        TJV = 0;

        XP = 0; YP = 0;

        NUMCRO = 0;

        // TER is the index-position tolerance used both to tell crossings apart and to stop
        // refining. XDIST bounds how far the crossing point may move, as measured by dbdistance.
        TER = 1.0e-4;
        double XDIST = 1.0e-6;
        TIV1 = -1.0;
        TJV1 = -1.0;
        TI1 = 0;
        TJ1 = 0;
        II = 0;
        JJ = 0;
        double RP = 1.0e+99;

        for (IP = 0; IP < NUMPI - 1; IP++)
        {
            for (JP = 0; JP < NUMPJ - 1; JP++)
            {
                XIJ[0] = XI[IP]; YIJ[0] = YI[IP];
                XIJ[1] = XI[IP + 1]; YIJ[1] = YI[IP + 1];
                XIJ[2] = XJ[JP]; YIJ[2] = YJ[JP];
                XIJ[3] = XJ[JP + 1]; YIJ[3] = YJ[JP + 1];
                CRP = -1234.0;
                Mapping.Cartography.CROSS(XIJ[0], YIJ[0], XIJ[1], YIJ[1], XIJ[2], YIJ[2], XIJ[3], YIJ[3], out IT, out IERI, out IERJ, out XPT, out YPT, ref CRP, opt, double.NaN);
                if (IT == 1)
                {
                    double RPP;
                    // When one spline is a single segment, a hit nearer that segment's middle
                    // (fraction closest to 0.5) replaces the best so far. Otherwise the first hit
                    // stays best.
                    if (NUMPI == 2)
                    {
                        RPP = Math.Min(RP, Math.Abs(IERI - 0.5));
                    }
                    else if (NUMPJ == 2)
                    {
                        RPP = Math.Abs(IERJ - 0.5);
                    }
                    else
                    {
                        RPP = RP;
                    }
                    // The displaced best, or else the newer hit, goes to TI1 and TJ1, so the two
                    // latest candidates can be compared.
                    if (RPP < RP || NUMCRO == 0)
                    {
                        RP = RPP;
                        TI1 = TIV1;
                        TJ1 = TJV1;
                        NUMCRO++;
                        II = IP;
                        JJ = JP;
                        TIV1 = II + IERI;
                        TJV1 = JJ + IERJ;
                    }
                    else
                    {
                        TI1 = IP + IERI;
                        TJ1 = JP + IERJ;
                        NUMCRO++;
                    }
                    // Hits that coincide within TER, such as IP + 1.0 and (IP+1) + 0.0 at a shared
                    // vertex, let the search go on. Hits that differ in both positions end the
                    // call with NUMCRO at 2 or more.
                    if (NUMCRO >= 2 && Math.Abs(TI1 - TIV1) > TER && Math.Abs(TJ1 - TJV1) > TER)
                        return;
                }
            }
        }

        // With no hit at all, a looser pass accepts any segment pair whose fractions both lie
        // between -0.2 and 1.2, and the last accepted pair wins.
        if (NUMCRO == 0)
        {

            for (IP = 0; IP < NUMPI - 1; IP++)
            {
                INDER = -999;
                for (JP = 0; JP < NUMPJ - 1; JP++)
                {
                    if (JP > INDER + 1)
                    {
                        XIJ[0] = XI[IP]; YIJ[0] = YI[IP];
                        XIJ[1] = XI[IP + 1]; YIJ[1] = YI[IP + 1];
                        XIJ[2] = XJ[JP]; YIJ[2] = YJ[JP];
                        XIJ[3] = XJ[JP + 1]; YIJ[3] = YJ[JP + 1];
                        IERI = double.NaN;
                        IERJ = double.NaN;
                        Mapping.Cartography.CROSS(XIJ[0], YIJ[0], XIJ[1], YIJ[1], XIJ[2], YIJ[2], XIJ[3], YIJ[3], out IT, out IERI, out IERJ, out XPT, out YPT, ref CRP, opt, double.NaN);
                        if (IERI > -0.2 && IERI < 1.2 && IERJ > -0.2 && IERJ < 1.2)
                        {
                            NUMCRO++;
                            II = IP;
                            JJ = JP;
                            TIV1 = II + IERI;
                            TJV1 = JJ + IERJ;
                        }
                    }
                }
            }

        }

        IN = II;
        JN = JJ;

        if (NUMCRO == 0)    // Still nothing, exit
            return;

        // NUMCRO is set back to 1 only if a refinement step gets IT 1 from CROSS.
        NUMCRO = 0;

        IN1 = NUMPI - 1;
        JN1 = NUMPJ - 1;

        // IERI and IERJ become the fractions within the starting segments, and they decide whether
        // the first window is halved.
        IERI = TIV1 - IN;
        IERJ = TJV1 - JN;

        TIV1 = Math.Max(0, Math.Min(IN1, TIV1));
        TJV1 = Math.Max(0, Math.Min(JN1, TJV1));

        // These are second derivatives of X and Y against point index, so SPLINT can return points
        // at fractional positions.
        SPLINE(XI, NUMPI, ref Y2I);
        SPLINE(YI, NUMPI, ref Y2II);
        SPLINE(XJ, NUMPJ, ref Y2J);
        SPLINE(YJ, NUMPJ, ref Y2JI);

        RN = 1;  // 0.5 or maybe 0.707
        RV = 1;

        // Iteration on (TIV1,TJV1)

        ITEST = 0;
        iterate = true;
        while (iterate)
        {
            iterate = false;
            ITEST++;
            // A window is halved only when the last fraction fell strictly inside it. For example,
            // with TIV1 3.4 and fraction 0.4, RN goes from 1 to 0.5 and the window becomes 3.15 to
            // 3.65.
            if (IERI > 0 && IERI < 1)
                RN *= 0.5;

            if (IERJ > 0 && IERJ < 1)
                RV *= 0.5;

            TIV0 = Math.Max(0, Math.Min(IN1, TIV1 - RN / 2));
            TIV2 = Math.Max(0, Math.Min(IN1, TIV1 + RN / 2));
            TJV0 = Math.Max(0, Math.Min(JN1, TJV1 - RV / 2));
            TJV2 = Math.Max(0, Math.Min(JN1, TJV1 + RV / 2));

            // Widths are recomputed after clamping to 0..N-1, so the fraction scaling below
            // matches the clamped window.
            RN = TIV2 - TIV0;
            RV = TJV2 - TJV0;

            SPLINT(XI, Y2I, NUMPI, TIV0, out XIJ[0]);
            SPLINT(YI, Y2II, NUMPI, TIV0, out YIJ[0]);
            SPLINT(XI, Y2I, NUMPI, TIV2, out XIJ[1]);
            SPLINT(YI, Y2II, NUMPI, TIV2, out YIJ[1]);
            SPLINT(XJ, Y2J, NUMPJ, TJV0, out XIJ[2]);
            SPLINT(YJ, Y2JI, NUMPJ, TJV0, out YIJ[2]);
            SPLINT(XJ, Y2J, NUMPJ, TJV2, out XIJ[3]);
            SPLINT(YJ, Y2JI, NUMPJ, TJV2, out YIJ[3]);

            // The previous crossing point is kept so the distance this step moved it can be
            // measured.
            XPJ = XPT;
            YPJ = YPT;
            IERI = double.NaN;
            IERJ = double.NaN;
            RR = -1234;
            Mapping.Cartography.CROSS(XIJ[0], YIJ[0], XIJ[1], YIJ[1], XIJ[2], YIJ[2], XIJ[3], YIJ[3], out IT, out IERI, out IERJ, out XPT, out YPT, ref RR, opt, double.NaN);

            // Fractions from -2 to 3 allow moves of up to two window widths beyond the chords. Any
            // other result ends the iteration and keeps the current estimate.
            if (IERI > -2 && IERI < 3 && IERJ > -2 && IERJ < 3)
            {
                TI1 = TIV1;
                TJ1 = TJV1;
                TIV1 = TIV0 + IERI * RN;
                TJV1 = TJV0 + IERJ * RV;

                TIV1 = Math.Max(0, Math.Min(IN1, TIV1));
                TJV1 = Math.Max(0, Math.Min(JN1, TJV1));
                if (IT == 1)
                {
                    NUMCRO = 1;
                    CRP = RR;
                }
                // Refinement runs for at most 20 steps, and only while a position moved more than
                // TER and the crossing point moved more than XDIST.
                if (ITEST < 20)
                {
                    if (Math.Abs(TIV1 - TI1) > TER || Math.Abs(TJV1 - TJ1) > TER)
                    {
                        if (Mapping.Cartography.dbdistance(XPJ, YPJ, XPT, YPT, opt, isGeo3D) > XDIST)
                            iterate = true;
                    }
                }
            }
        }

        // XP, YP, TIV and TJV are set only after a refining hit; otherwise they stay 0.
        if (NUMCRO == 1)
        {
            XP = XPT;
            YP = YPT;
            TIV = TIV1;
            TJV = TJV1;
        }
    }

    /// <summary>
    /// Rows with one point or none are set to NaN and swapped with the next row holding data, so
    /// rows with data move up. MCS counts the valid rows, and NCS gives the longest one.
    /// </summary>
    private static void CHECKSPL(ref double[,] X, ref double[,] Y, int MMAX, int NMAX, out int MCS, out int NCS)
    {
        int NUMP, NUM;
        int MC = 0;
        int NC = 0;
        // The loop stops before the last row, so row MMAX-1 is neither blanked nor counted. A
        // short row is blanked before the swap, so the row it trades places with ends up empty.
        for (var I = 0; I < MMAX - 1; I++)
        {
            NUMPold(X, NMAX, I, out NUMP);
            if (NUMP <= 1)
            {
                for (var J = 0; J < NMAX; J++)
                {
                    X[I, J] = double.NaN;
                    Y[I, J] = double.NaN;
                }
                for (var MI = I + 1; MI < MMAX; MI++)
                {
                    NUMPold(X, NMAX, MI, out NUM);
                    if (NUM > 1)
                    {
                        CHAROW(ref X, MI, I, NMAX);
                        CHAROW(ref Y, MI, I, NMAX);
                        break;
                    }
                }
            }
            else if (NUMP >= 2)
            {
                NC = Math.Max(NC, NUMP);
                MC++;
            }
        }
        MCS = MC;
        NCS = NC;
    }

    /// <summary>
    /// MC is one past the last row holding any value, so empty rows in between are included; NC is
    /// the largest NUMPold result.
    /// </summary>
    public static void NUMS(double[,] X, int MMAX, int NMAX, out int MC, out int NC)
    {
        MC = 0;
        NC = 0;
        int NUMPI;
        for (var I = 0; I < MMAX; I++)
        {
            NUMPold(X, NMAX, I, out NUMPI);
            if (NUMPI != 0)
            {
                MC = I + 1;
                NC = Math.Max(NC, NUMPI);
            }
        }
    }

    /// <summary>
    /// The result is one past the index of the last non-NaN value, so interior NaN gaps count: [1,
    /// NaN, 3, NaN] gives 3.
    /// </summary>
    public static void NUMPold(double[,] X, int NMAX, int MP, out int NUMPI)
    {
        NUMPI = 0;
        for (var I = 0; I < NMAX; I++)
        {
            if (!double.IsNaN(X[MP, I])) NUMPI = I + 1;
        }
    }

    /// <summary>
    /// Copies rows i1..i2 and columns j1..j2 into XH column by column, so XH must hold the whole
    /// block. With i1 equal to i2, it extracts one spline's points.
    /// </summary>
    public static void GETIJ(double[,] X, ref double[] XH, int i1, int i2, int j1, int j2)
    {
        int NUM = 0;
        for (var J = j1; J <= j2; J++)
        {
            for (var I = i1; I <= i2; I++)
            {
                XH[NUM] = X[I, J];
                NUM++;
            }
        }
    }

    /// <summary>
    /// Writes XH back in the same column-by-column order that GETIJ reads.
    /// </summary>
    public static void PUTIJ(ref double[,] X, double[] XH, int i1, int i2, int j1, int j2)
    {
        int NUM = 0;
        for (var J = j1; J <= j2; J++)
        {
            for (var I = i1; I <= i2; I++)
            {
                X[I, J] = XH[NUM];
                NUM++;
            }
        }
    }

    /// <summary>
    /// Reverses the first NUMPJ points of row JN in X and Y; with an odd count the middle point
    /// stays in place.
    /// </summary>
    private static void SWITCH(ref double[,] X, ref double[,] Y, int MMAX, int NMAX, int JN, int NUMPJ)
    {
        double TT;
        for (var IP = 0; IP < NUMPJ / 2; IP++)
        {
            var IR = NUMPJ - IP - 1;
            TT = X[JN, IP];
            X[JN, IP] = X[JN, IR];
            X[JN, IR] = TT;

            TT = Y[JN, IP];
            Y[JN, IP] = Y[JN, IR];
            Y[JN, IR] = TT;
        }
    }

    private static void CHAROW(ref double[,] X, int i1, int i2, int NUM)
    {
        double TT;
        for (var J = 0; J < NUM; J++)
        {
            TT = X[i1, J];
            X[i1, J] = X[i2, J];
            X[i2, J] = TT;
        }
    }

    /// <summary>
    /// Swaps columns j1 and j2 over rows 0..NUM-1. Paired with CHAROW on TIJ, it keeps the crossing
    /// matrix aligned with a row swap.
    /// </summary>
    private static void CHACOL(ref double[,] X, int j1, int j2, int NUM)
    {
        double TT;
        for (var J = 0; J < NUM; J++)
        {
            TT = X[J, j1];
            X[J, j1] = X[J, j2];
            X[J, j2] = TT;
        }
    }

    /// <summary>
    /// Computes natural cubic spline second derivatives for samples at unit spacing, where x is the
    /// point index, by a forward sweep and back substitution, with both ends set to 0. DY2 must
    /// hold N values. For example, Y = [0, 1, 0] gives P 2, U[1] -3 and DY2 = [0, -3, 0].
    /// </summary>
    public static void SPLINE(double[] Y, int N, ref double[] DY2)
    {
        double P;

        var U = new double[N];

        DY2[0] = 0.0;
        U[0] = 0.0;

        for (var I = 1; I < N - 1; I++)
        {
            P = 0.5 * DY2[I - 1] + 2.0;
            DY2[I] = -0.5 / P;
            // With unit spacing, each neighbour weight is 0.5, and the right side is 6 times the
            // second difference divided by 2.
            U[I] = (6.0 * (Y[I + 1] - Y[I] - (Y[I] - Y[I - 1])) / 2.0 - 0.5 * U[I - 1]) / P;
        }

        DY2[N - 1] = 0.0;
        for (var K = N - 2; K >= 0; K--)
        {
            DY2[K] = DY2[K] * DY2[K + 1] + U[K];
        }
    }

    /// <summary>
    /// Evaluates the spline at fractional index X. For example, with YC = [0, 1, 0], DY2 = [0, -3,
    /// 0] and X = 0.5, A and B are both 0.5 and Y = 0.5 + 1.125/6 = 0.6875.
    /// </summary>
    public static void SPLINT(double[] YC, double[] DY2, int NUMP, double X, out double Y)
    {
        const double XTOL = 1.0E-5;

        int REF = (int)X;
        // A position within XTOL above a whole index returns that sample directly, which covers
        // the last point, where no next interval exists.
        if (X - REF < XTOL)
        {
            Y = YC[REF];
            return;
        }
        int K1 = REF;  // can avoir ArrayOutOfRange max == NUMP -1
        int K2 = K1 + 1;
        // If the next index would run past YC, the previous interval is used instead, so the
        // formula extrapolates from it.
        if(K2 == YC.Length)
        {
            K1--;
            K2--;
        }
        double A = K2 - X;
        double B = X - K1;
        Y = A * YC[K1] + B * YC[K2] + ((A * A * A - A) * DY2[K1] + (B * B * B - B) * DY2[K2]) / 6.0;
    }
}
