using System;
using System.Collections.Generic;
using EVRALIX.Common.Mapping;
using ProjNet.CoordinateSystems;
using Xform = ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.ViewLayers;

/// <summary>One distance unit drawn by the scale bar.</summary>
/// <param name="Key">Unit identifier (e.g. "km").</param>
/// <param name="ScaleFactor">Multiplier from meters into this unit.</param>
/// <param name="DefaultIncrement">Starting interval, in <paramref name="Key"/> units.</param>
/// <param name="Singular">Singular name, e.g. "foot".</param>
public sealed record ScaleBarUnit(string Key, float ScaleFactor, double DefaultIncrement, string Singular);

/// <summary>
/// Pure math for the scale bar: one <see cref="Units"/> table plus helpers to pick the interval
/// and build the label.
/// </summary>
public static class ScaleBarMath
{
    /// <summary>
    /// Upper bound on the bar length relative to the chosen interval when a whole-number interval
    /// is used for distances below one unit.
    /// </summary>
    public const double MaxBarGrowth = 2.0;

    /// <summary>
    /// Added before flooring, so a quotient such as 0.3 / 0.05 that lands just below a whole number
    /// in floating point is not floored one step short.
    /// </summary>
    private const double FloorEpsilon = 1.0e-9;

    /// <summary>
    /// The units the scale bar can draw, with their factors from meters and default increments.
    /// </summary>
    public static readonly IReadOnlyList<ScaleBarUnit> Units = new[]
    {
        new ScaleBarUnit("meters", 1.0f, 100d, "meter"),
        new ScaleBarUnit("km", 0.001f, 0.1, "km"),
        new ScaleBarUnit("NM", 0.0005399568f, 0.1, "NM"),
        new ScaleBarUnit("miles", 0.0006213712f, 0.1, "mile"),
        new ScaleBarUnit("feet", 3.28084f, 100d, "foot"),
        new ScaleBarUnit("inches", 39.37008f, 10d, "inch"),
        new ScaleBarUnit("cm", 100.0f, 100d, "cm"),
    };

    /// <summary>
    /// Exact, case-sensitive match on Key. Returns null when no unit matches.
    /// </summary>
    public static ScaleBarUnit UnitByKey(string key)
    {
        foreach (var u in Units)
        {
            if (u.Key == key) return u;
        }

        return null;
    }

    /// <summary>
    /// A new dictionary is built on each call, so callers can change it without touching the Units
    /// table.
    /// </summary>
    public static Dictionary<string, double> DefaultIncrements()
    {
        var d = new Dictionary<string, double>();
        foreach (var u in Units)
        {
            d[u.Key] = u.DefaultIncrement;
        }

        return d;
    }

    /// <summary>
    /// Returns the largest 1, 2 or 5 × 10ⁿ not above maxValue. Example: 730 gives 5 × 10² = 500.
    /// Values below 1, NaN and infinity give 0, which Measure treats as the sub-unit case.
    /// </summary>
    public static double NiceInteger(double maxValue)
    {
        if (!(maxValue >= 1d) || double.IsInfinity(maxValue)) return 0;
        var k = Math.Pow(10d, Math.Floor(Math.Log10(maxValue)));
        var ratio = maxValue / k;
        return (ratio >= 5 ? 5 : ratio >= 2 ? 2 : 1) * k;
    }

    /// <summary>
    /// Step for the auto intervals – a 1/2/5 decade step at roughly a quarter of the bar length.
    /// </summary>
    public static double NiceStep(double distance)
    {
        distance = Math.Abs(distance);
        if (distance <= 0 || double.IsNaN(distance) || double.IsInfinity(distance)) return 0;
        // Example: distance 0.3 gives cap 0.075, k 0.01 and ratio 7.5, so the step is 0.05.
        var cap = distance / 4d;
        var k = Math.Pow(10d, Math.Floor(Math.Log10(cap)));
        var ratio = cap / k;
        return (ratio >= 5 ? 5 : ratio >= 2 ? 2 : 1) * k;
    }

