namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// Immutable record holding all computed sediment / shields parameters.
    /// </summary>
    public record SedimentParams
    {
        /// <summary>Critical shear stress.</summary>
        public double CriticalShear { get; init; }

        /// <summary>Critical Shields parameter.</summary>
        public double CriticalShields { get; init; }

        /// <summary>Settling velocity (m/s).</summary>
        public double SettlingVelocity { get; init; }

        /// <summary>Dimensionless diameter.</summary>
        public double DimensionlessDiameter { get; init; }

        /// <summary>
        /// Critical shear velocity, the square root of the critical shear stress.
        /// </summary>
        public double CriticalVelocity { get; init; }

        /// <summary>Suspension stress.</summary>
        public double SuspensionStress { get; init; }
    }

    /// <summary>
    /// Example with d = 0.0002 m, S = 2.65 and nu = 1e-6: gCorr is about 16.18, deng about 5.06,
    /// velocity about 0.0569 and Re about 11.4. That gives Shields about 0.0496, critical shear
    /// about 1.6e-4, settling about 0.0258 m/s and suspension stress about 4.2e-4.
    /// </summary>
    public static class SedimentCalculator
    {
        /// <summary>
        /// Computes sediment transport parameters.
        /// </summary>
        /// <param name="diameter">Sediment particle diameter (m).</param>
        /// <param name="specificGravity">Specific gravity of the sediment, dimensionless.</param>
        /// <param name="waterViscosity">Kinematic water viscosity in m²/s (default 1e-6).</param>
        public static SedimentParams Compute(double diameter, double specificGravity, double waterViscosity = 1e-6)
        {
            // Non-positive viscosity is replaced, since temper1 and Re divide by it.
            if (waterViscosity <= 0.0)
                waterViscosity = 1e-6;

            const double GRAV = 9.8071;

            // Buoyancy-corrected gravity: gCorr = (S-1) * g
            double gCorr = (specificGravity - 1.0) * GRAV;

            // temper1 = gCorr / (nu²)  — nu² must be m⁴/s²
            double temper1 = gCorr / (waterViscosity * waterViscosity);

            // deng = d * temper1^(1/3)
            double deng = diameter * Math.Pow(temper1, 0.333333);

            // temper2 = gCorr * d
            double temper2 = gCorr * diameter;

            // velocity = sqrt(temper2)
            double velocity = Math.Sqrt(temper2);

            // Reynolds number: Re = velocity * d / nu
            double Re = velocity * diameter / waterViscosity;

            // shields = ShieldsCritical(deng) or 0 if deng is 0
            double shields = (deng != 0.0) ? ShieldsCritical(deng) : 0.0;

            // critShear = temper2 * shields
            double critShear = temper2 * shields;

            // shearVelocity = sqrt(critShear)
            double shearVelocity = Math.Sqrt(critShear);

            // Settling velocity
            double velocityResult;
            // Diameter thresholds are in meters (100 µm and 1 mm). A zero diameter lands here and
            // yields zero, since velocity and Re are both zero.
            if (diameter < 0.0001)
            {
                velocityResult = velocity * Re / 18.0;
            }
            else if (diameter < 0.001)
            {
                // Re is nonzero here only while gCorr is positive. A specific gravity of 1 or less
                // yields NaN.
                temper1 = Math.Sqrt(1.0 + 0.01 * Re * Re) - 1.0;
                velocityResult = 10.0 * velocity * temper1 / Re;
            }
            else
            {
                velocityResult = 1.1 * velocity;
            }

            // Suspension stress
            double suspStress;
            // At the 200 µm cutoff and below it, finer grains take the critical shear itself as
            // suspension stress.
            if (diameter < 0.0002)
            {
                suspStress = critShear;
            }
            else if (deng <= 10.0 && deng > 1.0)
            {
                suspStress = Math.Pow(velocityResult * 4.0 / deng, 2.0);
            }
            else
            {
                suspStress = Math.Pow(velocityResult * 0.4, 2.0);
            }

            return new SedimentParams
            {
                CriticalShear        = critShear,
                CriticalShields      = shields,
                SettlingVelocity     = velocityResult,
                DimensionlessDiameter = deng,
                CriticalVelocity     = shearVelocity,
                SuspensionStress     = suspStress
            };
        }

        /// <summary>
        /// Critical Shields parameter as a piecewise function of the dimensionless diameter.
        /// </summary>
        public static double ShieldsCritical(double dStar)
        {
            // Compute calls this only when deng is nonzero, so 0.24 / dStar does not divide by
            // zero from there.
            if (dStar <= 4.0)
                return 0.24 / dStar;
            if (dStar <= 10.0)
                return 0.14 * Math.Pow(dStar, -0.64);
            if (dStar <= 20.0)
                return 0.04 * Math.Pow(dStar, -0.1);
            if (dStar <= 150.0)
                return 0.013 * Math.Pow(dStar, 0.29);

            return 0.055; // dStar > 150
        }
    }
}
