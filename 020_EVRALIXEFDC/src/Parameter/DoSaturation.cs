using System;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Shared dissolved-oxygen saturation calculator.
    /// </summary>
    public static class DoSaturation
    {
        /// <summary>Elevation adjustment identifiers shared with EFDC's IDOSELE control.</summary>
        public enum ElevationAdjustment
        {
            /// <summary>Saturation is evaluated at 1 atmosphere (no elevation adjustment).</summary>
            None = 0,
            /// <summary>Polynomial adjustment in elevation expressed in kilometres (Chapra 1997).</summary>
            Chapra1997 = 1,
            /// <summary>Zison 1978 linear adjustment of about 11.5% per 1000 m of elevation.</summary>
            Zison1978 = 2
        }

        /// <summary>Saturation formulation identifiers shared with EFDC's IDOSFRM control.</summary>
        public enum Formulation
        {
            /// <summary>Garcia &amp; Gordon 1992 saturated solubility.</summary>
            GarciaGordon1992 = 0,
            /// <summary>Chapra 1997 polynomial in temperature and chloride.</summary>
            Chapra1997 = 1,
            /// <summary>Genet 1974 polynomial referenced to 1 atm.</summary>
            Genet1974 = 2
        }

        /// <summary>
        /// These bounds mark a usable temperature. Anything outside them is treated as missing.
        /// </summary>
        private const float MaxWaterTemperature = 180f;
        private const float MinWaterTemperature = -10f;

        /// <summary>
        /// Computes saturated dissolved oxygen concentration (mg/L) using the configured
        /// formulation. Returns zero when the temperature sentinel is out of range so
        /// callers can test for non-positive values without needing a nullable return.
        /// </summary>
        /// <param name="tempC">Water temperature (deg C).</param>
        /// <param name="salinityPpt">Chloride in ppt.</param>
        /// <param name="waterSurfaceElevation">Water surface elevation at the cell (m).</param>
        /// <param name="formulation">Saturation formulation identifier.</param>
        /// <param name="adjustment">Elevation adjustment identifier.</param>
        /// <param name="elevationOffset">Optional offset added to <paramref name="waterSurfaceElevation"/> before applying the adjustment.</param>
        /// <returns>Saturated DO in mg/L; zero when the temperature is missing or out of range.</returns>
        public static double Compute(float tempC, float salinityPpt, float waterSurfaceElevation, Formulation formulation, ElevationAdjustment adjustment, float elevationOffset = 0f)
        {
            // Returns 0 instead of throwing. Callers treat a non-positive result as no saturation
            // and show NaN.
            if (float.IsNaN(tempC) || tempC >= MaxWaterTemperature || tempC < MinWaterTemperature) return 0;

            double tempCelsius = tempC;
            // Negative or NaN salinity is treated as fresh water.
            double chloridePpt = float.IsNaN(salinityPpt) || salinityPpt < 0 ? 0 : salinityPpt;
            // The elevation factor is computed once and multiplies the result of every
            // formulation.
            double elevationFactor = ElevationFactor(waterSurfaceElevation, adjustment, elevationOffset);

            switch (formulation)
            {
                case Formulation.Chapra1997:
                {
                    // The Chapra form is a polynomial in inverse absolute temperature.
                    double inverseKelvin = 1d / (tempCelsius + 273.15);
                    double lnS0 = ((((-8.621949e+11 * inverseKelvin + 1.24380000e+10) * inverseKelvin - 6.64230800e+07) * inverseKelvin + 1.57570100e+05) * inverseKelvin) - 1.39344110e+02;
                    double saltCorrection = -chloridePpt * (((2140.7 * inverseKelvin) - 10.754) * inverseKelvin + 1.767400e-02);
                    return elevationFactor * Math.Exp(lnS0 + saltCorrection);
                }
                case Formulation.Genet1974:
                {
                    // The Genet quadratic in temperature has no salinity term, so salinity is
                    // ignored here.
                    double doSaturationMgL = ((0.0054258 * tempCelsius - 0.38217) * tempCelsius + 14.5532);
                    return doSaturationMgL * elevationFactor;
                }
                // Garcia and Gordon is also the fallback for any unknown formulation identifier.
                default:
                {
                    // The log term is defined only while the temperature is below 298.15. The
                    // upper bound of 180 lets higher values through, and those give NaN.
                    double lnTerm = Math.Log((298.15 - tempCelsius) / (273.15 + tempCelsius));
                    double lnSO = (((((1.41575 * lnTerm) + 1.01567) * lnTerm + 4.93845) * lnTerm + 4.11890) * lnTerm + 3.20684) * lnTerm + 5.80818;
                    double saltCorrection = -chloridePpt * (1.32412e-07 * chloridePpt + (((5.54491e-03 * lnTerm) + 7.93334e-03) * lnTerm + 7.25958e-03) * lnTerm + 7.01211e-03);
                    // The factor 0.032 converts the fitted result to mg/L.
                    return 0.032 * elevationFactor * Math.Exp(lnSO + saltCorrection);
                }
            }
        }

        /// <summary>
        /// Returns the multiplicative elevation factor applied after saturation.
        /// </summary>
        /// <param name="waterSurfaceElevation">Water surface elevation in metres.</param>
        /// <param name="adjustment">Adjustment identifier.</param>
        /// <param name="elevationOffset">Optional offset added before the adjustment.</param>
        /// <returns>Dimensionless multiplier (1.0 for the no-adjustment case).</returns>
        public static double ElevationFactor(float waterSurfaceElevation, ElevationAdjustment adjustment, float elevationOffset = 0f)
        {
            // No adjustment returns 1 before the elevation is checked, so a NaN elevation is
            // harmless on this path.
            if (adjustment == ElevationAdjustment.None) return 1d;
            // A non-finite elevation gives no adjustment instead of a NaN factor.
            if (float.IsNaN(waterSurfaceElevation) || float.IsInfinity(waterSurfaceElevation)) return 1d;

            double adjustedElevation = waterSurfaceElevation + (float.IsNaN(elevationOffset) ? 0f : elevationOffset);

            switch (adjustment)
            {
                case ElevationAdjustment.Chapra1997:
                {
                    // The elevation is converted to kilometres. For example, 1000 m gives 1 and a
                    // factor of about 0.886.
                    double winklerIndex = 0.001 * adjustedElevation;
                    return (((-0.000160747 * winklerIndex + 0.00610834) * winklerIndex) - 0.11988) * winklerIndex + 1d;
                }
                case ElevationAdjustment.Zison1978:
                    // This is linear. At 1000 m the factor is 1 - 0.1148, about 0.885. Very large
                    // elevations make the factor negative, which callers then treat as no
                    // saturation.
                    return 1d - (0.0001148 * adjustedElevation);
                default:
                    return 1d;
            }
        }
    }
}