    /// <summary>
    /// Forward (view → UTM) and back transforms, using the UTM zone of the view center.
    /// </summary>
    public static void CreateTransforms(CoordinateSystem coordSys, double centerX, double centerY,
        out Xform.ICoordinateTransformation fromViewer, out Xform.ICoordinateTransformation toViewer)
    {
        Xform.CoordinateTransformationFactory ctfac = new Xform.CoordinateTransformationFactory();
        var txf = ctfac.CreateFromCoordinateSystems(coordSys, GeographicCoordinateSystem.WGS84);
        // The zone is taken from the center converted to WGS84 geographic coordinates. y > 0 picks
        // the northern UTM variant, so a center exactly on the equator gets the southern one.
        var (x, y) = Cartography.Transform(txf, centerX, centerY);
        var zone = Cartography.GetZone(x, y);
        var dd = ProjectedCoordinateSystem.WGS84_UTM(zone, y > 0);
        fromViewer = ctfac.CreateFromCoordinateSystems(coordSys, dd);
        toViewer = ctfac.CreateFromCoordinateSystems(dd, coordSys);
    }

    /// <summary>
    /// Pick the interval and build the label. Distances of at least one unit use NiceInteger;
    /// below that, a one-unit interval is used when it stays within MaxBarGrowth, otherwise a
    /// floor(bar/step)*step count at NiceStep, falling back to the bar length itself.
    /// </summary>
    public static string Measure(double maxDistanceMeters, string units, float scale,
        double scaleX, double scaleY, out double value, out double lengthFraction)
    {
        // scale is the unit's factor from meters. Example: 1200 m in km is 1.2. NiceInteger gives
        // 1, and the bar is 1/1.2 ≈ 0.83 of the maximum length.
        var maxValue = maxDistanceMeters * scale;
        value = NiceInteger(maxValue);
        if (value > 0)
        {
            lengthFraction = value / maxValue;
        }
        else if (maxValue > 0 && 1.0 / maxValue <= MaxBarGrowth)
        {
            // Example: 0.6 km gives 1/0.6 ≈ 1.67, which is within MaxBarGrowth, so a 1 km interval
            // is drawn longer than the maximum.
            value = 1.0;
            lengthFraction = 1.0 / maxValue;
        }
        else
        {
            // Example: 0.3 km with step 0.05 gives floor(6) × 0.05 = 0.3 and a fraction of 1. A
            // zero or negative maxValue ends with value = maxValue and a fraction of 1.
            var step = NiceStep(maxValue);
            value = step > 0 ? Math.Floor((maxValue / step) + FloorEpsilon) * step : maxValue;
            if (value <= 0) value = maxValue;
            lengthFraction = maxValue > 0 ? value / maxValue : 1.0;
        }

        return FormatLabel(value, units, scaleX, scaleY);
    }

    public static string FormatLabel(double value, string units, double scaleX, double scaleY)
    {
        if (scaleX == scaleY)
        {
            return $"{FormatValue(value)} {UnitName(value, units)}";
        }

        // Unequal axis scales add a second value for Y. Example: value 100 with scaleX 2 and
        // scaleY 1 gives Y = 200. The two scales are compared exactly.
        var valueY = value * (scaleX / scaleY);
        return $"X={FormatValue(value)} {UnitName(value, units)} Y={FormatValue(valueY)} {UnitName(valueY, units)}";
    }

    /// <summary>
    /// Values of 1 or more are shown as whole numbers and smaller ones to four decimals, both in
    /// the current culture's format.
    /// </summary>
    private static string FormatValue(double value) =>
        Math.Abs(value) >= 1d ? Math.Round(value).ToString() : Math.Round(value, 4).ToString();

    /// <summary>
    /// Singular only when the value rounds to ±1 at four decimals. A key not in Units is shown as
    /// given.
    /// </summary>
    private static string UnitName(double value, string units) =>
        Math.Abs(Math.Round(value, 4)) == 1d ? (UnitByKey(units)?.Singular ?? units) : units;
}
