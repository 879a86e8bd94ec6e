// Stand-in for FastDeepCloner, which no registry serves for net48. Only the members 020 calls:
// DeepCloner.Clone (BcHarmonicService.cs) and [NoneCloneable] (BoundaryGroupBase.cs). The copying
// is handed on to the DeepCloner package (Force.DeepCloner); members marked [NoneCloneable] are
// not copied: the clone holds their default value.
using System.Reflection;
using System.Runtime.CompilerServices;
using Force.DeepCloner;

namespace FastDeepCloner
{
    /// <summary>Marks a field or property that a clone does not copy (it is left at its default).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NoneCloneableAttribute : Attribute
    {
    }

    /// <summary>Deep copies of object graphs.</summary>
    public static class DeepCloner
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, bool> marked = new Dictionary<Type, bool>();

        /// <summary>A deep copy of obj, without the members marked [NoneCloneable].</summary>
        public static T Clone<T>(T obj)
        {
            return (T)Copy(obj, new Dictionary<object, object>(new SameObject()));
        }

        static object Copy(object obj, Dictionary<object, object> copies)
        {
            if (obj == null)
                return null;
            var type = obj.GetType();
            // Types from which no [NoneCloneable] member can be reached are copied whole by
            // Force.DeepCloner's DeepClone, so their copies follow that package's rules rather
            // than FastDeepCloner's own copying; only types that reach a marked member go through
            // the reflection walk below.
            if (!HasMarked(type))
                return obj.DeepClone();
            if (copies.TryGetValue(obj, out var copy))
                return copy;
            if (obj is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                copies[obj] = arrayCopy;
                var index = new int[array.Rank];
                for (int i = 0; i < array.Length; i++)
                {
                    for (int d = array.Rank - 1, rest = i; d >= 0; d--)
                    {
                        int len = array.GetLength(d);
                        index[d] = array.GetLowerBound(d) + rest % len;
                        rest /= len;
                    }
                    arrayCopy.SetValue(Copy(array.GetValue(index), copies), index);
                }
                return arrayCopy;
            }
            copy = obj.ShallowClone();
            copies[obj] = copy;
            for (var t = type; t != null; t = t.BaseType)
            {
                var skipped = new List<PropertyInfo>();
                var skippedValues = new List<object>();
                foreach (var property in t.GetProperties(Instance))
                    if (property.IsDefined(typeof(NoneCloneableAttribute)) && property.GetIndexParameters().Length == 0)
                    {
                        skipped.Add(property);
                        skippedValues.Add(property.CanRead ? property.GetValue(obj) : null);
                    }
                foreach (var field in t.GetFields(Instance))
                {
                    var value = field.GetValue(obj);
                    // a marked field, or the field behind a marked property
                    bool skip = field.IsDefined(typeof(NoneCloneableAttribute))
                        || skipped.Exists(p => field.Name == "<" + p.Name + ">k__BackingField")
                        || (value != null && !field.FieldType.IsValueType && skippedValues.Exists(v => ReferenceEquals(v, value)));
                    if (skip)
                        field.SetValue(copy, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    else if (value != null && !field.FieldType.IsPrimitive && !(value is string))
                        field.SetValue(copy, Copy(value, copies));
                }
                foreach (var property in skipped)
                    if (property.CanWrite)
                        property.SetValue(copy, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
            }
            return copy;
        }

        /// <summary>Whether a member marked [NoneCloneable] can be reached from the type's fields.</summary>
        static bool HasMarked(Type type)
        {
            lock (marked)
            {
                if (marked.TryGetValue(type, out bool has))
                    return has;
                var seen = new HashSet<Type> { type };
                var todo = new Stack<Type>(seen);
                while (todo.Count > 0 && !has)
                {
                    var next = todo.Pop();
                    if (next.IsArray)
                    {
                        if (seen.Add(next.GetElementType()))
                            todo.Push(next.GetElementType());
                        continue;
                    }
                    for (var t = next; t != null && !has; t = t.BaseType)
                    {
                        foreach (var property in t.GetProperties(Instance))
                            has |= property.IsDefined(typeof(NoneCloneableAttribute));
                        foreach (var field in t.GetFields(Instance))
                        {
                            has |= field.IsDefined(typeof(NoneCloneableAttribute));
                            if (!field.FieldType.IsPrimitive && field.FieldType != typeof(string) && seen.Add(field.FieldType))
                                todo.Push(field.FieldType);
                        }
                    }
                }
                marked[type] = has;
                return has;
            }
        }

        sealed class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
