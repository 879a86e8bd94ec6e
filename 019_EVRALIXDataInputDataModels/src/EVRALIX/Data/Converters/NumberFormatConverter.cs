/*
 * Formats float, double and decimal values, plain or nullable, as unquoted JSON numbers using a
 * format string fixed at construction and the invariant culture. It reads them back from JSON
 * numbers or numeric strings into the declared type.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Writes a number with the given format (e.g. "G6", invariant culture) and reads any JSON
  /// number or numeric string back into the property's type.
  /// </summary>
  public class NumberFormatConverter : JsonConverter
  {
    private readonly string _format;

    public NumberFormatConverter(string format)
    {
      _format = format;
    }

    public override bool CanConvert(Type objectType)
    {
      var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
      return type == typeof(double) || type == typeof(float) || type == typeof(decimal);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return Nullable.GetUnderlyingType(objectType) != null ? null : Activator.CreateInstance(objectType);
      var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
      // Strings are parsed as double first, so a decimal target passes through double precision;
      // other tokens go to ChangeType as read.
      var value = reader.Value is string text ? double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) : reader.Value;
      return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value == null)
      {
        writer.WriteNull();
        return;
      }
      writer.WriteRawValue(((IFormattable)value).ToString(_format, CultureInfo.InvariantCulture));
    }
  }
}
