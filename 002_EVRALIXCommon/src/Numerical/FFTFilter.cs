using System;
using System.Linq;
using EVRALIX.Common.SystemHelpers;



namespace EVRALIX.Common.Numerical
{
    /// <summary>
    /// The result is the input minus its low-pass (or high-pass) part, on a uniform time grid.
    /// Points inside a gap of -999 values are output as -999.
    /// </summary>
    public class FFTFilter
    {
        public FFTFilter(double[] inX, double[] inY,
            double peakperiod, int filtertype,
            out double[] outX, out double[] outY)
        {
            double dt;//timestep in days
            double[] fillY;//clean out the data to have an equal time step, use the average of inY to fill the measurements
            int nGaps;
            double[,] gaps = FindInvalidGaps(inX, inY, out nGaps);
            PreProcess(inX, inY, peakperiod, filtertype, out outX, out fillY, out dt);
            // X values are in days and peakperiod is in hours; both are converted to seconds here.
            dt = dt * 60 * 60 * 24;//dt in seconds
            peakperiod = peakperiod * 60 * 60;//peak period in seconds
            double[] ys = FFT_Filter_2(fillY, dt, peakperiod, filtertype);
            outY = new double[fillY.Length];
            bool isValid = true;
            int ig = 0;
            for (int i = 0; i < fillY.Length; i++)
            {
                isValid = true;
                // Gaps are sorted by x, so the search resumes from the last gap hit. A null gaps
                // array is never indexed, because nGaps is then -1.
                for (int j = ig; j <= nGaps; j++)
                {
                    if (outX[i] <= gaps[0, j])
                    {
                        break;
                    }
                    if (outX[i] > gaps[0, j] && outX[i] < gaps[1, j])
                    {
                        isValid = false;
                        ig = j;
                        break;
                    }
                }
                // The gap test uses strict bounds, so the valid neighbours that bound a gap keep
                // their values.
                outY[i] = isValid ? fillY[i] - ys[i] : -999;
            }

        }
        private double[,] FindInvalidGaps(double[] inX, double[] inY, out int nGaps)
        {
            int totalpoints = inX.Length;
            bool isValid = true;
            // At most 999 gaps are kept; later ones are dropped and their points count as valid.
            double[,] gaps = new double[2, 999]; //limit the maximum gaps to 999
            nGaps = -1;
            int i = 0;
            for (i = 0; i < totalpoints; i++)
            {
                if (inY[i] != -999)
                {
                    isValid = true;
                    continue;
                }
                if (isValid)
                {
                    nGaps++;
                    // The gap bounds are the neighbouring x values. A gap at either end of the
                    // series is open on that side.
                    gaps[0, nGaps] = i > 0 ? inX[i - 1] : double.NegativeInfinity;
                    gaps[1, nGaps] = i < totalpoints - 1 ? inX[i + 1] : double.PositiveInfinity;
                    isValid = false;
                    if (nGaps >= 998) return gaps;
                }
                else
                {
                    gaps[1, nGaps] = i < totalpoints - 1 ? inX[i + 1] : double.PositiveInfinity;
                }

            }
            if (nGaps == -1) return null;
            return gaps;
        }

        private double[] FFT_Filter_2(double[] Y, double dt, double tpMax, int filtertype)
        {
            int N = Y.Length;

            double fnyqmax, yav;
            double[] zp, ZPASS, zz;
            int i, j, nMax, n;

            // A mirrored copy doubles the length so the periodic FFT sees no jump between the end
            // and the start.
            int NN = 2 * N;

            zz = new double[2 * N];

            //Data is extended to remove the wrap around problem of the FFT.
            for (i = 0; i < N; i++)
            {
                zz[i] = Y[i];
            }

            //2nd Half now goes "down" from end of first half i.e. backwards.
            j = N - 1;
            for (i = N; i < 2 * N; i++)
            {
                zz[i] = Y[j];
                j = j - 1;
            }
            #region FILT(zz,ZPASS, T, N, dt, tMax, nMax);

            nMax = 2 * N;

            // The cutoff frequency is 1/(2*tpMax), in hertz when tpMax is in seconds.
            fnyqmax = 0.5d / tpMax;

            // Removing the mean keeps the DC term out of the transform; it is added back to the
            // low-pass part, whose mean it is.
            yav = zz.Average();
            zp = new double[nMax];
            // Interleaved real/imaginary buffer: 4*nMax entries hold every FFT length that
            // FFT_FILTHI or FFT_FILTLO can pick.
            ZPASS = new double[4 * nMax];

            for (i = 0; i < NN; i++)
                zp[i] = zz[i] - yav;

            n = 0;
            switch (filtertype)
            {
                case 1:
                    FFT_FILTHI(zp, ref ZPASS, nMax, NN, dt, fnyqmax, n);
                    break;
                default:
                    FFT_FILTLO(zp, ref ZPASS, nMax, NN, dt, fnyqmax, n);
                    for (i = 0; i < NN; i++) ZPASS[i] += yav;
                    break;
            }
            return ZPASS;
            #endregion
        }

