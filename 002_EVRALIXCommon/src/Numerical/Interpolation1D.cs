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
            int seg = 0;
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
                seg = xval < x[0] ? 0 : n - 2;
                for (int i = 0; i < n - 1; i++)
                {
                    if (xval >= x[i] && xval <= x[i + 1])
                    {
                        seg = i;
                        break;
                    }
                }
                float dx = x[seg + 1] - x[seg];
                float frac;
                if (Math.Abs(dx) > 1E-09)
                {
                    frac = (xval - x[seg]) / dx;
                }
                else
                {
                    // Coincident x values average the two y values.
                    frac = 0.5f;
                }
                return y[seg] + frac * (y[seg + 1] - y[seg]);
            }
        }
    }
}
