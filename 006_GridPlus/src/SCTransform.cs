/*
 * Computes a Schwarz-Christoffel style map between points w near the unit disk and points z, in
 * both directions. sc_create builds one Gauss-Jacobi quadrature rule for each vertex, plus a plain
 * rule, using classic, imtql2 and dgamma. sc_w2z integrates the product integrand sc_prod from a
 * base point to w, in steps no longer than the distance to the nearest prevertex, and scales the
 * result by B. sc_z2w inverts the map by secant iteration on sc_w2z and falls back to
 * ComplexODE.zode with the right-hand side f. The SCTransform instance is shared state: sc_create
 * must build its rules before any map call, and sc_integrate_ writes its singular flag.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Numerics;
using System.Windows.Forms;

namespace GridPlus
{
    public class SCTransform
    {
        //*========================================================
        //* Struct holds SC transform
        //========================================================*/
        public int n; // Number of polygon edges

        public int nq; // Number of quadrature points

        public double[] betas; // Turning angles/pi

        /// <summary>
        /// Rows 0..n-1 hold the rule for the vertex with the same index, and row n holds the rule
        /// sc_sum uses for steps that start at no vertex.
        /// </summary>
        public double[][] nodes; // Gauss-Jacobi quadrature nodes for integral transforms

        public double[][] weights; // Corresponding Gauss-Jacobi quadrature weights

        /// <summary>
        /// Scratch array for the off-diagonal of the Jacobi matrix; each gaussj call overwrites it,
        /// so one array serves every row.
        /// </summary>
        public double[] work; // work array

        /// <summary>
        /// Set to 1 by sc_integrate_ when a step starts exactly on another prevertex; nothing in
        /// this file sets it back to 0.
        /// </summary>
        public int singular; // test for singular integral

        /// <summary>
        /// These limits are static and mutable, so changing one affects every transform; sc_z2w and
        /// sc_integrate read them.
        /// </summary>
        public static int NEWTON_NITER_MAX = 20;
        public static int INTEGRATION_NINT_MAX = 1000;
        public static double WABS_OK_MAX = 1.1;
        public static double WABS_NEWTON_MAX = 2;
        public static Complex ZZERO = new Complex(0, 0);

        /*===================================================================*/

        /*==============================================================*/
        /* Interpret input parameters and configure Schwarz-Christoffel */
        /* transformation.
        */
        public static SCTransform sc_create(int n, int nq, double[] betas)
        {
            SCTransform scp = null;

            // Callers must check for null: no transform is built when there are no quadrature
            // points.
            if (nq <= 0) return scp; // If no points, no values to return
            scp = new SCTransform();
            scp.n = n;
            scp.nq = nq;
            // Stores the caller's array reference, so later edits to that array change the
            // integrand; it must hold at least n entries.
            scp.betas = betas;

            // allocate nodes, weights and work array
            scp.nodes = new double[n + 1][];
            scp.weights = new double[n + 1][];
            scp.work = new double[nq];
            scp.singular = 0; // not singular by default

            Array.Clear(scp.work, 0, nq);
            for (int i = 0; i <= n; i++)
            {
                scp.nodes[i] = new double[nq];
                scp.weights[i] = new double[nq];
                Array.Clear(scp.nodes[i], 0, nq);
                Array.Clear(scp.weights[i], 0, nq);
            }

            // interior nodes and weights
            for (int i = 0; i < n; i++)
            {
                // Vertices with beta <= -1 keep all-zero nodes and weights, because the weight
                // (1+x)^beta can't be integrated there; a step starting at such a vertex would sum
                // to zero.
                if (betas[i] > -1)
                {
                    if (betas[i] == 0) {
                        Eigenvalue.gaussj(nq, 0, betas[i], scp.work, ref scp.nodes[i], ref scp.weights[i]);
                    }
                    else
                    {
                        SCTransform.gaussj(nq, 0, betas[i], ref scp.work, ref scp.nodes[i], ref scp.weights[i]);
                    }
                }
            }

            //last integration points (0,0)
            Eigenvalue.gaussj(nq, 0, 0, scp.work, ref scp.nodes[n], ref scp.weights[n]);

            return scp;
        }

        /**********************************************************************/
        private static void gaussj(int n, double alpha, double beta, ref double[] b, ref double[] t, ref double[] w)
        {
            // Golub-Welsch method: classic fills t with the diagonal and b with the off-diagonal
            // of the Jacobi matrix and returns the total weight mass.
            double muzero = classic(n, alpha, beta, ref b, ref t);

            // w arrives cleared, so it starts as the unit vector e0; imtql2 rotates it into the
            // first components of the eigenvectors, and each weight is muzero times that component
            // squared.
            w[0] = 1.0;

            imtql2(n, ref t, ref b, ref w);

            for (int i = 0; i < n; i++)
                w[i] = muzero * w[i] * w[i];
        }

        /// <summary>
        /// Recurrence coefficients for the weight (1-x)^alpha (1+x)^beta on [-1,1]. For example,
        /// alpha=beta=0 gives muzero = 2*Γ(1)*Γ(1)/Γ(2) = 2, a[0]=0 and b[0]=sqrt(4/3/4)=sqrt(1/3),
        /// the Legendre case.
        /// </summary>
        public static double classic(int n, double alpha, double beta, ref double[] b, ref double[] a)
        {
            int N = n;
            N--;

            double abi = alpha + beta;
            double abi2 = abi + 2.0;
            double a2b2, m;

            double a2b2c = Math.Pow(2, (abi + 1)) * dgamma(alpha + 1.0);
            a2b2c *= dgamma(beta + 1.0) / dgamma(abi + 2.0);

            a2b2 = beta * beta - alpha * alpha;
            a[0] = (beta - alpha) / abi2;
            b[0] = Math.Sqrt(4.0 * (alpha + 1.0) * (beta + 1.0) / (abi + 3.0) / abi2 / abi2);

            // Rows 1..N-1 use m=i+1, so abi2 = alpha+beta+2i+2 and abi2-2 = alpha+beta+2i, the two
            // factors of the diagonal formula's denominator.
            for (int i = 1; i < N; i++)
            {
                int I = i;
                m = I + 1.0;

                abi2 = abi + 2 * m;
                a[I] = a2b2 / (abi2 - 2.0) / abi2;
                b[I] = Math.Sqrt(4.0 * m * (alpha + m) * (beta + m) * (abi + m) / ((abi2 * abi2 - 1.0) * abi2 * abi2));
            }

            abi2 = abi + 2.0 * N + 2.0;
            a[N] = a2b2 / (abi2 - 2.0) / abi2;
            // The last off-diagonal is zeroed so the matrix is exactly n by n.
            b[N] = 0.0;

            return a2b2c;
        }

        /// <summary>
        /// Implicit QL iteration with shifts on a symmetric tridiagonal matrix: d becomes the
        /// eigenvalues, e is destroyed, and z receives the same rotations as the eigenvectors.
        /// </summary>
        private static void imtql2(int n, ref double[] d, ref double[] e, ref double[] z)
        {

            int nm1 = n - 1;

            if (n <= 1) return;

            // The zero at the end makes the split search below always stop at nm1 at the latest.
            e[nm1] = 0;

            double p, f;

            for (int l = 0; l < n; l++)
            {
                int iterv = 0;

                int m;
                do
                {
                    for (m = l; m < nm1; m++)
                    {
                        // An off-diagonal entry that is tiny relative to its two neighbouring
                        // diagonal entries splits the matrix, and the block starting at l is then
                        // treated alone.
                        if (Math.Abs(e[m]) < ComplexODE.UROUND * (Math.Abs(d[m]) + Math.Abs(d[m + 1])))
                        {
                            break;
                        }
                    }

                    p = d[l];
                    if (m == l)
                    {
                        break;
                    }

                    // After 30 sweeps the current eigenvalue is left as it is and the loop moves
                    // on to the next l, after printing a message.
                    if (iterv >= 30)
                    {
                        Console.WriteLine("error: imtql2(): number of iterations > 30");
                        break;
                    }
                    iterv++;

                    double g = (d[l + 1] - p) / e[l] / 2.0;
                    double r = Math.Sqrt(g * g + 1);
                    g = d[m] - p + e[l] / (g + Math.Abs(r) * Math.Sign(g));
                    double s = 1.0;
                    double c = 1.0;
                    p = 0;

                    for (int k = m - 1; k >= l; k--)
                    {
                        f = s * e[k];
                        double b = c * e[k];

                        // Each Givens rotation divides by the larger of f and g, so r =
                        // sqrt(ratio^2+1) can't overflow.
                        if (Math.Abs(f) >= Math.Abs(g))
                        {
                            c = g / f;
                            r = Math.Sqrt(c * c + 1.0);
                            e[k + 1] = f * r;
                            s = 1.0 / r;
                            c *= s;
                        }
                        else
                        {
                            s = f / g;
                            r = Math.Sqrt(s * s + 1);
                            e[k + 1] = g * r;
                            c = 1 / r;
                            s *= c;
                        }

                        g = d[k + 1] - p;
                        r = (d[k] - g) * s + 2.0 * c * b;
                        p = s * r;
                        d[k + 1] = g + p;
                        g = c * r - b;
                        f = z[k + 1];
                        z[k + 1] = s * z[k] + c * f;
                        z[k] = c * z[k] - s * f;
                    }
                    d[l] = d[l] - p;
                    e[l] = g;
                    e[m] = 0;

                }
                while ((m - l) != 0);
            }

            // Selection sort into ascending eigenvalue order, swapping z along with d so each
            // weight stays with its node.
            for (int i = 0; i < nm1; i++)
            {
                int k = i;
                p = d[i];

                for (int j = i + 1; j < n; j++)
                {
                    if (d[j] >= p)
                        continue;

                    k = j;
                    p = d[j];
                }

                if (k == i)
                    continue;

                d[k] = d[i];
                d[i] = p;
                p = z[i];
                z[i] = z[k];
                z[k] = p;
            }
        }

        public static double dgamma(double x)
        {
            double[] g = { 1.0,
                         0.5772156649015329,
                        -0.6558780715202538,
                        -0.0420026350340952,
                         0.1665386113822915,
                        -0.0421977345555443,
                        -0.009621971527877,
                         0.007218943246663,
                        -0.0011651675918591,
                        -0.0002152416741149,
                         0.0001280502823882,
                        -2.01348547807E-05,
                        -1.2504934821E-06,
                         1.133027232E-06,
                        -2.056338417E-07,
                         6.116095E-09,
                         5.0020075E-09,
                        -1.1812746E-09,
                         1.043427E-10,
                         7.7823E-12,
                        -3.6968E-12,
                         5.1E-13,
                        -2.06E-14,
                        -5.4E-15,
                         1.4E-15,
                         1E-16 };

            double S = 1.0, T;
            double R = x;

            // Moves R into [0.5,1.5] with Γ(x)=(x-1)Γ(x-1). For example, x=3.2 gives R=2.2 and
            // S=2.2, then R=1.2 and S=2.64, so the result is 2.64/sum.
            while (R > 1.5)
            {
                R -= 1;
                S *= R;
            }

            // For 0 or a negative integer, R reaches 0 and S becomes infinite.
            while (R < 0.5)
            {
                S /= R;
                R += 1;
            }

            // The table is evaluated by Horner's rule, and R times the polynomial divides S, so
            // that product serves as the reciprocal of the reduced value.
            double sum = g[25];

            for (int i = 0; i < 25; i++)
                sum = R * sum + g[24 - i];
            sum *= R;
            T = S / sum;

            return T;
        }

        //*===================================================================*/
        /// <summary>
        ///  Compute Z image of an input W value
        /// </summary>
        public static Complex sc_w2z(SCTransform sc, Complex w, int k, Complex w0, Complex z0, int k0, Complex B,
            Complex[] wi)
        {
            // k and k0 name the vertex that w or w0 sits on, or -1 for none; they select the
            // Jacobi rule for the step leaving that end.
            return z0 + B * sc_integrate(sc, w, k, w0, k0, wi);
        }

        /// <summary>
        /// Perform integral component of Schwarz-Christoffel transform.
        /// Fixed number of iterations or fixed maximum step size could be used
        /// instead of infinite loops checking path truncation error, but this would
        /// limit performance of the routirie for some geometries.
        /// </summary>
        private static Complex sc_integrate(SCTransform sc, Complex w0, int i0, Complex w1, int i1, Complex[] w)
        {
            Complex w2 = (w0 + w1) / 2;

            if (Complex.Abs(w0) > WABS_OK_MAX || Complex.Abs(w1) > WABS_OK_MAX)
            {
                Console.WriteLine("error: sc_integrate(): w outside unit disk");
                return ZZERO; // In most cases this will result in error
            }

            // Equal endpoints return zero before sc_integrate_ would divide by their zero
            // distance.
            if (Complex.Abs(w0 - w1) == 0)
            {
                return ZZERO;
            }
            // Splits at the midpoint so each half starts at an endpoint that may be a singular
            // vertex. The result is the integral from w1 to w2 minus the integral from w0 to w2,
            // which is the integral from w1 to w0; sc_w2z passes the target as w0 and the base as
            // w1.
            return sc_integrate_(sc, w1, w2, i1, w) - sc_integrate_(sc, w0, w2, i0, w);
        }

        private static Complex sc_integrate_(SCTransform sc, Complex z0, Complex z1, int i0, Complex[] w)
        {
            Complex sum;
            int ctr = 0;

            // The first step covers the fraction mod of the segment, capped at the distance to the
            // nearest other prevertex. For example, a distance of 0.2 on a segment of length 0.5
            // gives mod=0.4.
            double mod = Math.Min(1, dist(z0, i0, sc.n, w) / Complex.Abs(z0 - z1));
            if (mod == 0)
            {
                sc.singular = (1);
            }

            Complex z = z0 + mod * (z1 - z0);
            sum = sc_sum(sc, z0, z, i0, w);

            // Later steps exclude no vertex and use the plain rule. Each step stops short of the
            // nearest prevertex, and after INTEGRATION_NINT_MAX steps the partial sum is returned.
            while (mod != 1)
            {
                if (ctr == INTEGRATION_NINT_MAX)
                {
                    break;
                }
                mod = Math.Min(1, dist(z, -1, sc.n, w) / Complex.Abs(z - z1));
                Complex et = z + mod * (z1 - z);
                sum += sc_sum(sc, z, et, -1, w);
                z = et;
                ctr++;

            }
            return sum;
        }

        private static double dist(Complex z0, int i0, int n, Complex[] w)
        {
            // Returns double.MaxValue when there is no vertex to compare, which makes mod equal 1
            // and finishes in one step.
            double mod, r = double.MaxValue;

            for (int i = 0; i < n; i++)
            {
                if (i == i0)
                {
                    continue;
                }

                mod = Math.Min(r, Complex.Abs(z0 - w[i]));
                if (mod < r)
                {
                    r = mod;
                }
            }
            return r;
        }

        private static Complex sc_sum(SCTransform sc, Complex z0, Complex z1,
          int i0, Complex[] w)
        {
            Complex sum;

            // Maps a node x in [-1,1] to t + z*x, so x=-1 lands on z0 and the sum is scaled by the
            // half-length z.
            Complex z = (z1 - z0) / 2;
            Complex t = (z1 + z0) / 2;

            int nq = sc.nq;
            // When i0 is -1 the step uses row n, the plain rule built with both exponents 0.
            int i = i0 < 0 ? sc.n : i0;
            double[] nodes = sc.nodes[i];
            double[] weights = sc.weights[i];

            sum = new Complex();

            for (int j = 0; j < nq; j++)
            {
                sum += weights[j] * sc_prod(sc, t + z * nodes[j], i0, w);
            }

            sum *= z;

            if (Complex.Abs(z) != 0)
            {
                if (i0 >= 0)
                {
                    // For a step leaving vertex i0, sc_prod drops that factor's modulus. The
                    // Jacobi weight (1+x)^beta restores it, and |z|^beta rescales it from [-1,1]
                    // to the segment length; the nonzero check avoids Pow(0, negative).
                    sum *= Math.Pow(Complex.Abs(z), sc.betas[i]);
                }
            }
            return sum;
        }

        /// <summary>
        /// Returns exp(sum of beta_i*Log(1 - w/ws_i)) using principal logarithms; vertices with
        /// zero beta contribute a factor of 1. At w=0 every factor is 1, so the integrand is 1.
        /// </summary>
        private static Complex sc_prod(SCTransform sc, Complex w, int k, Complex[] ws)
        {
            int n = sc.n;
            double[] b = sc.betas;
            Complex c = 0;

            for (int i = 0; i < n; i++)
            {
                if (b[i] != (0))
                {
                    Complex t = 1 - (w / ws[i]);
                    if (i == k)
                    {
                        // Keeps only the phase of vertex k's factor, because sc_sum supplies its
                        // singular modulus.
                        t /= Complex.Abs(t);
                    }

                    c += (b[i] * Complex.Log(t));
                }
            }

            return Complex.Exp(c);
        }

        //*===================================================================*/
        /// <summary>
        /// Compute W image of an input Z value
        /// Preconditions: w values are located inside the unit disk
        /// </summary>
        public static Complex sc_z2w(SCTransform sc, Complex z, Complex z1, Complex w1, Complex z2, Complex w2,
            Complex z0, Complex w0, Complex B, Complex[] wi, double eps, out int status)
        {
            int round = 0, flag = 1;
            Complex wnext = w2;
            status = 0;
            double absw;

            // If the two starting w values already lie within eps of each other, the secant step
            // is skipped and the ODE path runs with status still 0.
            if (Complex.Abs(w1 - w2) > eps)
            {
                while (Complex.Abs(w1 - w2) > eps)
                {
                    // Secant step between (z1,w1) and (z2,w2). For example, z1=0, w1=0, z2=2,
                    // w2=0.4 and z=1 give wnext=0.4/2=0.2.
                    wnext = (w2 * (z - z1) - w1 * (z - z2)) / (z2 - z1);
                    absw = Complex.Abs(wnext);

                    // The iteration gives up if a step jumps beyond |w|=2 or the round limit is
                    // reached.
                    if (absw > WABS_NEWTON_MAX || round >= NEWTON_NITER_MAX)
                    {
                        flag = 0;
                        break;
                    }
                    if (absw > WABS_OK_MAX)
                    {
                        // A step landing between 1.1 and 2 is pulled back onto the unit circle,
                        // keeping sc_w2z within its accepted range.
                        wnext /= absw;
                    }
                    w1 = w2; z1 = z2;
                    w2 = wnext; z2 = sc_w2z(sc, wnext, -1, w0, z0, -1, B, wi);
                    round++;
                }

                if (Complex.Abs(wnext) > 1 + eps)
                    flag = 0;

                // Correct value is the latest Newton iteration OR latest Newton iteration
                // approximated on the straight line connecting two latest poins of z/w
                if (flag != 0)
                {
                    // One more secant step; it is returned only if it moves less than eps from w2.
                    wnext = (w2 * (z - z1) - w1 * (z - z2)) / (z2 - z1);
                    if (Complex.Abs(wnext - w2) < eps)
                    {
                        return wnext;
                    }
                    else
                    {
                        return w2;
                    }
                }
                else
                {
                    // Status 1 means the secant iteration failed and the ODE result follows;
                    // status 2 means the ODE also failed.
                    status = 1;
                }
            }

            // If Newton cannot find the value due to numerical instability 
            // use solution of second-order ODE.  
            // For function "f" right hand side of ODE is designed. 
            // Then initial conditions are set to pair (z0,w0) and ode is solved until z=z for z and w for w.
            // Even though we can hope to obtain convergence, we have to choose among two roots around pole.

            double h = 1.0;
            OdeStruct p = default(OdeStruct);
            p.sc = sc;
            // f divides by p.B, so p.B carries B divided by the offset z-z0.
            p.B = B / (z - z0);
            p.w = wi;
            // w0 is passed by reference and, on success, holds the image of z.
            int v = ComplexODE.zode(f, 1, z0, ref w0, z, ref h, eps / 10, p);

            if (v == 0)
            {
                status = 2;
                return new Complex(Double.NaN, Double.NaN);
            }
            else
            {
                // Results outside the disk are projected onto the unit circle.
                if (Complex.Abs(w0) > 1)
                {
                    w0 /= Complex.Abs(w0);
                }
                return w0;
            }
        }


        public static int sc_issingular(SCTransform sc)
        {
            return sc.singular;
        }

        /// <summary>
        /// This function encodes right hand side of ODE need to define
        /// inverse of Schwarc-Christoffel transform
        /// </summary>
        public static void f(Complex z, ref Complex[] f, ref Complex[] f1, object p)
        {
            OdeStruct str = (OdeStruct)p;

            int n = str.sc.n;

            double[] b = str.sc.betas;

            Complex[] w = str.w;
            Complex x = f[0];

            Complex t = 0;

            for (int i = 0; i < n; i++)
            {
                // same logic as in sc_prod()
                if (b[i] != 0)
                {
                    t += (b[i] * Complex.Log(1 - x / w[i]));
                }
            }
            f1[0] = Complex.Exp(-t) / str.B;
        }


    }
}
