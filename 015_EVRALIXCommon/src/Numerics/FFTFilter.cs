/*
 * Filters an irregular time series in the frequency domain and keeps the part the chosen filter
 * removes. The constructor records runs of -999 values as X intervals. PreProcess then resamples
 * onto an even grid at the most common X spacing, filling -999 samples with the mean of the valid
 * ones. The spacing is turned from days and the period from hours into seconds, and FFT_Filter_2
 * mirrors, de-means and filters the grid. Each output is the resampled value minus the filtered
 * one, or -999 strictly inside a recorded gap.
 */
using EVRALIX.Common.SystemHelpers;
using System;
using System.Linq;

namespace EVRALIX.Common.Numerics
{
    public class FFTFilter
    {
        public FFTFilter(double[] inX, double[] inY, double peakperiod, int filtertype, out double[] outX, out double[] outY)
        {
            double dx;
            double[] inFy;
            int nGaps;
            double[,] invalidGaps = FindInvalidGaps(inX, inY, out nGaps);
            PreProcess(inX, inY, peakperiod, filtertype, out outX, out inFy, out dx);
            dx = dx * 24.0 * 3600.0;
            peakperiod = peakperiod * 3600.0;
            double[] resultY = FFT_Filter_2(inFy, dx, peakperiod, filtertype);
            outY = new double[inFy.Length];
            bool valid = true;
            // k keeps the gap where the last masked point fell, so later points, taken in
            // ascending X, resume the search there. With no gaps nGaps is -1 and the null table is
            // never read.
            int k = 0;
            for (int i = 0; i < inFy.Length; i++)
            {
                valid = true;
                for (int j = k; j <= nGaps; j++)
                {
                    if (outX[i] <= invalidGaps[0, j])
                        break;
                    if (outX[i] > invalidGaps[0, j] && outX[i] < invalidGaps[1, j])
                    {
                        valid = false;
                        k = j;
                        break;
                    }
                }
                // Because the filtered series was de-meaned first, the difference holds the
                // frequency band the filter removed plus the series mean.
                outY[i] = (valid) ? inFy[i] - resultY[i] : -999.0;
            }
        }

        /// <summary>
        /// Row 0 holds the X just before each run of -999 values and row 1 the X just after it.
        /// nGaps ends as the last gap's index, or -1 with null returned. Example: X 0..5 with Y[2]
        /// and Y[3] at -999 gives the single gap (1, 4).
        /// </summary>
        private double[,] FindInvalidGaps(double[] inX, double[] inY, out int nGaps)
        {
            int nPts = inX.Length;
            bool newGap = true;
            double[,] invalidGaps = new double[2, 999];
            nGaps = -1;

            for (int i = 0; i < nPts; i++)
            {
                if (inY[i] != -999.0)
                {
                    newGap = true;
                    continue;
                }
                if (newGap)
                {
                    nGaps++;
                    // A gap is bounded by the valid neighbours on either side, and only points
                    // strictly inside it are masked. A gap at an end of the array is open on that
                    // side.
                    invalidGaps[0, nGaps] = (i > 0) ? inX[i - 1] : double.NegativeInfinity;
                    invalidGaps[1, nGaps] = (i < nPts - 1) ? inX[i + 1] : double.PositiveInfinity;
                    newGap = false;
                    if (nGaps >= 998)
                        return invalidGaps;
                }
                else
                    invalidGaps[1, nGaps] = (i < nPts - 1) ? inX[i + 1] : double.PositiveInfinity;
            }
            if (nGaps == -1)
                return null;
            return invalidGaps;
        }

        private double[] FFT_Filter_2(double[] Y, double dt, double tpMax, int filtertype)
        {
            double fPass, sum_y;
            int n, NT, fMax, iref;
            double[] YOrig, ZPASS, YOut;

            int nyy = Y.Length;
            YOrig = new double[2 * nyy];

            // Mirroring makes the doubled series start and end on Y[0], so the FFT's periodic
            // repeat has no jump at the seam. The caller uses only the first len(Y) results.
            for (n = 0; n < nyy; n++)
                YOrig[n] = Y[n];
            iref = nyy - 1;
            for (n = nyy; n < 2 * nyy; n++)
            {
                YOrig[n] = Y[iref];
                iref--;
            }
            NT = 2 * nyy;

            // This is the cutoff in Hz: a 12-hour period, 43200 s, gives 0.5/43200 ≈ 1.16e-5.
            fPass = 0.5 / tpMax;
            fMax = NT;
            sum_y = YOrig.Average();

            YOut = new double[NT];
            ZPASS = new double[4 * NT];
            for (n = 0; n < fMax; n++)
                YOut[n] = YOrig[n] - sum_y;

            int nMax = 0;
            if (filtertype == 1)
                FFT_FILTHI(YOut, ref ZPASS, NT, fMax, dt, fPass, nMax);
            else
                FFT_FILTLO(YOut, ref ZPASS, NT, fMax, dt, fPass, nMax);

            return ZPASS;
        }

