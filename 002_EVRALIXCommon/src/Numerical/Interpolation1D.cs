using System;

namespace EVRALIX.Common.Numerical
{
    public class Interpolation1D
    {
        /// <summary>
        /// x must be ascending. If extra is set, values below the range extrapolate from the first
        /// segment and values above it from the last segment.
        /// </summary>
        public static float Interpolate(float[] x, float[] y, float xval, bool extra)
        {
            int num = 0;
            int n = x.Length;
            if (xval < x[0] && !extra)
            {
                return float.NaN;
            }
            else if (xval > x[n - 1] && !extra)
            {
                return float.NaN;
            }
            else
            {
                num = xval < x[0] ? 0 : n - 2;
                for (int i = 0; i < n - 1; i++)
                {
                    if (xval >= x[i] && xval <= x[i + 1])
                    {
                        num = i;
                        break;
                    }
                }
                float num2 = x[num + 1] - x[num];
                float num3;
                if (Math.Abs(num2) > 1E-09)
                {
                    num3 = (xval - x[num]) / num2;
                }
                else
                {
                    // Coincident x values average the two y values.
                    num3 = 0.5f;
                }
                return y[num] + num3 * (y[num + 1] - y[num]);
            }
        }
    }
}
