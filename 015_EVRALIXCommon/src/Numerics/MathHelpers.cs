/*
 * Small numeric helpers: inclusive range tests with the bounds in either order, tolerance
 * comparison, hypotenuse, and rounding to significant digits through a base-10 split.
 */
using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public static class MathHelpers
    {
        public static int MILLION = (1000 * 1000);
        public const double Rad2Deg = 180.0 / c.PI;

        public static bool IsBetween(this double x, double x1, double x2)
        {
            if (x1 < x2)
                return (x >= x1 && x <= x2);
            else
                return (x >= x2 && x <= x1);
        }
        public static bool IsBetween(this int x, int x1, int x2) => IsBetween((double)x, x1, x2);

        public static bool IsClose(double x1, double x2, double epsilon = 0.000001)
        {
            return c.Abs(x1 - x2) <= c.Abs(epsilon);
        }

        public static double HYPOT(double x, double y)
        {
            return c.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Rounds to prec decimals of the significand: 2567 with prec 1 gives 2.6·10³ = 2600.
        /// </summary>
        public static double Round(double value, int prec = 0)
        {
            double significand; int exponent;
            FloatingPower(value, 10.0, out significand, out exponent);

            return c.Round(significand, prec) * c.Pow(10.0, exponent);
        }

        /// <summary>
        /// Splits value into significand·10^exponent with the significand at most max. The value is
        /// scaled by 1e10, then divided by 10 until it fits. Example: 2500 with max 10 gives 2.5
        /// and 3.
        /// </summary>
        public static void FloatingPower(double value, double max, out double significand, out int exponent)
        {
            exponent = 10;
            significand = value * c.Pow(10.0, exponent);
            if (double.IsInfinity(significand))
                return;

            int mypow = 0;
            while (significand > max)
            {
                significand = significand * 0.1;
                ++mypow;
            }
            exponent = mypow - exponent;
        }
    }
}
