/*
 * Linear interpolation helpers: one looks up a value in paired X/Y arrays, with clamping or
 * extrapolation at the ends and an invalid marker; the other interpolates between two given
 * points.
 */
using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public static class Interpolation1D
    {
        /// <summary>
        /// nPoints is the index of the last point, not the count, so both arrays need nPoints+1
        /// entries. iTmp, when in 0..nPoints, is the segment where the search starts. Only
        /// increasing X is interpolated; decreasing X returns invalid apart from the clamped ends.
        /// Example: X 0,10,20, Y 1,3,5, nPoints 2 and XVal 15 stop at segment 1 and give 3 + 2·0.5
        /// = 4.
        /// </summary>
        public static double Interpolate_Array_DS(double XVal, double[] XArray, double[] YArray, int nPoints, int iTmp, bool bFlat, float invalid = -999f)
        {
            int i = 0;
            double X;
            int screen;
            bool bIncreasing = false;

            if (nPoints == 0) return 0.0;
            if (nPoints == 1)
            {
                iTmp = 0;
                return YArray[0];
            }

            if (iTmp >= 0 && iTmp <= nPoints)
                screen = iTmp;
            else
                screen = 0;
            // Direction is judged only from the first and last X.
            if (XArray[0] > XArray[nPoints])
                bIncreasing = false;
            else
                bIncreasing = true;

            if (!bFlat)
            {
                if (bIncreasing)
                {
                    if (XVal <= XArray[0])
                    {
                        iTmp = 1;
                        return YArray[0];
                    }
                    else if (XVal >= XArray[nPoints])
                    {
                        iTmp = nPoints;
                        return YArray[nPoints];
                    }
                }
                else
                {
                    if (XVal <= XArray[nPoints])
                    {
                        iTmp = 1;
                        return YArray[nPoints];
                    }
                    else if (XVal >= XArray[0])
                    {
                        iTmp = nPoints;
                        return YArray[0];
                    }
                }
            }

            if (bIncreasing == true)
            {
                for (i = screen; i <= nPoints - 1; i++)
                {
                    X = XArray[i + 1] - XArray[i];
                    // Zero-width segments are skipped, so the fraction never divides by zero.
                    if (XArray[i + 1] >= XVal && X != 0)
                    {
                        X = (XVal - XArray[i]) / X;
                        // An invalid left end makes the result invalid. An invalid right end
                        // returns the left value without interpolating.
                        if (YArray[i] == invalid)
                            return invalid;
                        else if (YArray[i + 1] == invalid)
                            return YArray[i];
                        return YArray[i] + (YArray[i + 1] - YArray[i]) * X;
                    }
                }

                // Reached when no segment from screen onward bracketed XVal. Beyond the last X
                // this extrapolates along the final segment, which happens only with bFlat true,
                // because otherwise the value was clamped above.
                if (i >= nPoints)
                {
                    if (XVal > XArray[nPoints])
                    {
                        if (YArray[nPoints] == invalid)
                            return invalid;
                        else if (YArray[nPoints - 1] == invalid)
                            return YArray[nPoints];
                        return Interpolate_Linear(XVal, XArray[nPoints - 1], YArray[nPoints - 1],
                            XArray[nPoints], YArray[nPoints]);
                    }
                    else if (XVal < XArray[nPoints])
                    {
                        i = nPoints - 1;
                        X = XArray[nPoints] - XArray[i];
                        X = (XVal - XArray[i]) / X;
                        if (YArray[nPoints] == invalid)
                            return invalid;
                        else if (YArray[nPoints - 1] == invalid)
                            return YArray[nPoints];
                        return YArray[i] + (YArray[nPoints] - YArray[i]) * X;
                    }
                    else
                    {
                        if (YArray[1] == invalid)
                            return invalid;
                        else if (YArray[2] == invalid)
                            return YArray[1];
                        return Interpolate_Linear(XVal, XArray[1], YArray[1], XArray[2], YArray[2]);
                    }
                }
            }

            return invalid;
        }

        /// <summary>
        /// Returns y1 when the two X values are within 1e-6, avoiding division by a near-zero
        /// width. Otherwise an XVal outside x1..x2 extrapolates along the line.
        /// </summary>
        public static double Interpolate_Linear(double XVal, double x1, double y1, double x2, double y2)
        {
            double X = 0.0;
            if (c.Abs(x2 - x1) > 1e-06)
            {
                X = (XVal - x1) / (x2 - x1);
                return y1 + (y2 - y1) * X;
            }

                return y1;
        }
    }
}
