/*
 * Fills a rows-by-cols jagged array with uniform doubles from minValue up to, but excluding,
 * maxValue.
 */
using System;

namespace EVRALIX.Common.SystemHelpers
{
    public class RandomGenerator
    {
        public static double[][] GenerateRandomDoubleJaggedArray(int rows, int cols, double minValue = 0.0, double maxValue = 100.0)
        {
            // A new Random is created on each call. With the defaults, a NextDouble of 0.25
            // becomes 0.25 * 100 + 0 = 25.
            Random random = new Random();
            double[][] jaggedArray = new double[rows][];

            for (int i = 0; i < rows; i++)
            {
                jaggedArray[i] = new double[cols];
                for (int j = 0; j < cols; j++)
                {
                    // Generate a random double in the range [minValue, maxValue)
                    jaggedArray[i][j] = random.NextDouble() * (maxValue - minValue) + minValue;
                }
            }

            return jaggedArray;
        }
    }
}
