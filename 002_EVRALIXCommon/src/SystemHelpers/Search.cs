/*
 * Nearest-index lookup in a sorted array of doubles, using recursive bisection.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public class Search
    {
        private static double goldenRatio = (1.0 + Math.Sqrt(5.0)) / 2.0;
        public static string strSearch = "";
        public static string strReplace = "";

        /// <summary>
        /// Expects values sorted ascending and non-empty, and returns the index of the closest
        /// element. Example with {0,10,20,30} and 12: (0,3) gives mid 1, and 12&gt;10 so it goes to
        /// (1,3). Mid 2, and 12&lt;20, so it goes to (1,2). The range is now adjacent, and |12-10|
        /// &lt; |12-20|, so the result is 1.
        /// </summary>
        public static int IndexSearchBiSection(double[] values, double value, int i1 = 0, int i2 = 0)
        {

            // An i2 of 0 means "search to the end", so a caller cannot limit the range to end at
            // index 0.
            if (i2 == 0) i2 = values.Length - 1;
            if (value < values[i1]) return i1;
            if (value > values[i2]) return i2;

            int i = (i1 + i2) / 2;
            double y = values[i];
            if (i2 - i1 < 2)
            {
                if (Math.Abs(value - values[i1]) < Math.Abs(value - values[i2]))
                    return i1;
                else
                    return i2;
            }
            if (value > y) return IndexSearchBiSection(values, value, i, i2);
            return IndexSearchBiSection(values, value, i1, i);

        }

    }
}
