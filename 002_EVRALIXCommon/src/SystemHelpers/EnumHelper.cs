using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace EVRALIX.Common.SystemHelpers
{
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        private string description;

        public string Description
        {
            get { return description; }
        }

        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }
    }


    public static class EnumHelper
    {
        /// <summary>
        /// The description of an enum value named with its type (GetDescription&lt;T&gt;(value)), as
        /// GetDescription(Enum) gives it.
        /// </summary>
        public static string GetDescription<T>(T value) where T : Enum => GetDescription((Enum)value);

        /// <summary>
        /// A simple way to retrieve an enum's description
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The enum's description or ToString() if no Description attribute is found.</returns>
        public static string GetDescription(this Enum value)
        {
            // The explicit null check gives an ArgumentNullException instead of a failure inside
            // reflection.
            if (value == null)
                throw new ArgumentNullException("value");

            string description = value.ToString();

            // A value that matches no named member, such as a combined flags value, has no field,
            // so it keeps its ToString() text.
            var fieldInfo = value.GetType().GetField(description);

            var attributes = (EnumDescriptionAttribute[])
                fieldInfo?.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);

            // Only the first EnumDescriptionAttribute is used; AllowMultiple = false means there
            // can be at most one.
            if (attributes != null && attributes.Length > 0)
                description = attributes[0].Description;
            // The enums carry System.ComponentModel.Description. A value shown by one of its other
            // names that has none takes the description of the first name of that value with one.
            else if (fieldInfo != null)
                description = Descriptions.GetOrAdd(value, v => DescriptionOf(fieldInfo) ?? v.GetType()
                    .GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => Equals(f.GetValue(null), v))
                    .Select(DescriptionOf).FirstOrDefault(d => d != null) ?? description);

            return description;
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Enum, string> Descriptions = new();

        private static string DescriptionOf(FieldInfo field) =>
            ((DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute), false))?.Description;

        /// <summary>
        /// Convert an enum to a list. The values are kay/value pairs 
        /// where key=Enum and value=Description
        /// </summary>
        /// <param name="type">Enum Type, use typeof(EnumName)</param>
        /// <returns>IList of key/value pairs.</returns>
        public static IList ToList(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            ArrayList list = new ArrayList();

            // Enum.GetValues throws if type is not an enum type.
            Array enumValues = Enum.GetValues(type);

            foreach (Enum value in enumValues)
            {
                // Each entry pairs the boxed enum value with its description, so a list control
                // can show the text and keep the value.
                list.Add(new KeyValuePair<Enum, string>(value, GetDescription(value)));
            }

            return list;
        }

    }

    /// <summary>
    /// Unlike EnumHelper, this reads only the standard DescriptionAttribute, not
    /// EnumDescriptionAttribute.
    /// </summary>
    public class EnumUtils<T>
    {
        #region Get Description from Enum
        public static string GetDescription(T enumValue, string defDesc)
        {
            System.Reflection.FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            // fi is null when enumValue matches no named member; defDesc is returned then.
            if (null != fi)
            {
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (attributes != null && attributes.Length > 0)
                    return attributes[0].Description;
            }
            return defDesc;
        }

        public static string GetDescription(T enumValue)
        {
            return GetDescription(enumValue, string.Empty);
        }

        public static T FromDescription(string description)
        {
            Type type = typeof(T);

            // GetFields() also returns the instance field that holds an enum's underlying value,
            // which has no description and is skipped.
            foreach (System.Reflection.FieldInfo fi in type.GetFields())
            {
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);

                if (attributes != null && attributes.Length > 0)
                {
                    foreach (DescriptionAttribute da in attributes)
                    {
                        // The match is exact and case-sensitive, and the first field in
                        // declaration order wins when descriptions repeat.
                        if (da.Description.Equals(description))
                        {
                            return (T)fi.GetValue(null);
                        }
                    }
                }
            }

            // With no match this returns default(T), which for an enum is the value 0 whether or
            // not it is defined.
            return default(T);
        }
        #endregion
    }
}
