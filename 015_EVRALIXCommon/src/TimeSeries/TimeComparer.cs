using System;
using System.Collections.Generic;


namespace EVRALIX.Common.TimeSeries
{
    /// <summary>
    /// Compare the closeness of two DateTime objects. Use to use with merging time series
    /// </summary>
    public class TimeComparer : IEqualityComparer<double>, IEqualityComparer<DateTime>, IComparer<DateTime>, IComparer<double>
    {
        /// <summary>
        /// Tolerance in minutes. Two values within it, inclusive, compare as equal.
        /// </summary>
        protected double m_tol = 5;  //minutes

        #region Constructor
        public TimeComparer() { }

        public TimeComparer(double tol)
        {
            m_tol = tol;
        }
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Implement the IEqualityComparer interface
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(DateTime x, DateTime y)
        {
            return Compare(x, y) == 0;
        }

        public bool Equals(double x, double y)
        {
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// Implement the IComparer interface
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(DateTime x, DateTime y)
        {
            TimeSpan diff = x - y;
            // Equality within tolerance is not transitive. With 5 minutes, 10:00 equals 10:04 and
            // 10:04 equals 10:08, yet 10:00 sorts before 10:08.
            if (Math.Abs(diff.TotalMinutes) <= m_tol)
                return 0;  // Equal within tolerance

            return (x > y) ? 1 : -1;
        }

        public int Compare(double x, double y)
        {
            // Doubles are taken as days, and ×1440 converts them to minutes. For example, 0.003
            // days is 4.32 minutes, which is equal under the default 5.
            if (Math.Abs(x - y) * 1440 <= m_tol)
                return 0;

            return (x > y) ? 1 : -1;
        }


        // tolerance equality is not transitive, so only a constant hash keeps equal values together
        public int GetHashCode(DateTime codeh)
        {
            return 0;
        }

        public int GetHashCode(double codeh)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Union of two time lists under a tolerance comparer, as LINQ Union (a time within the
        /// tolerance of one already taken is left out, first's times taken first), but sorted. The
        /// sorted set finds such a time in log n steps, where Union with the constant hash compares
        /// it with every time taken.
        /// </summary>
        public static T[] Union<T>(IEnumerable<T> first, IEnumerable<T> second, IComparer<T> comparer)
        {
            SortedSet<T> set = new SortedSet<T>(comparer);
            set.UnionWith(first);
            set.UnionWith(second);
            T[] result = new T[set.Count];
            set.CopyTo(result);
            return result;
        }
    }


    /// <summary>
    /// Compare the closeness of two JULIAN dates
    /// </summary>
    public class JulianComparer : IComparer<double>, IEqualityComparer<double>
    {
        /// <summary>
        /// 1/2880 of a day is 30 seconds. Both bounds are inclusive.
        /// </summary>
        private double m_tolerance = 1.0 / 2880.0; //Are julian units of days, about 30 seconds

        public JulianComparer() { }

        public int Compare(double a, double b)
        {
            if (a > b + m_tolerance)
                return 1;
            else if (a < b - m_tolerance)
                return -1;

            return 0;                       // Equal within tolerance
        }

        public bool Equals(double x, double y)
        {
            return Math.Abs(x - y) <= m_tolerance;
        }

        public int GetHashCode(double obj)
        {
            return 0;
        }
    }
}
