/*
 * Fits a least-squares straight line Y = slope·X + intercept with Pearson correlation. It also
 * returns the raw sums and extents it used, in one fixed-layout array.
 */
using System;
using System.Linq;

namespace EVRALIX.Common.Numerical
{
    public class Regression
    {
        /// <summary>
        /// Uses the shorter of the two arrays and returns null below two pairs.
        /// </summary>
        public static double[] Compute(double[] X, double[] Y)
        {
            int n = X.Length;
            if (n > Y.Length)
                n = Y.Length;
            if (n < 2)
                return null;

            double sumXY = 0;
            double sumX = 0, sumY = 0;
            double sumXX = 0, sumYY = 0;
            double minx = Double.MaxValue, maxx = Double.MinValue;
            double miny = Double.MaxValue, maxy = Double.MinValue;
            double xTmp, yTmp;

            for (int i = 0; i < n; i++)
            {
                sumX += X[i];
                sumY += Y[i];
                sumYY += Y[i] * Y[i];
                sumXX += X[i] * X[i];
                sumXY += (X[i] * Y[i]);

                if (minx > X[i]) minx = X[i];
                if (maxx < X[i]) maxx = X[i];
                if (miny > Y[i]) miny = Y[i];
                if (maxy < Y[i]) maxy = Y[i];
            }
            // xTmp and yTmp are n² times the variance, clamped at 0 against rounding. A zero
            // spread gives correlation 0, and zero X spread also gives slope 0.
            xTmp = Math.Max((n * sumXX) - (sumX * sumX), 0.0);
            yTmp = Math.Max((n * sumYY) - (sumY * sumY), 0.0);
            double sumTmp = (n * sumXY) - (sumX * sumY);
            double corrCoef = xTmp * yTmp;
            if (corrCoef != 0.0)
                corrCoef = sumTmp / (Math.Sqrt(corrCoef));

            double meanX = sumX / n;
            double meanY = sumY / n;
            double slope = (xTmp != 0.0) ? sumTmp / xTmp : 0.0;
            double intercept = meanY - (slope * meanX);

            // For X = {1, 2, 3} and Y = {2, 4, 6}: xTmp = 6, sumTmp = 12 and yTmp = 24, giving
            // slope 2, intercept 0 and correlation 12/√144 = 1.
            return new double[] { slope, intercept, corrCoef, (double)n,
                                  meanX, meanY, minx, miny, maxx, maxy, xTmp, yTmp, sumTmp };
            //             0       1           2            3       4     5      6     7     8     9    10   11    12
        }
    }
}