        /// <summary>
        /// Packs the series into the real slots, transforms forward, and clears bins below m1
        /// together with their negative-frequency mirrors. It then inverts and keeps the real
        /// parts. Example: n 1024, dt 3600 s and a 12-hour period give fdf 1/3686400 Hz and m1 42,
        /// which clears bins 0–41 and 983–1023, a high-pass.
        /// </summary>
        private void FFT_FILTHI(double[] z, ref double[] ZPASS, int nMax, int NT, double dt, double FPASS, int n)
        {
            // The incoming n is ignored. n becomes the power of two with NT <= n < 2NT, so NT 10
            // gives 16 and NT 16 gives 16.
            for (n = 1; n < NT; n = n * 2)
                continue;
            int m1, m2;

            double fdf = 1.0 / (n * dt);
            m1 = (int)(FPASS / fdf);
            for (m2 = 0; m2 < 2 * n; m2++)
                ZPASS[m2] = 0.0;
            for (m2 = 0; m2 < NT; m2++)
                ZPASS[2 * m2] = z[m2];
            FFT_FOUR1(ref ZPASS, n, 1);
            for (m2 = 0; m2 < 2 * m1; m2++)
                ZPASS[m2] = 0.0;
            for (m2 = 2 * (n - m1) + 2; m2 < 2 * n; m2++)
                ZPASS[m2] = 0.0;
            FFT_FOUR1(ref ZPASS, n, -1);
            // FFT_FOUR1 leaves the inverse unscaled, hence the division by n. Moving the real
            // parts forward works in place because 2·m2 is never below m2.
            for (m2 = 0; m2 < NT; m2++)
                ZPASS[m2] = ZPASS[2 * m2] / n;
            for (m2 = NT; m2 < 2 * n; m2++)
                ZPASS[m2] = 0.0;
        }

        /// <summary>
        /// Clears bins m1 through n−m1 instead. With the numbers used for FFT_FILTHI that is bins
        /// 42–982, exactly the bins FFT_FILTHI keeps.
        /// </summary>
        private void FFT_FILTLO(double[] z, ref double[] ZPASS, int nMax, int NT, double dt, double FPASS, int n)
        {
            for (n = 1; n < NT; n = n * 2)
                continue;
            int m1, m2;

            double fdf = 1.0 / (n * dt);
            m1 = (int)(FPASS / fdf);

            for (m2 = 0; m2 < 2 * n; m2++)
                ZPASS[m2] = 0.0;
            for (m2 = 0; m2 < NT; m2++)
                ZPASS[2 * m2] = z[m2];
            FFT_FOUR1(ref ZPASS, n, 1);

            for (m2 = 2 * m1; m2 < 2 * (n - m1) + 2; m2++)
                ZPASS[m2] = 0.0;
            FFT_FOUR1(ref ZPASS, n, -1);
            for (m2 = 0; m2 < NT; m2++)
                ZPASS[m2] = ZPASS[2 * m2] / n;

            for (m2 = NT; m2 < 2 * n; m2++)
                ZPASS[m2] = 0.0;
        }

        /// <summary>
        /// In-place radix-2 FFT of NN interleaved real/imaginary pairs, where NN must be a power of
        /// two. It reorders the pairs by bit reversal, then combines them in butterflies of
        /// doubling span. iSign sets the sign of the exponent, and neither direction is scaled.
        /// </summary>
        private void FFT_FOUR1(ref double[] tSer, int NN, int iSign)
        {
            long n, m, m1;
            long nn = 2 * NN;

            m = 0;
            for (n = 0; n < nn; n += 2)
            {
                if (m > n)
                {
                    double tempr, tempi;
                    tempr = tSer[m];
                    tempi = tSer[m + 1];
                    tSer[m] = tSer[n];
                    tSer[m + 1] = tSer[n + 1];
                    tSer[n] = tempr;
                    tSer[n + 1] = tempi;
                }
                m1 = nn / 2;
                while (m1 >= 2 && ((m + 1) > m1))
                {
                    m -= m1;
                    m1 /= 2;
                }
                m += m1;
            }

            long mmax, istep;
            for (mmax = 2; nn > mmax; mmax = istep)
            {
                istep = 2 * mmax;
                // wpr is cos θ − 1 written through the half-angle sine, which keeps precision for
                // small θ. The end of the m1 loop multiplies w by e^{iθ}, so Sin and Cos are not
                // called for every step.
                double theta = 2 * Math.PI / (iSign * mmax);
                double wpr = -2.0 * (Math.Sin(0.5 * theta) * Math.Sin(0.5 * theta));
                double wpi = Math.Sin(theta);
                double wr = 1.0;
                double wi = 0.0;
                for (m1 = 0; m1 < mmax; m1 += 2)
                {
                    for (m = m1; m < nn; m += istep)
                    {
                        n = m + mmax;
                        double tempr, tempi;
                        tempr = wr * tSer[n] - wi * tSer[n + 1];
                        tempi = wr * tSer[n + 1] + wi * tSer[n];
                        tSer[n] = tSer[m] - tempr;
                        tSer[n + 1] = tSer[m + 1] - tempi;
                        tSer[m] = tSer[m] + tempr;
                        tSer[m + 1] = tSer[m + 1] + tempi;
                    }
                    double wtemp = wr;
                    wr = wr * wpr - wi * wpi + wr;
                    wi = wi * wpr + wtemp * wpi + wi;
                }
            }
        }

