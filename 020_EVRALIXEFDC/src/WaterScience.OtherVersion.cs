/*
 * Provides water physics helpers: a density equation that combines temperature with dissolved and
 * suspended solids, and a bisection solver that finds wavelength from the linear wave dispersion
 * relation.
 */
using System;

namespace EVRALIX.EFDC
{
    public class WaterScience
    {
        // Gravity (m/s²)

        public const float GSI = 9.8071F;

        public static float WaterDensity(float temp, float dissolvedSolids, float suspendedSolids, bool isFreshWater)
        {
            double WDEN = 0;
            double q;

            // This is the pure-water density polynomial in temperature; at 0 °C it gives
            // 999.842594 kg/m³.
            WDEN = 999.842594 + (6.793952e-2 + (-9.09529e-3 + (1.001685e-4 + (-1.120083e-6 + 6.536332e-9 * temp) * temp) * temp) * temp) * temp;

            if (suspendedSolids != 0)
            {
                // Suspended solids add 0.00062 per unit of concentration.
                WDEN += 0.00062 * suspendedSolids;
            }

            if (isFreshWater)
            {
                // Fresh water adds dissolved solids linearly, with a temperature-dependent
                // coefficient of 8.221e-4 at 0 °C.
                WDEN += dissolvedSolids * ((4.99e-8 * temp - 3.87e-6) * temp + 8.221e-4);
            }
            else
            {
                // Dissolved solids are divided by 1000 to convert their units.

                q = dissolvedSolids / 1000f;
                WDEN = WDEN + q * ((((5.3875E-09 * temp - 8.2467E-07) * temp + 7.6438E-05) * temp - 4.0899E-03) * temp + 8.24493E-01) + ((-1.6546E-06 * temp + 1.0227E-04) * temp - 5.72466E-03)
                * Math.Pow(q, 1.5) + 4.8314E-04 * q * q;
            }

            return (float)WDEN;
        }

        public static float WaveLength (float x1, float x2, float XACC, float TP, float HD)
        {
            float X = 0;
            long MAXIT;
            int iter;

            float dx;
            float fl = 0;
            float fu = 0;

            MAXIT = 40;

            fu = Wave_DISRELATION(x2, TP, HD);
            fl = Wave_DISRELATION(x1, TP, HD);
       
            // Without a sign change between the bounds the root is not bracketed, so x2 is
            // returned unchanged.
            if ((fl * fu) >= 0)
            {
                return x2;
            }

            // X starts at the bound where the relation is negative, and dx points toward the other
            // bound. Each halving moves X to the midpoint when the relation there is not positive,
            // for at most 39 steps or until the step falls below XACC.
            if (fl < 0)
            {
                X = x1;
                dx = x2 - x1;
            }
            else
            {
                X = x2;
                dx = x1 - x2;
            }

            for (iter = 1; iter < MAXIT; iter++)
            {
                dx = 0.5f * dx;

                var xmid = X + dx;
                fu = Wave_DISRELATION(xmid, TP, HD);

                if (fu <= 0)
                {
                    X = xmid;
                }
                
                if ((Math.Abs(dx) < XACC) || fu == 0)
                {
                    break;
                }
            }

            return X;
        }

        public static float Wave_DISRELATION(double length, double period, double depth)
        {
            // This is the phase speed length/period minus the linear-theory speed
            // sqrt(g·L/(2π)·tanh(2πh/L)); it is zero at the wavelength that satisfies the
            // dispersion relation.
            var l = (float)(length / period - Math.Sqrt((GSI / 2 * length / Math.PI) * Math.Tanh(2 * Math.PI * depth / length)));
            return l;
        }
    }
}
