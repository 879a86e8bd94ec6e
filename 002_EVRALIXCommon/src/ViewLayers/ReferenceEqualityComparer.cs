using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Compares by reference (the layer projections key their adapters by layer instance).
    /// .NET 5 has this type public; Mono's is internal, so Common keeps its own.
    /// </summary>
    public sealed class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        public static ReferenceEqualityComparer Instance { get; } = new ReferenceEqualityComparer();

        private ReferenceEqualityComparer() { }

        public new bool Equals(object x, object y) => ReferenceEquals(x, y);

        public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
    }
}
