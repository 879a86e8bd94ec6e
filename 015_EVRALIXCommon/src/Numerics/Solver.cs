/*
 * Newton–Raphson root finding on one entry of a parameter vector.
 */
using System;
using c = System.Math;

namespace EVRALIX.Common.Numerics
{
    public class Solver
    {
        /// <summary>
        /// Each iteration applies the step −f/f′ to x[idx], including the converging one. Returns
        /// that iteration's index, or −1 after maxit.
        /// </summary>
        public static int NewtonRaphson(Func<double[], double> function, Func<double[], double> derivative, ref double[] x, int idx = 0, double tol = 1e-09, int maxit = 50)
        {
            for (int it = 0; it < maxit; ++it)
            {
                double delta = 0;
                var f = function(x);
                var deriv = derivative(x);
                delta = -f / deriv;
                x[idx] += delta;
                if (c.Abs(f) < tol && c.Abs(delta) < tol)
                    return it;
            }
            return -1;
        }
    }
}
