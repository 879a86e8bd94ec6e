using System.Drawing;

namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Perceptual color metrics for glyph legibility — where atlas content and text sit against
/// an unknown, data-driven background. Pure functions; no rendering, no GL.
/// </summary>
public static class ColorMetrics
{
    // FIA — why: the black↔white Distance; the denominator that turns Distance into a 0–1
    // similarity for contrast gates and palette testing.
    /// <summary>
    /// <see cref="Distance"/> between black and white. The normalization divisor for
    /// distance-based contrast gates and 0–1 similarity metrics; not a useful legibility
    /// threshold on its own.
    /// </summary>
    public const double MaxDistance = 764.8339663572415;

    /// <summary>
    /// Perceived luminance (ITU-R BT.601 luma) of an sRGB color, 0–255. Used to gate how heavy
    /// an antialiased glyph rendering needs to be.
    /// </summary>
    public static double Luma(Color c) => 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;

    // FIA — why: red-mean weighted RGB distance; a cheap perceptual approximation without a Lab conversion.
    /// <summary>Perceptual distance between two sRGB colors using the red-mean weighted RGB metric.</summary>
    public static double Distance(Color a, Color b)
    {
        // Dividing by 2.0 rather than 2 keeps the half from an odd red sum.
        double meanR = (a.R + b.R) / 2.0;
        double dR = a.R - b.R;
        double dG = a.G - b.G;
        double dB = a.B - b.B;
        // The red weight rises from 2 toward 3 as the mean red grows, blue does the reverse, and
        // green stays at 4. For black against white both weights are 2.498, the total weight is
        // 8.996 × 255² = 584971, and the square root is about 764.83, which is MaxDistance.
        return Math.Sqrt((2 + meanR / 256.0) * dR * dR + 4.0 * dG * dG + (2 + (255.0 - meanR) / 256.0) * dB * dB);
    }

    // FIA — why: pass/fail gate on Distance; callers pick minDistance to match planner or
    // popup contrast rules without duplicating the metric.
    /// <summary>True when two colors are perceptually distinct at or above a minimum distance.</summary>
    public static bool IsDistinct(Color a, Color b, double minDistance) =>
        Distance(a, b) >= minDistance;

    /// <summary>
    /// The opposing chrome color for a core color: white casing under dark cores, black under
    /// light — the halo that keeps a stroke of any data color legible against any background.
    /// </summary>
    public static Color CasingFor(Color core) => Luma(core) >= 128 ? Color.Black : Color.White;
}
