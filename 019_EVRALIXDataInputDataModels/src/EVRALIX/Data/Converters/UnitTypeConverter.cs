using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Converter for a unit property: the drop-down lists the units the edited object allows for
  /// its current type. A unit is read back from its abbreviation or from its ToString() text,
  /// which is what a combo box hands back.
  /// </summary>
  public class UnitTypeConverter<TEnum> : TypeConverter where TEnum : struct, Enum
  {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      var units = (context?.Instance as IHasUnitSelection<TEnum>)?.AvailableUnits;
      return new StandardValuesCollection(units?.ToArray() ?? new IUnits[0]);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string text)
      {
        var units = (context?.Instance as IHasUnitSelection<TEnum>)?.AvailableUnits;
        return units?.FirstOrDefault(u => u.Abbr == text || u.ToString() == text) ?? (IUnits)Units.GetUnits(text);
      }
      return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
        return (value as IUnits)?.Abbr ?? "";
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
