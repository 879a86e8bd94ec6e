/*
 * Holds two one-variable solvers. Both leave every other entry of the argument array as given and
 * change only the chosen variable.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.Common.Numerical
{
    public class Solver
    {
        #region Main and test functions

        // Newton-Raphson gradient calculator
        public static int NewtonRaphson(Func<double[], double> function, Func<double[], double> derivative, ref double[] x,
                                        int idx = 0, double tol = 1e-9, int maxit = 50)
        {
            // idx = index to variable being solved for
            double f, fprime, step;

            // Each pass moves x[idx] by -f/f′ in place. It returns the pass number once both |f|
            // and the step are below tol, and -1 after maxit passes. The last step is applied even
            // on the pass that converges.
            for (int n = 0; n < maxit; n++)
            {
                f = function(x);
                fprime = derivative(x);

                step = (-f / fprime);
                x[idx] += step;

                if ((Math.Abs(f) < tol) && (Math.Abs(step) < tol))
                    return n;
            }
            return -1;
        }

        /// <summary>
        /// Golden-section minimisation of function over [x_low, x_high], always called with {x,
        /// RHS}. It returns true with the x of the smallest value once the bracket is no wider than
        /// xtol. If Utilities.AskToESC returns true at the start of a pass, it returns false with
        /// NaN.
        /// </summary>
        public static bool GoldenSection(out double result, double x_low, double x_high, double RHS, Func<double[], double> function, double xtol = 1e-6)
        {
            // For 1D problems. For 2D it need to find the span of the array.
            double f, span;
            int test = 0, minPos = 0;
            double[] x = new double[4];     // x values at the golden section
            double[] fx = new double[4];    // Function value at the golden section

            x[0] = x_low;               // low
            fx[0] = function(new double[] { x[0], RHS });
            x[3] = x_high;              // high
            fx[3] = function(new double[] { x[3], RHS });

            // gr ≈ 0.382, so on [0, 1] the interior points sit at 0.382 and 0.618.
            double gr = (3.0 - Math.Sqrt(5.0)) / 2.0;

            int count = 0;
            bool bDone = false;
            while (!bDone)
            {
                if (Utilities.AskToESC("Grid Orthogonalization"))
                {
                    result = Double.NaN;
                    return false;
                }

                count++;
                span = x[3] - x[0];

                // Only the first pass evaluates both interior points. After that only the one
                // point that is not carried over from the previous bracket is evaluated.
                if ((count == 1) || (test == 1))
                {
                    x[1] = x[0] + (gr * span);
                    fx[1] = function(new double[] { x[1], RHS });
                }
                if ((count == 1) || (test == 2))
                {
                    x[2] = x[3] - (gr * span);
                    fx[2] = function(new double[] { x[2], RHS });
                }
                minPos = 0;
                f = fx[0];

                // Picks the lowest of the four values; on ties the earlier position wins.
                for (int i = 1; i < 4; i++)
                {
                    if (f > fx[i])
                    {
                        minPos = i;
                        f = fx[i];
                        result = x[minPos];
                    }
                }

                if (span <= xtol)
                {
                    bDone = true;
                }
                else if (minPos == 0 || minPos == 1)
                {
                    // The minimum is in the low part, so the high end moves in to the old x[2] and
                    // the old x[1] becomes the new x[2]. By the golden ratio it already sits at
                    // 0.618 of the new span.
                    test = 1;
                    x[3] = x[2];
                    fx[3] = fx[2];
                    x[2] = x[1];
                    fx[2] = fx[1];
                }
                else if (minPos == 2 || minPos == 3)
                {
                    // The mirror case: the low end moves up to x[1], and the old x[2] becomes the
                    // new x[1].
                    test = 2;
                    x[0] = x[1];
                    fx[0] = fx[1];
                    x[1] = x[2];
                    fx[1] = fx[2];
                }

            }

            result = x[minPos];
            return true;
        }

        #endregion
    }
}
