/*
 * Turns sixteen integer coefficients into a constituent's speed, phase argument m_u and node
 * factor m_f, then evaluates the tide from them. ComputeSpeed fills _speed and UpdateArgs fills
 * m_u and m_f from an astronomical table. Prediction only reads these cached values, so both must
 * run first; otherwise the defaults 0, 0 and 1 apply. The component helpers convert between
 * amplitude/phase and cosine/sine form.
 */
using System;
using System.Linq;
using EVRALIX.EFDC.BoundaryConditions.Open;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Calculators
{
    [Serializable()]
    public class HarmonicsCalculator
    {
        /// <summary>
        /// Layout as read by the code: slots 0–6 multiply c[i,0] and slots 0–4 also set the speed.
        /// Slot 7 counts 90° steps, slots 8–9 are signed 1-based rows of c column 0, slots 10/12/14
        /// are exponents and slots 11/13/15 their 1-based rows in c column 1.
        /// </summary>
        protected int[] m_nc = null;
        protected double m_u = 0;
        protected double m_f = 1;
        protected double _speed = 0;

        public int[] Parameters
        {
            get => m_nc;
        }
        public double V0u { get => m_u; }
        public double Factor { get => m_f; }


        public HarmonicsCalculator(int n0, int n1, int n2, int n3, int n4, int n5, int n6, int n7, int n8, int n9, int n10, int n11, int n12, int n13, int n14, int n15)
        {
            m_nc = new int[16] { n0, n1, n2, n3, n4, n5, n6, n7, n8, n9, n10, n11, n12, n13, n14, n15 };
        }

        /// <summary>
        /// Only the first five coefficients count; for example n0 = 2 with the rest 0 gives 30.
        /// </summary>
        public double ComputeSpeed()
        {
            _speed = 15 * m_nc[0] + 0.54901653 * m_nc[1] + 0.0046418333 * m_nc[2] + 0.04106864 * m_nc[3] + 1.9610393E-06 * m_nc[4];

            return _speed;
        }

        /// <summary>
        /// For example, m_f = 1 and m_u = 90 give fcos ≈ 0 and fsin = 1.
        /// </summary>
        public void ToComponents(out double fcos, out double fsin)
        {
            double radians = m_u * Math.PI / 180;
            fcos = m_f * Math.Cos(radians);
            fsin = m_f * Math.Sin(radians);
        }

        /// <summary>
        /// Atan2 returns values in (-180, 180]; adding 360 and trimming while above 360 leaves (0,
        /// 360]. For example, (0, -1) gives amplitude 1 and phase 270, while (1, 0) gives 360, not
        /// 0.
        /// </summary>
        public (double Amplitude, double Phase) FromComponents(double h1, double h2)
        {
            var amplitude = Math.Sqrt(h1 * h1 + h2 * h2);
            var phase = Math.Atan2(h2, h1) * 180 / Math.PI + 360;

            while (phase > 360)
            {
                phase -= 360;
            }
            return (Amplitude: amplitude, Phase: phase);
        }


        /// <summary>
        /// c needs at least seven rows and two columns; column 0 feeds m_u and column 1 feeds m_f.
        /// </summary>
        public void UpdateArgs(double[,] c)
        {
            m_u = 90 * m_nc[7];
            for (int i = 0; i < 7; i++)
            {
                m_u += m_nc[i] * c[i, 0];
            }
            // Slot 9 is read only when slot 8 is nonzero. A reference j adds or subtracts c[|j|-1,
            // 0] according to its sign.
            int j = m_nc[8];
            if (j != 0)
            {
                int i = Math.Abs(j);
                m_u += Math.Sign(j) * c[i - 1, 0];
                j = m_nc[9];
                if (j != 0)
                {
                    i = Math.Abs(j);
                    m_u += Math.Sign(j) * c[i - 1, 0];
                }
            }
            // Wraps into [0, 360); for example 450 becomes 90 and -30 becomes 330.
            while (m_u >= 360)
            {
                m_u -= 360;
            }
            while (m_u < 0)
            {
                m_u += 360;
            }

            // Reset to 1 on every call. The chain stops at the first zero exponent, and each
            // nonzero exponent needs its row slot to be 1 or more.
            m_f = 1;
            j = m_nc[10];
            if (j != 0)
            {
                int i = m_nc[11];
                m_f *= Math.Pow(c[i - 1, 1], j);
                j = m_nc[12];
                if (j != 0)
                {
                    i = m_nc[13];
                    m_f *= Math.Pow(c[i - 1, 1], j);
                    j = m_nc[14];
                    if (j != 0)
                    {
                        i = m_nc[15];
                        m_f *= Math.Pow(c[i - 1, 1], j);
                    }
                }
            }
        }

        /// <summary>
        /// With speed in degrees per hour, the threshold equals half the period in days: speed 30
        /// gives 0.25. Zero speed makes the threshold infinite, so the check fails.
        /// </summary>
        public bool  CheckLength(double length)
        {
            ComputeSpeed();
            var period = (double)(180 / (24 * _speed));
            return (length >= period);
        }

        /// <summary>
        /// The threshold is half the beat period of the two speeds. A difference of 1 gives 7.5,
        /// and equal speeds give infinity and false. The other calculator's speed is recomputed as
        /// a side effect.
        /// </summary>
        public bool CheckTides(HarmonicsCalculator other, double length)
        {
            ComputeSpeed();
            other.ComputeSpeed();
            var period = (double)(180 / (24 * Math.Abs(_speed - other._speed)));
            return (length >= period);
        }

        /// <summary>
        /// Computes m_f·A·cos(speed·time + m_u − phase), with time in the unit the speed is per.
        /// Only the first amplitude and phase are used, and a missing one counts as 0.
        /// </summary>
        public double Prediction(double time, HarmonicForcing harmonicForcing)
        {
            var peh = harmonicForcing?.Phases?.FirstOrDefault() ?? 0;
            var amp = harmonicForcing?.Amplitudes?.FirstOrDefault() ?? 0;

            var t = (_speed * time + m_u - peh) * TideConstants.deg2rad;
            return m_f * amp * Math.Cos(t);
        }

        public HarmonicsCalculator Clone()
        {
            var clone = (HarmonicsCalculator)this.MemberwiseClone();
            // The coefficient array is copied so the clone does not share it.
            clone.m_nc = (int[])this.m_nc?.Clone();

            return clone;
        }
    }
}
