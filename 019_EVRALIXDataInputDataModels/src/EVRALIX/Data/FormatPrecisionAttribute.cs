/*
 * Property-only attribute carrying a format string that is fixed when the attribute is applied.
 */
using System;

namespace EVRALIX.Data;

[AttributeUsage(AttributeTargets.Property)]
public class FormatPrecisionAttribute : Attribute
{
    public string Format { get; }

    public FormatPrecisionAttribute(string format)
    {
        Format = format;
    }
}
