/*
 * Compares objects by a key taken from the supplied delegate. Two objects are equal only when x's
 * key is non-null and equals y's key, so null keys never match. A null key hashes to 0.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.Common.TimeHelpers
{
    public class GenericCompare<T> : IEqualityComparer<T> where T : class
    {
        private Func<T, object> _expr { get; set; }
        public GenericCompare(Func<T, object> expr)
        {
            this._expr = expr;
        }

        public bool Equals(T x, T y)
        {
            var first = _expr.Invoke(x);
            var sec = _expr.Invoke(y);
            if (first != null && first.Equals(sec))
                return true;
            return false;
        }

        public int GetHashCode(T obj)
        {
            var key = _expr.Invoke(obj);
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
