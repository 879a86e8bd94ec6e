/*
 * Defines a property attribute that carries a format string such as "F2" for code that reads it to
 * format that property's value.
 */
using System;

namespace EVRALIX.Common
{
    public class CustomAttributes
    {
        [AttributeUsage(AttributeTargets.Property)]
        public class FormatPrecisionAttribute : Attribute
        {
            public string Format { get; } // To hold the format, e.g., "F2"
            public FormatPrecisionAttribute(string format)
            {
                Format = format;
            }
        }

    }
}
