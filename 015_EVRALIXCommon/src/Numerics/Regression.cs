/*
 * Ordinary least-squares fit of Y on X over the first min(len X, len Y) pairs, returned as 13
 * values: slope, intercept, correlation, count, means, minimums, maximums and the three n-scaled
 * sums. It returns null for fewer than two pairs.
 */
using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public class Regression
    {
        public static double[] Compute(double[] X, double[] Y)
        {
            int count = X.Length;
            if (count > Y.Length)
                count = Y.Length;
            if (count < 2)
                return null;

            double ySum, xSum, v1sums, v2sums, unCount;
            ySum = xSum = v1sums = v2sums = unCount = 0.0;

            double xMin = double.MaxValue;
            double xMax = double.MinValue;
            double yMin = double.MaxValue;
            double yMax = double.MinValue;

            for (int i = 0; i < count; ++i)
            {
                xSum += X[i];
                ySum += Y[i];
                v1sums += Y[i] * Y[i];
                v2sums += X[i] * X[i];
                unCount += X[i] * Y[i];
                if (xMin > X[i])
                    xMin = X[i];
                if (xMax < X[i])
                    xMax = X[i];
                if (yMin > Y[i])
                    yMin = Y[i];
                if (yMax < Y[i])
                    yMax = Y[i];
            }

            // The scaled variances are clamped at zero so rounding cannot give a negative under
            // the square root. If either is zero, correlation stays 0, and a zero X spread gives
            // slope 0. Example: X 1,2,3 and Y 2,4,6 give X2S 6, Y2S 24, CNS 12, slope 2, intercept
            // 0 and r 1.
            var X2S = c.Max(count * v2sums - xSum * xSum, (double)0);
            var Y2S = c.Max(count * v1sums - ySum * ySum, (double)0);
            var CNS = count * unCount - xSum * ySum;
            double correlationCoefficient = X2S * Y2S;
            if (correlationCoefficient != 0)
                correlationCoefficient = CNS / c.Sqrt(correlationCoefficient);

            var xMean = xSum / count;
            var yMean = ySum / count;

            double slope = (X2S != 0) ? (CNS / X2S) : 0;
            double yIntercept = yMean - (slope * xMean);

            double[] returnValues = new double[] { slope, yIntercept, correlationCoefficient, count,
                                                   xMean, yMean, xMin, yMin, xMax, yMax,
                                                   X2S, Y2S, CNS };

            return returnValues;
        }
    }
}
