using System;
using System.Runtime.CompilerServices;

namespace EVRALIX.Visualization.Geometry;

/// <summary>
/// Natural cubic spline over unit-spaced samples: second derivatives from a
/// tridiagonal solve, evaluation per segment. An x less than
/// <see cref="SampleEpsilon"/> above a knot answers with that sample value.
/// Pure math.
/// </summary>
public static class NaturalCubicSpline
{
    /// <summary>Distance above a knot below which <see cref="Interpolate"/>
    /// returns the knot's sample value.</summary>
    public const double SampleEpsilon = 1e-5;

    /// <summary>Second derivatives of the natural spline through the values in
    /// index units: returns S[0..n-1] with S[0] = S[n-1] = 0; null for fewer
    /// than two values.</summary>
    public static double[] SecondDerivatives(ReadOnlySpan<double> values)
    {
        int n = values.Length;
        if (n < 2) return null;

        var u = new double[n];
        var z = new double[n];
        u[0] = 0.0;
        z[0] = 0.0;
        // Forward elimination for unit spacing: each interior row is 0.5*S[i-1] + 2*S[i] +
        // 0.5*S[i+1] = rhs, and p is the reduced diagonal.
        for (int i = 1; i < n - 1; i++)
        {
            double p = 0.5 * u[i - 1] + 2.0;
            u[i] = -0.5 / p;
            // The right-hand side is 3 times the second difference: values 0, 1, 4 have a second
            // difference of 2, giving 6.
            z[i] = (6.0 * (values.At(i + 1) - values.At(i) - (values.At(i) - values.At(i - 1))) / 2.0
                    - 0.5 * z[i - 1]) / p;
        }
        // Natural end condition S[n-1] = 0. With n = 2 the loop above is skipped and both entries
        // are zero, which gives a straight line.
        u[n - 1] = 0.0;
        // Back substitution runs in place, so the returned u now holds the second derivatives.
        for (int i = n - 2; i >= 0; --i)
            u[i] = u[i] * u[i + 1] + z[i];

        return u;
    }

    /// <summary>The cubic kernel of segment [i, i+1]: x runs from i (t=0 -> valueLow) to i+1
    /// (t=1 -> valueHigh); a, b = 1 - t, t.</summary>
    public static double InterpolateSegment(
        double a, double b, double valueLow, double valueHigh,
        double secondLow, double secondHigh)
        => a * valueLow + b * valueHigh
         + ((a * a - 1.0) * a * secondLow + (b * b - 1.0) * b * secondHigh) / 6.0;

    /// <summary>Cubic polynomial evaluation at x (index units, x >= 0). x less than
    /// SampleEpsilon above a knot answers with that sample value; x beyond the
    /// last segment is NaN, the caller handles the range.</summary>
    public static double Interpolate(
        ReadOnlySpan<double> values, ReadOnlySpan<double> second, double x)
    {
        // A cast truncates toward zero, which is floor only for non-negative x.
        int i = (int)x; // truncation == floor, x >= 0
        if (i < 0 || i >= values.Length) return double.NaN;
        double fraction = x - i;
        // Within SampleEpsilon above a knot the sample is returned directly: x = 3.000001 gives
        // values[3]. An x exactly on the last knot is answered here, before the range check below.
        if (fraction < SampleEpsilon) return values.At(i);
        if (i + 1 >= values.Length) return double.NaN; // x in (n-1, n): outside the last segment
        // i + 1 - x equals 1 - fraction, the weight of the lower sample.
        return InterpolateSegment(i + 1 - x, fraction,
            values.At(i), values.At(i + 1), second.At(i), second.At(i + 1));
    }
}