        private void FFT_FILTHI(double[] z, ref double[] ZPASS, int nMax, int NT, double dt, double FPASS, int n)
        {
            // n is the smallest power of two that reaches NT. Example: NT 10 gives n 16, so
            // every sample fits.
            n = 1;
            while (n < NT) n = n * 2;

            int i;
            double deltaF;
            int ie;

            // Bin spacing; ie is the last kept bin. Example: n 1024 and dt 600 s give about
            // 1.63e-6 Hz.
            deltaF = 1d / (n * dt);
            ie = (int)(FPASS / deltaF);

            for (i = 0; i < 2 * n; i++)
            {
                ZPASS[i] = 0;
            }

            //Impute data INTO zp.
            for (i = 0; i < NT; i++)
            {
                ZPASS[2 * i] = z[i];
            }

            FFT_FOUR1(ref ZPASS, n, 1);

            //Remove low frequency components.
            for (i = 0; i < 2 * ie; i++)
            {
                ZPASS[i] = 0;
            }

            //Remove "negative" high frequency components - second half of array after FFT
            for (i = 2 * (n - ie) + 2; i < 2 * n; i++)
            {
                ZPASS[i] = 0;
            }

            FFT_FOUR1(ref ZPASS, n, -1);

            for (i = 0; i < NT; i++)
            {
                // FFT_FOUR1 does not scale, so dividing by n restores amplitude after the round
                // trip. The real part is read back from the even slots.
                ZPASS[i] = ZPASS[2 * i] / n;
            }

            //rest is 0
            for (i = NT; i < 2 * n; i++)
            {
                ZPASS[i] = 0;
            }

        }
        private void FFT_FILTLO(double[] z, ref double[] ZPASS, int nMax, int NT, double dt, double FPASS, int n)
        {
            n = 1;
            while (n < NT) n = n * 2;

            int i;
            double deltaF;
            int ie;

            deltaF = 1.0f / (n * dt);
            ie = (int)(FPASS / deltaF);//  ! Set the low pass filter condition. 

            for (i = 0; i < 2 * n; i++)
            {
                ZPASS[i] = 0;
            }

            //Impute data INTO zp.
            for (i = 0; i < NT; i++)
            {
                ZPASS[2 * i] = z[i];
            }

            FFT_FOUR1(ref ZPASS, n, 1);

            //Remove the high frequency components - Middle of array
            for (i = 2 * ie; i < 2 * (n - ie) + 2; i++)
            {
                ZPASS[i] = 0;
            }

            FFT_FOUR1(ref ZPASS, n, -1);

            //Re-align data into "epoch" based order.
            for (i = 0; i < NT; i++)
            {
                ZPASS[i] = ZPASS[2 * i] / n;
            }
            for (i = NT; i < 2 * n; i++)
            {
                ZPASS[i] = 0;
            }
        }
        /// <summary>
        /// Unscaled in-place complex FFT over NN interleaved pairs; NN must be a power of two.
        /// iSign 1 is forward and -1 is inverse.
        /// </summary>
        private void FFT_FOUR1(ref double[] tSer, int NN, int iSign)
        {
            double wr, wi, wpr, wpi, wtemp, theta;
            long j = 0, k, n, i, mmax, istep, nn2;

            n = 2 * NN;

            double tr, ti;

            j = 0;
            i = 0;
            while (i < n)
            {
                if (j > i)
                {
                    tr = tSer[j];
                    ti = tSer[j + 1];
                    tSer[j] = tSer[i];
                    tSer[j + 1] = tSer[i + 1];
                    tSer[i] = tr;
                    tSer[i + 1] = ti;
                }

                k = n / 2;
                //Append last bit
                while (k >= 2 && j + 2 > k + 1)
                {
                    j = j - k;
                    k = k / 2;
                }
                j = j + k;
                i = i + 2;
            }


            istep = 2;
            while (n > istep)
            {
                nn2 = istep * 2;
                theta = 2 * System.Math.PI / (iSign * istep);
                // Rotation increment kept as cos(theta)-1 and sin(theta), so the recurrence in wr
                // and wi loses less precision.
                wpr = -2 * Math.Sin(0.5f * theta) * Math.Sin(0.5f * theta);
                wpi = Math.Sin(theta);
                wr = 1;
                wi = 0;

                for (mmax = 0; mmax < istep; mmax = mmax + 2)
                {
                    i = mmax;
                    while (i < n)
                    {
                        j = i + istep;
                        tr = wr * tSer[j] - wi * tSer[j + 1];
                        ti = wr * tSer[j + 1] + wi * tSer[j];
                        tSer[j] = tSer[i] - tr;
                        tSer[j + 1] = tSer[i + 1] - ti;
                        tSer[i] = tSer[i] + tr;
                        tSer[i + 1] = tSer[i + 1] + ti;
                        i = i + nn2;
                    }

                    wtemp = wr;
                    wr = wr * wpr - wi * wpi + wr;
                    wi = wi * wpr + wtemp * wpi + wi;
                }
                istep = nn2;
            }

        }
        /// <summary>
        /// Find out the average time step in days
        /// </summary>
        /// <param name="inX"></param>
        /// <returns></returns>
        private double GetTimeStep(double[] inX)
        {
            double current = 0;
            long next1 = 0, next2 = 0;
            double diff = 0;
            int n;
            int ntotal = inX.Length;
            if (ntotal < 1) return diff;
            // Throws for a single point, because YY is then empty.
            double[] YY = new double[ntotal - 1];

            for (int i = 1; i < ntotal; i++)
            {
                YY[i - 1] = (inX[i] - inX[i - 1]);
            }
            // The most frequent non-zero difference wins. Sorting groups equal differences into
            // runs, which are then counted.
            System.Array.Sort(YY);

            current = YY[0];
            next1 = YY[0] != 0 ? 1 : 0;
            next2 = 0;

            n = ntotal - 1;
            for (int i = 1; i < n; i++)
            {
                if ((YY[i] == current) && (YY[i] != 0))
                {
                    next1++;
                }
                else
                {
                    if (next1 > next2)
                    {
                        next2 = next1;
                        diff = YY[i - 1];
                    }
                    next1 = YY[i] != 0 ? 1 : 0;
                    current = YY[i];

                }

            }
            //in case reaches the last one
            if (next1 > next2) diff = YY[n - 1];
            return diff;
        }

