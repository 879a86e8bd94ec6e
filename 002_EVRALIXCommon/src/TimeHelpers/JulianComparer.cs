/*
 * Compares Julian day values with a tolerance in days. The default is 1/2880, half a minute.
 * Values within tolerance compare as 0. The constant hash code keeps tolerance-equal values in one
 * bucket, because this equality is not transitive.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.Common.TimeHelpers
{
    public class JulianComparer : IComparer<double>, IEqualityComparer<double>
    {
        private double m_tolerance = 0.00034722222222222224; //half of the minute as julian ~ 1/2880

        public JulianComparer() { }
        public JulianComparer(double tol) { m_tolerance = tol; }

        public int Compare(double a, double b)
        {
            if (a > (b + m_tolerance)) return 1;
            if (a < (b - m_tolerance)) return -1;
            return 0;
        }

        public bool Equals(double x, double y) { return Math.Abs(x - y) <= m_tolerance; }
        public int GetHashCode(double obj) { return 0; }
    }
}
