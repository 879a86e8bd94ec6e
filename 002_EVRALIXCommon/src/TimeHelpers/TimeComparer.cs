using System;
using System.Collections.Generic;

namespace EVRALIX.Common.TimeHelpers
{
    /// <summary>
    /// Compare Times with a tolerance, we keep minutes as the base scale
    /// </summary>
    public class TimeComparer : IEqualityComparer<double>, IEqualityComparer<DateTime>, IComparer<DateTime>, IComparer<double>
    {

        /// <summary>
        /// Tolerance is in minutes and inclusive. The Tolerance property reports it in days: 5 /
        /// 1440 ≈ 0.00347.
        /// </summary>
        protected double m_tol = 5; // minute based tolerance, thus we can use a comparion with time difference

        #region constructor

        public TimeComparer() { }
        public TimeComparer(double tol) { m_tol = tol; }
        public double Tolerance { get { return m_tol / 1440; } }

        #endregion

        #region equality

        public bool Equals(DateTime x, DateTime y) { return Compare(x, y) == 0; }
        public bool Equals(double x, double y) { return Compare(x, y) == 0; }

        #endregion

        #region compare algorithms

        public int Compare(DateTime x, DateTime y)
        {
            if (Math.Abs((x - y).TotalMinutes) <= m_tol) return 0;
            if (x > y) return 1;
            return -1;
        }
        public int Compare(double x, double y)
        {
            // Doubles are julian days scaled to minutes. For example, 0.003 days is 4.32 minutes,
            // which is equal under the default 5.
            if (1440.0 * Math.Abs(x - y) <= m_tol) return 0;
            if (x > y) return 1;
            return -1;
        }
        #endregion

        #region hash code

        // tolerance equality is not transitive, so only a constant hash keeps equal values together
        public int GetHashCode(DateTime codeh) { return 0; }
        public int GetHashCode(double codeh) { return 0; }

        #endregion
    }
}
