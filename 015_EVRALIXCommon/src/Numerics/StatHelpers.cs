/*
 * Descriptive statistics over the first n entries of plain arrays: mean and sample deviation
 * skipping an invalid marker, median, a box-plot summary built from three median calls,
 * interpolated percentile and standard error, plus an in-place weighted moving average.
 */
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public static class StatHelpers
    {
        /// <summary>
        /// Single-pass sums give the variance as (Σx² − (Σx)²/k)/(k−1) over the k values not equal
        /// to invalid, and xAvg becomes their mean. Returns invalid when no value is valid or the
        /// sum of squares is not positive, as for constant data.
        /// </summary>
        public static double Stat_StdDev_S(double[] x, int npts, double invalid, ref double xAvg)
        {
            double sum = 0.0;
            double sum2 = 0.0;
            double ss = 0.0;
            int npt = 0;
            int ivalids = 0;

            npt = 0; ivalids = 0;
            while (npt < npts)
            {
                if (x[npt] != invalid)
                {
                    ivalids++;
                    sum2 += x[npt] * x[npt];
                    sum += x[npt];
                }
                npt++;
            }

            if (ivalids < 1)
            {
                xAvg = invalid;
                return invalid;
            }
            ss = sum2 - sum * sum / ivalids;

            xAvg = sum / ivalids;
            if (ss > 0)
            {
                if (ivalids > 1)
                    return c.Sqrt(ss / (ivalids - 1));
                else
                    return c.Sqrt(ss);
            }
            return invalid;
        }

        /// <summary>
        /// Expects sorted data unless bSortIt is set, which sorts a copy and leaves the caller's
        /// array alone. iMedianPt is nPts/2: 4 points average x[2] and x[3], 5 points return x[3],
        /// and 1 point returns x[0].
        /// </summary>
        public static double Stat_MedianS(double[] x, int nPts, ref int iMedianPt, bool bSortIt = false)
        {
            if (nPts < 1)
                return 0.0;

            if (bSortIt)
            {
                List<double> sorted = x.ToList();
                sorted.Sort();
                x = sorted.ToArray();
            }

            iMedianPt = nPts / 2;
            if ((iMedianPt + 1) >= nPts)
                return x[iMedianPt];
            if (2 * iMedianPt == nPts)
                return 0.5 * (x[iMedianPt] + x[iMedianPt + 1]);
            return x[iMedianPt + 1];
        }

        /// <summary>
        /// Fills Stats with min, lower middle, median, upper middle and max. The median's split
        /// index divides the data: the lower value is the median of the entries before it, and the
        /// upper one the median of the entries from it onward, copied into UpperArray from index 1.
        /// </summary>
        public static void Stat_BoxWhsk(double[] XArray, int nPts, ref double[] Stats, bool bSort = false)
        {
            int n, j;
            int iLowerCutPoint = 0;
            int iQuartPt = 0;
            double[] UpperArray = null;
            List<double> XList = new List<double>(XArray);

            if (bSort)
            {
                XList.Sort();
                XArray = XList.ToArray();
            }
            Stats = new double[5];
            if (nPts < 1)
                return;

            Stats[2] = Stat_MedianS(XArray, nPts, ref iLowerCutPoint, false);
            Stats[1] = Stat_MedianS(XArray, iLowerCutPoint, ref iQuartPt, false);
            Stats[0] = XArray[0];
            Stats[4] = XArray[nPts - 1];
            ArrayResize.Resize1D(ref UpperArray, (nPts - iLowerCutPoint + 1));
            j = 0;
            for (n = iLowerCutPoint; n < nPts; n++)
            {
                j++;
                UpperArray[j] = XArray[n];
            }
            Stats[3] = Stat_MedianS(UpperArray, j, ref iLowerCutPoint, false);
        }



        /// <summary>
        /// The target position is Pct·(nPts+1), rounded to j by Convert.ToInt32 (halves go to
        /// even). The remainder, possibly negative, interpolates toward a neighbour. Example: nPts
        /// 9 and Pct 0.25 give 2.5, j 2, and FX[2] + 0.5·(FX[3] − FX[2]).
        /// </summary>
        public static double Stat_GetPCT(int nPts, float Pct, double[] FX, bool bSortIt = false)
        {
            if (nPts < 0 || Pct >= 1f || Pct <= 0f)
                return -999.0;
            if (nPts == 0)
                return FX[0];
            if (bSortIt)
            {
                List<double> XList = new List<double>(FX);
                XList.Sort();
                FX = XList.ToArray();
            }

            float aa = Pct * (1 + nPts);
            float temp;
            int j = Convert.ToInt32(aa);
            temp = aa - j;
            if (j < nPts)
            {
                if (j == 1)
                    return FX[j] + temp * (FX[j + 1] - FX[j]);
                else if (temp < 0)
                    return FX[j] + temp * (FX[j] - FX[j - 1]);
                else
                    return FX[j] + temp * (FX[j + 1] - FX[j]);
            }

            return FX[nPts];
        }

        public static double Stat_StdErr(double StdDev, int n)
        {
            if (n > 0)
                return StdDev / c.Sqrt(n);
            return double.MaxValue;
        }

        /// <summary>
        /// A mystery function - effect of weight & nUD.  Calls of this function should 
        /// hopefully only be =1 (no effect) or weigh values > 1, but never 0 (which is
        /// an error)
        /// </summary>
        /// <param name="inData"></param>
        /// <param name="nNpts"></param>
        /// <param name="sWeight"></param>
        /// <param name="nUD"></param>
        public static void Smooth_S(float[] inData, int nNpts, double sWeight, int nUD)
        {
            // The window is 2·nUD+1 wide, with centre weight 1 and outer weights shrinking by
            // Wval/nUD toward each edge. The weighted sum is divided by sWeight. Example: nUD 1
            // and sWeight 3 give weights 1,1,1, a three-point mean.
            if (sWeight < 1.01 || nUD < 1)
                return;

            double Wval, Yin;
            int i, jj, j;
            double[] wts = new double[2 * nUD + 1];
            double[] TempSeries;

            wts[nUD] = 1.0;
            Wval = (sWeight - 1.0) / 2.0;
            if (nUD == 1)
            {
                wts[nUD * 2] = Wval / nUD;
                wts[0] = wts[nUD * 2];
            }
            else
            {
                wts[nUD * 2] = Wval / nUD;
                wts[0] = wts[nUD * 2];
                for (j = 2 * nUD - 1; j > nUD; j--)
                {
                    wts[j] = wts[j + 1] + Wval / nUD;
                    wts[2 * nUD - j] = wts[j];
                }
            }

            // Neighbours are read from this copy, so values already smoothed do not feed later
            // points. Index 0 is not copied, but the window never reaches it. The first 2·nUD+1
            // and the last nUD points stay unchanged.
            TempSeries = new double[nNpts];
            for (i = 1; i < nNpts; i++)
            {
                TempSeries[i] = inData[i];
            }

            for (i = 2 * nUD + 1; i < nNpts - nUD; i++)
            {
                Yin = 0.0;
                jj = 0;
                for (j = i - nUD; j <= i + nUD; j++)
                {
                    Yin += wts[jj] * TempSeries[j];
                    jj++;
                }
                inData[i] = (float)(Yin / sWeight);
            }
        }
    }
}
