/*
 * Computes dissolved oxygen saturation from temperature, salinity and surface elevation using one
 * of three formulations chosen by Formulation. Each result is scaled by the factor from
 * ElevationFactor, which applies one of two elevation corrections or none.
 */
using System;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// Dissolved oxygen saturation helpers.  Keeps the classic EFDC
    /// computations alongside the newer alternatives so callers can
    /// select the formula that matches the current configuration.
    /// </summary>
    public static class DoSaturation
    {
        public enum Formulation
        {
            GarciaGordon1992 = 0,
            Chapra1997 = 1,
            Genet1974 = 2,
        }

        public enum ElevationAdjustment
        {
            None = 0,
            Chapra1997 = 1,
            Zison1978 = 2,
        }

        private const float MaxWaterTemperature = 180.0f;
        private const float MinWaterTemperature = -10.0f;

        public static double Compute(float tempC, float salinityPpt, float waterSurfaceElevation,
            Formulation formulation, ElevationAdjustment adjustment, float elevationOffset = 0.0f)
        {
            // Temperatures that are NaN, at or above 180 or below −10 return 0, which callers
            // treat as no valid saturation.
            if (float.IsNaN(tempC) || tempC >= MaxWaterTemperature || tempC < MinWaterTemperature)
                return 0.0;

            double t = tempC;
            // NaN or negative salinity is treated as 0.
            double s = (float.IsNaN(salinityPpt) || salinityPpt < 0.0f) ? 0.0f : salinityPpt;
            double elevGamma = ElevationFactor(waterSurfaceElevation, adjustment, elevationOffset);

            switch (formulation)
            {
                case Formulation.Chapra1997:
                {
                    var tk = 1.0 / (t + 273.15);
                    var lgC = (((-8.621949e11 * tk + 1.2438e10) * tk - 6.642308e7) * tk + 157570.1) * tk - 139.34411;
                    var lgS = -s * ((2140.7 * tk - 10.754) * tk + 0.017674);
                    return elevGamma * Math.Exp(lgC + lgS);
                }
                case Formulation.Genet1974:
                {
                    // Formulation 2 ignores salinity: at 20 degrees it gives ((0.0054258 × 20 −
                    // 0.38217) × 20 + 14.5532) ≈ 9.08 before the elevation factor.
                    return ((0.0054258 * t - 0.38217) * t + 14.5532) * elevGamma;
                }
                default:
                {
                    const double TA = 298.15;
                    const double TB = 273.15;
                    double ta = TA - t;
                    double tb = TB + t;
                    // Formulation 0 and any unlisted value land here, using the log ratio of
                    // (298.15 − t) to (273.15 + t) as the polynomial variable.
                    double tc = Math.Log(ta / tb);
                    double lgC = ((((1.41575 * tc + 1.01567) * tc + 4.93845) * tc + 4.1189) * tc + 3.20684) * tc + 5.80818;
                    double lgS = -s * (1.32412e-7 * s + ((0.00554491 * tc + 0.00793334) * tc
                        + 0.00725958) * tc + 0.00701211);
                    return 32.0e-3 * elevGamma * Math.Exp(lgC + lgS);
                }
            }
        }

        /// <summary>
        /// Elevation factor for the saturation concentration.
        /// </summary>
        public static double ElevationFactor(float waterSurfaceElevation, ElevationAdjustment adjustment,
            float elevationOffset = 0.0f)
        {
            if (adjustment == ElevationAdjustment.None)
                return 1.0;

            // NaN or infinite elevations give a factor of 1, as does adjustment None.
            if (float.IsNaN(waterSurfaceElevation) || float.IsInfinity(waterSurfaceElevation))
                return 1.0;

            // A NaN offset is treated as 0 before it is added to the surface elevation.
            double effectiveElevation = waterSurfaceElevation + (float.IsNaN(elevationOffset) ? 0.0f : elevationOffset);

            switch (adjustment)
            {
                case ElevationAdjustment.Chapra1997:
                {
                    var th = 0.001 * effectiveElevation;
                    // Elevation is in thousands: an effective elevation of 1000 gives th = 1 and a
                    // factor of about 0.886.
                    return ((-0.000160747 * th + 0.00610834) * th - 0.11988) * th + 1.0;
                }
                case ElevationAdjustment.Zison1978:
                    // Linear reduction: an effective elevation of 1000 gives 1 − 0.1148 = 0.8852.
                    return 1.0 - 0.0001148 * effectiveElevation;
                default:
                    return 1.0;
            }
        }
    }
}
