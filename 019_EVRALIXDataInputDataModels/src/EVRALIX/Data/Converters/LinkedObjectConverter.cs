using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.Repositories;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Converter for a property that links one class to another class of the same repository
  /// (e.g. a tracer's linked benthic class): the drop-down lists the other classes of the edited
  /// object's repository, and a class is read back from its name (its ToString() text) or ID.
  /// </summary>
  public class LinkedObjectConverter<TOwner, TLinked> : TypeConverter
    where TOwner : IClassRepository<TOwner>, IIdentifiable, ICloneable
    where TLinked : class, IIdentifiable
  {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      return new StandardValuesCollection(Candidates(context).ToArray());
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string text)
      {
        if (string.IsNullOrWhiteSpace(text))
          return null;
        return Candidates(context).FirstOrDefault(c => c.ToString() == text || c.ID == text);
      }
      return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
        return value?.ToString() ?? "";
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// The classes of the owner's repository other than the owner itself.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<TLinked> Candidates(ITypeDescriptorContext context)
    {
      if (context?.Instance is not TOwner owner || owner.Classes == null)
        return Enumerable.Empty<TLinked>();
      return owner.Classes.OfType<TLinked>().Where(c => c.ID != owner.ID);
    }
  }
}