        /// <summary>
        /// Finds the most frequent nonzero spacing between neighbouring X values by sorting the
        /// differences and counting runs, and returns 0 for empty input. Example: X 0,1,2,4,5 gives
        /// sorted spacings 1,1,1,2 and returns 1. Ties keep the smaller spacing, since only a
        /// strictly longer run replaces it.
        /// </summary>
        private double GetTimeStep(double[] inX)
        {
            double curDT;
            int rep;
            int maxRep;
            double modeDT = 0.0;

            int nPts = inX.Length;
            if (nPts < 1)
                return modeDT;

            double[] dT = new double[nPts - 1];
            for (int i = 1; i < nPts; i++)
                dT[i - 1] = inX[i] - inX[i - 1];
            Array.Sort(dT);

            curDT = dT[0];
            rep = dT[0] != 0.0 ? 1 : 0;
            maxRep = 0;
            for (int i = 1; i < nPts - 1; i++)
            {
                if (dT[i] == curDT && dT[i] != 0.0)
                {
                    rep++;
                }
                else
                {
                    if (rep > maxRep)
                    {
                        maxRep = rep;
                        modeDT = dT[i - 1];
                    }
                    rep = dT[i] != 0.0 ? 1 : 0;
                    curDT = dT[i];
                }
            }
            if (rep > maxRep)
                modeDT = dT[nPts - 2];

            return modeDT;
        }

        /// <summary>
        /// Each grid point, from inX[0] in steps of timestep, is linearly interpolated between the
        /// input samples that bracket it. At least one Y must differ from -999, or Average throws.
        /// The output arrays grow by 1000 when needed and are trimmed to nMax+1 entries at the end.
        /// </summary>
        private void PreProcess(double[] inX, double[] inY, double peakperiod, int filtertype, out double[] outX, out double[] outY, out double timestep)
        {
            int ntime = inX.Length;
            timestep = GetTimeStep(inX);

            int nMax = -1;
            double lastX, lastY;
            double valX0; //current point being created + time step
            double valX1; //current last x sample - to be interpolated to
            double divX; //current last x sample - the previous x sample - if > 0 interpolate

            lastX = 0;
            lastY = 0;
            valX0 = inX[0];
            outX = new double[ntime];
            outY = new double[ntime];
            double avgY = inY.Where(v => v != -999.0).Average();
            int npoints = ntime;
            int n = 0;
            while (n < ntime)
            {
                // Emits every grid point not past inX[n]. For n 0 that is only inX[0], taking
                // inY[0], or the mean if inY[0] is -999.
                while (valX0 <= inX[n])
                {
                    nMax++;
                    if (nMax >= npoints)
                    {
                        npoints = nMax + 1000;
                        ArrayResize.Resize1D(ref outX, npoints);
                        ArrayResize.Resize1D(ref outY, npoints);
                    }
                    outX[nMax] = valX0;
                    if (n > 0)
                        lastX = inX[n - 1];
                    if (n > 0)
                        lastY = (inY[n - 1] != -999.0) ? inY[n - 1] : avgY;
                    valX1 = inX[n];
                    double valY1 = (inY[n] != -999.0) ? inY[n] : avgY;
                    divX = valX1 - lastX;
                    outY[nMax] = (valX0 == valX1 || divX == 0) ? valY1 : lastY + (valY1 - lastY) / (valX1 - lastX) * (valX0 - lastX);
                    valX0 += timestep;
                }
                n++;
            }

            if (nMax == ntime - 1)
                return;

            ArrayResize.Resize1D(ref outX, nMax + 1);
            ArrayResize.Resize1D(ref outY, nMax + 1);
        }
    }
}
