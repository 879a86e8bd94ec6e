using System.Reflection;
using System.Runtime.CompilerServices;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Deep copies of object graphs: arrays (of any rank, jagged too), classes and structs are
    /// copied field by field, down to strings, primitives and other immutable values, which are
    /// shared. An object met twice in the graph is copied once, so shared references and cycles
    /// are kept. Delegates and types are shared, not copied.
    /// </summary>
    public static class DeepCopyByExpressionTrees
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The copy of original; copiedReferencesDict (original → copy) may be passed to share
        /// copies between calls.
        /// </summary>
        public static T DeepClone<T>(this T original, Dictionary<object, object> copiedReferencesDict = null)
        {
            return (T)Copy(original, copiedReferencesDict ?? new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        private static object Copy(object original, Dictionary<object, object> copied)
        {
            if (original == null)
                return null;
            var type = original.GetType();
            if (IsShared(type))
                return original;
            if (!type.IsValueType && copied.TryGetValue(original, out var done))
                return done;

            if (type.IsArray)
            {
                var array = (Array)original;
                var clone = (Array)array.Clone();
                copied[original] = clone;
                if (!IsShared(type.GetElementType()))
                {
                    var index = new int[array.Rank];
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Index i counted out over every dimension, the last one fastest.
                        int rest = i;
                        for (int d = array.Rank - 1; d >= 0; d--)
                        {
                            int length = array.GetLength(d);
                            index[d] = array.GetLowerBound(d) + rest % length;
                            rest /= length;
                        }
                        clone.SetValue(Copy(array.GetValue(index), copied), index);
                    }
                }
                return clone;
            }

            var copy = MemberwiseCloneMethod.Invoke(original, null);
            if (!type.IsValueType)
                copied[original] = copy;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsShared(field.FieldType))
                        continue;
                    var value = field.GetValue(original);
                    if (value != null)
                        field.SetValue(copy, Copy(value, copied));
                }
            }
            return copy;
        }

        private static bool IsShared(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                || type == typeof(Guid) || typeof(Type).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || type.IsPointer || type == typeof(IntPtr) || type == typeof(UIntPtr);
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
