/*
 * Attribute listing extra JSON names for a property; a null array becomes empty, so Names is never
 * null.
 */
using System;

namespace EVRALIX.Data.Converters
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class AlternateNamesAttribute : Attribute
  {
    public string[] Names { get; }

    public AlternateNamesAttribute(params string[] names)
    {
      Names = names ?? Array.Empty<string>();
    }
  }
}
