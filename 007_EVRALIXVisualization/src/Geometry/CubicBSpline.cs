using System;

namespace EVRALIX.Visualization.Geometry;

/// <summary>
/// Uniform cubic B-spline fitting. Rows flagged as corners (and both ends of
/// an open chain) pin the control value to the data value; the other rows
/// are the collocation equations 1/6*x[i-1] + 2/3*x[i] + 1/6*x[i+1] = d[i].
/// Corners = default leaves only the ends of an open chain pinned.
/// <para>
/// Open solves return the control values padded with one reflected phantom
/// node at each end; periodic solves return the control values of the ring.
/// </para>
/// </summary>
public static class CubicBSpline
{
    /// <summary>Minimum point count for a spline (n >= 3).</summary>
    public const int MinimumPoints = 3;

    /// <summary>Span size that <see cref="SampleWeights"/> may fill.</summary>
    public const int MaxWeights = 6;

    const double OneSixth = 1.0 / 6.0;

    /// <summary>The cubic B-spline basis at distance t >= 0: 2/3 - t^2 + t^3/2
    /// on [0,1), (2-t)^3/6 on [1,2), zero from 2 on.</summary>
    public static double Basis(double t)
    {
        // Basis(0) = 2/3 and Basis(1) = 1/6, which are exactly the collocation weights used in the
        // solves below.
        if (t >= 2.0) return 0.0;
        if (t < 1.0) return (0.5 * t - 1.0) * t * t + 2.0 / 3.0;
        double a = 2.0 - t;
        return a * a * a * OneSixth;
    }

    /// <summary>Spline parameter for a relative position: factor times the
    /// point count (closed) or the point count minus one (open).</summary>
    public static double Parameter(double factor, int pointCount, bool periodic)
        => factor * (periodic ? pointCount : pointCount - 1);

    /// <summary>Evaluates the basis around parameter u; (index, weight) pairs are
    /// written into the spans, the return value is their count. Open chains
    /// skip indices outside [0, controlCount), closed chains wrap around.</summary>
    public static int SampleWeights(double u, int controlCount, bool periodic, Span<int> indices, Span<double> weights)
    {
        int count = 0;
        if (controlCount <= 0) return 0;
        // Six candidates, floor(u)-2 through floor(u)+3, fit MaxWeights. Candidate i sits at u =
        // i-1, matching the padded layout where entry 0 is the phantom. For u = 2.5, only i = 2..5
        // lie within distance 2, giving four weights.
        int upper = (int)Math.Floor(u);
        for (int i = upper - 2; i <= upper + 3; i++)
        {
            double w = Math.Abs(u - (i - 1));
            if (w >= 2.0) continue;
            int index;
            if (periodic)
            {
                // C# % keeps the sign of the dividend, so a negative remainder is shifted up: i =
                // 0 with 5 controls gives -1, which wraps to 4.
                index = (i - 1) % controlCount;
                if (index < 0) index += controlCount;
            }
            else
            {
                // Open chains use i directly as an index into the padded array, where entry 0 is
                // the phantom node.
                index = i;
                if (index < 0 || index >= controlCount) continue;
            }
            indices[count] = index;
            weights[count] = Basis(w);
            count++;
        }
        return count;
    }

    /// <summary>Solves the open system: both ends and flagged corners are
    /// pinned. Returns null for fewer than <see cref="MinimumPoints"/> values
    /// or a singular system, otherwise n + 2 values with the reflected phantom
    /// nodes at both ends.</summary>
    public static double[] SolveOpen(ReadOnlySpan<double> data, ReadOnlySpan<bool> corners = default)
    {
        int n = data.Length;
        if (n < MinimumPoints)
            return null; // open needs at least 3 points

        var a = new double[n];
        var b = new double[n];
        var c = new double[n];
        var r = new double[n];
        for (int i = 0; i < n; i++)
        {
            // The uint cast also rejects indices beyond a shorter corners span, so the default
            // span pins only the two ends. The ends are pinned whatever the flags say.
            bool corner = i == 0 || i == n - 1 || (uint)i < (uint)corners.Length && corners.At(i);
            // Every row is diagonally dominant: 2/3 against 1/6 + 1/6, or 1 against 0. The Thomas
            // solve therefore does not meet a zero pivot for these coefficients.
            a[i] = corner ? 0.0 : OneSixth;
            b[i] = corner ? 1.0 : 2.0 / 3.0;
            c[i] = corner ? 0.0 : OneSixth;
            r[i] = data.At(i);
        }

        var x = new double[n];
        if (!SolveTridiagonal(a, b, c, r, x))
            return null;

        var padded = new double[n + 2];
        // The solution is written from slot 1, leaving slots 0 and n+1 for the phantom nodes.
        x.CopyTo(padded.AsSpan(1));
        ApplyReflectedPhantoms(padded, n);
        return padded;
    }