        /// <summary>
        /// clean out the data to have an equal time step
        /// </summary>
        /// <param name="inX"></param>
        /// <param name="inY"></param>
        /// <param name="outX"></param>
        /// <param name="outY"></param>
        private void PreProcess(double[] inX, double[] inY, double peakperiod, int filtertype, out double[] outX, out double[] outY, out double timestep)
        {
            int n = inX.Length;
            timestep = GetTimeStep(inX);
            int i = -1; double x1, x2, y1, y2; int j = n, k = 0;
            double xnext;
            xnext = inX[0];
            outX = new double[n];
            outY = new double[n];
            // Throws if every value is -999, because Average is taken over an empty sequence.
            double yav = inY.Where(v => v != -999).Average();//clean the tidal data
            while (k < n)
            {
                //start fill the gap
                while (xnext <= inX[k])
                {
                    i++;
                    if (i >= j)
                    {
                        j = i + 1000;
                        ArrayResize.Resize1D(ref outX, j);
                        ArrayResize.Resize1D(ref outY, j);
                    }
                    outX[i] = xnext;
                    // Before the first input point the left neighbour is (0,0), but xnext starts
                    // at inX[0], so y2 is used there.
                    x1 = k > 0 ? inX[k - 1] : 0;
                    y1 = k > 0 ? (inY[k - 1] == -999 ? yav : inY[k - 1]) : 0;
                    x2 = inX[k];
                    y2 = inY[k] == -999 ? yav : inY[k];
                    outY[i] = xnext == x2 || x2 - x1 == 0 ? y2 : y1 + (y2 - y1) / (x2 - x1) * (xnext - x1);
                    xnext += timestep;
                }
                k++;
            }
            //still couldn't reach the last point
            if (i == n - 1) return;
            ArrayResize.Resize1D(ref outX, i + 1);
            ArrayResize.Resize1D(ref outY, i + 1);
        }
    }
}
