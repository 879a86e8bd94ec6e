using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EVRALIX.Common.SystemHelpers
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Checks if a property, field, or method implements a specific interface.
        /// </summary>
        /// <param name="memberInfo">The property, field, or method to check.</param>
        /// <param name="targetInterface">The interface type to check against. This can be an open generic type.</param>
        /// <returns>
        /// True if the member's type implements the target interface; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown if memberInfo is null.</exception>
        /// <exception cref="ArgumentException">Thrown if targetInterface is not an interface.</exception>
        /// <exception cref="NotSupportedException">Thrown if the memberInfo is not a PropertyInfo, FieldInfo, or MethodInfo.</exception>
        public static bool MemberImplementsInterface(MemberInfo memberInfo, Type targetInterface)
        {
            if (memberInfo == null)
            {
                throw new ArgumentNullException(nameof(memberInfo));
            }

            // A null targetInterface raises ArgumentException, not ArgumentNullException.
            if (targetInterface == null || !targetInterface.IsInterface)
            {
                throw new ArgumentException("The target type must be an interface.", nameof(targetInterface));
            }

            Type TypeToCheckInto = null;
            if (memberInfo is PropertyInfo)
            {
                var FunctionPropertyInfo = (PropertyInfo)memberInfo;
                TypeToCheckInto = FunctionPropertyInfo.PropertyType;
            }
            else if (memberInfo is FieldInfo)
            {
                var FunctionField = memberInfo as FieldInfo;
                TypeToCheckInto = FunctionField.FieldType;
            }
            else if (memberInfo is MethodInfo)
            {
                var FunctionMethod = memberInfo as MethodInfo;
                // Methods are judged by their return type, so a void method gives false.
                TypeToCheckInto = FunctionMethod.ReturnType;
            }
            else
            {
                throw new NotSupportedException($"The member type '{memberInfo.GetType()}' is not supported.");
            }

            if (TypeToCheckInto == null)
            {
                return false;
            }

            // For an open generic interface, look for any constructed version of it
            if (targetInterface.IsGenericTypeDefinition)
            {
                if (TypeToCheckInto.IsGenericType &&
                    TypeToCheckInto.GetGenericTypeDefinition() == targetInterface)
                {
                    return true;
                }

                // Check if any of the interfaces implemented by TypeToCheckInto
                // is a constructed generic type from the target generic interface.
                foreach (Type implementedInterface in TypeToCheckInto.GetInterfaces())
                {
                    // For example, a property of type List<int> matches the open IEnumerable<>.
                    if (implementedInterface.IsGenericType &&
                        implementedInterface.GetGenericTypeDefinition() == targetInterface)
                    {
                        return true;
                    }
                }
            }
            else if (targetInterface.IsAssignableFrom(TypeToCheckInto))
            {
                // Also true when the member's type is the interface itself.
                return true;
            }

            return false;
        }

        public static IEnumerable<T> GetEnumerableOfType<T>(params object[] constructorArgs) where T : class
        {
            List<T> objects = new List<T>();
            var type = typeof(T);
            Type[] types;
            try
            {
                // Only the assembly that declares T is scanned.
                types = System.Reflection.Assembly.GetAssembly(type).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load appear as null in e.Types and are filtered out below.
                types = e.Types;
            }

            // T itself is included when it is concrete.
            foreach (Type t in from t in types where t != null && t.IsClass && !t.IsAbstract && (t.IsSubclassOf(type) || t == type) select t)
            {
                // Each type needs a constructor matching constructorArgs, or Activator throws
                // MissingMethodException and nothing is returned. The list is built eagerly.
                objects.Add((T)Activator.CreateInstance(t, constructorArgs));

            }
            return objects;
        }
    }
}