    /// <summary>Solves the closed (ring) system: flagged corners are pinned,
    /// the rest wraps around. Returns the n control values, or null for fewer
    /// than <see cref="MinimumPoints"/> values or a singular system.</summary>
    public static double[] SolvePeriodic(ReadOnlySpan<double> data, ReadOnlySpan<bool> corners = default)
    {
        int n = data.Length;
        if (n < MinimumPoints)
            return null;

        var a = new double[n];
        var b = new double[n];
        var c = new double[n];
        var r = new double[n];
        for (int i = 0; i < n; i++)
        {
            bool corner = (uint)i < (uint)corners.Length && corners.At(i);
            a[i] = corner ? 0.0 : OneSixth;
            b[i] = corner ? 1.0 : 2.0 / 3.0;
            c[i] = corner ? 0.0 : OneSixth;
            r[i] = data.At(i);
        }

        var x = new double[n];
        if (!SolveCyclicTridiagonal(a, b, c, r, x))
            return null;

        return x;
    }

    /// <summary>Fills the phantom neighbours of the open spline:
    /// x[-1] = 2*x[0] - x[1], x[n] = 2*x[n-1] - x[n-2] (one-sided model).
    /// <paramref name="padded"/> is x[-1..n] with index 0 = phantom -1.</summary>
    public static void ApplyReflectedPhantoms(Span<double> padded, int count)
    {
        // At least two values and room for both phantoms are required; otherwise the span is left
        // unchanged. Example: x[0] = 1 and x[1] = 3 give a phantom of -1.
        if (count <= 1 || padded.Length < count + 2) return;
        padded[0] = 2.0 * padded[1] - padded[2];
        padded[count + 1] = 2.0 * padded[count] - padded[count - 1];
    }

    /// <summary>Thomas solve A*x=r for the tridiagonal system with sub-diagonal
    /// a, main diagonal b and super-diagonal c (a[0] and c[n-1] are ignored).
    /// False on a (near-)zero pivot.</summary>
    public static bool SolveTridiagonal(ReadOnlySpan<double> a, ReadOnlySpan<double> b, ReadOnlySpan<double> c, ReadOnlySpan<double> r, Span<double> x)
    {
        int n = b.Length;
        if (n == 0 || x.Length < n) return false;
        // The 1e-300 threshold rejects only pivots at or near exact zero, not merely small ones.
        if (Math.Abs(b.At(0)) < 1e-300) return false;
        var w = new double[n]; // modified super diagonal
        var g = new double[n]; // modified right-hand side
        w[0] = c.At(0) / b.At(0);
        g[0] = r.At(0) / b.At(0);
        for (int j = 1; j < n; j++)
        {
            double m = b.At(j) - a.At(j) * w[j - 1];
            if (Math.Abs(m) < 1e-300) return false;
            w[j] = c.At(j) / m;
            g[j] = (r.At(j) - a.At(j) * g[j - 1]) / m;
        }
        // back substitution
        x[n - 1] = g[n - 1];
        for (int j = n - 2; j >= 0; j--)
            x[j] = g[j] - w[j] * x[j + 1];
        return true;
    }

    /// <summary>Cyclic (ring) tridiagonal solve with the Sherman-Morrison
    /// rank-one correction for the corner entries a[0] (top right) and
    /// c[n-1] (bottom left). False for fewer than three unknowns or on
    /// degenerate pivots.</summary>
    public static bool SolveCyclicTridiagonal(ReadOnlySpan<double> a, ReadOnlySpan<double> b, ReadOnlySpan<double> c, ReadOnlySpan<double> r, Span<double> x)
    {
        int n = b.Length;
        if (n < 3 || x.Length < n) return false;
        // a[0] and c[n-1] are the ring's wrap-around entries, which the plain tridiagonal solve
        // would ignore.
        double u0 = a.At(0), un = c.At(n - 1);
        // Sherman-Morrison with u = (gamma, 0, ..., 0, c[n-1]):
        // the main diagonal changes at both ends, the rest unchanged.
        double gamma = -b.At(0);
        if (Math.Abs(gamma) < 1e-300) return false;
        var bp = new double[n];
        b.CopyTo(bp);
        // gamma is -b[0], so subtracting it doubles b[0]. It is nonzero whenever b[0] is nonzero,
        // which makes the divisions by gamma valid.
        bp[0] = b.At(0) - gamma;                 // = 2*b[0]
        bp[n - 1] = b.At(n - 1) - u0 * un / gamma;
        var z0 = new double[n];
        var v = new double[n];
        var qd = new double[n];
        qd[0] = gamma;                        // q_d = (gamma, 0,..,0, c[n-1])
        qd[n - 1] = un;
        if (!SolveTridiagonal(a, bp, c, r, z0))  // A' z0 = r
            return false;
        if (!SolveTridiagonal(a, bp, c, qd, v))  // A' v = q_d
            return false;
        // This is the Sherman-Morrison denominator. Near zero, the rank-one correction is
        // undefined and the solve fails.
        double fac = 1.0 + v[0] + u0 * v[n - 1] / gamma;
        if (Math.Abs(fac) < 1e-300) return false;
        double num = z0[0] + u0 * z0[n - 1] / gamma;
        for (int i = 0; i < n; i++)
            x[i] = z0[i] - (num / fac) * v[i];  // = A^-1 r
        return true;
    }
}
