/*
 * Provides static water-physics helpers. One estimates water density from temperature plus
 * dissolved and suspended solids. The other finds wavelength by bisection on a wave dispersion
 * relation, using the GSI gravity constant.
 */
using System;

namespace EVRALIX.EFDC
{
    public class WaterScience
    {
        public const float GSI = 9.8071f;

        /// <summary>
        /// temp, temperature of water, Deg-C
        /// dissolvedSolids, dissolved solids of water, mg/L
        /// suspendedSolids, suspended sediment of water, mg/L
        /// isFreshWater, true freshwater, false saltwater
        /// </summary>
        static public float WaterDensity(float temp, float dissolvedSolids, float suspendedSolids, bool isFreshWater)
        {
            double rholb, salB;
            // Pure-water base as a temperature polynomial; at temp 0 it yields 999.842594.
            rholb = 999.842594 + 
                temp * (0.06793952 + 
                temp * (-0.00909529 + 
                temp * (0.0001001685 + 
                temp * (-0.000001120083 + 0.000000006536332 * temp))));

            // Suspended solids add 0.00062 per mg/L.
            if(suspendedSolids != 0.0f) rholb += 0.00062 * suspendedSolids;

            if (isFreshWater)
            {
                rholb += dissolvedSolids * ((0.0000000499 * temp - 0.00000387) * temp + 0.0008221);
            }
            else
            {
                // Saltwater terms use dissolved solids divided by 1000, e.g. 35000 mg/L gives 35.
                salB = dissolvedSolids / 1000.0f;

                rholb = rholb + salB * (((((0.0000000053875 * temp - 0.00000082467) * temp + 0.0000764380) * temp - 0.0040899) * temp + 0.824493)) +
                    ((-0.0000016546 * temp + 0.00010227) * temp - 0.00572466) * Math.Pow(salB, 1.5) + 0.00048314 * salB * salB;
            }

            return (float)rholb;
        }
        static public float WaveLength(float x1, float x2, float XACC, float TP, float HD)
        {
            long MaxNumIter = 40;
            long j;

            float fmid = 0.0f;
            float rts = 0.0f;
            float f = 0.0f;
            float dx = 0.0f;

            MaxNumIter = 40;

            fmid = WaterScience.Wave_DISRELATION(x2, TP, HD);
            f = WaterScience.Wave_DISRELATION(x1, TP, HD);

            // If the endpoints don't bracket a sign change, x2 is returned as is.
            if (f * fmid >= 0.0f)
            {
                return x2;
            }
            // rts starts at the endpoint with the negative value, and dx points toward the other
            // endpoint.
            if (f < 0.0f)
            {
                rts = x1;
                dx = x2 - x1;
            }
            else
            {
                rts = x2;
                dx = x1 - x2;
            }

            // Halves the step at most 39 times, stopping once the step is below XACC or the value
            // is exactly zero.
            for (j = 1; j < MaxNumIter; j++)
            {
                dx *= 0.5f;
                float xmid = rts + dx;
                fmid = WaterScience.Wave_DISRELATION(xmid, TP, HD);
                if (fmid <= 0.0f) rts = xmid;

                if (Math.Abs(dx) < XACC || fmid == 0.00f) break;
            }

            return rts;

        }

        public static float Wave_DISRELATION(double length, double period, double depth)
        {
            // Phase speed length/period minus the speed given by the linear dispersion relation;
            // this is zero at the wavelength matching period and depth.
            return (float)(length / period - Math.Sqrt(GSI * length / 2 / Math.PI * Math.Tanh(2 * Math.PI * depth / length)));
        }

    }
}
