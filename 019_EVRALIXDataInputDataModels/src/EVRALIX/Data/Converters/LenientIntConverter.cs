/*
 * Only int and int? properties use this converter. Integer, float and string tokens become a
 * rounded int, null or blank text becomes null for int? and 0 for int, other tokens throw, and
 * writing emits the number or null.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Reads an integer that older files may hold as a real number or a string (5, 5.0, "5");
  /// the value is rounded to the nearest integer. Writes a plain integer.
  /// </summary>
  public class LenientIntConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(int) || objectType == typeof(int?);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      switch (reader.TokenType)
      {
        case JsonToken.Null:
          return objectType == typeof(int?) ? null : 0;
        case JsonToken.Integer:
        case JsonToken.Float:
          // Math.Round rounds halves to even, so 2.5 reads as 2 and 3.5 as 4.
          return (int)Math.Round(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
        case JsonToken.String:
          var text = ((string)reader.Value).Trim();
          if (text.Length == 0)
            return objectType == typeof(int?) ? null : 0;
          // NumberStyles.Float allows a sign, decimal point and exponent but no thousands
          // separator, so "5e2" reads as 500 and "1,000" throws.
          if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            return (int)Math.Round(number);
          throw new JsonSerializationException($"'{text}' is not a number.");
      }
      // Booleans, objects, arrays and any other token end here.
      throw new JsonSerializationException($"Unexpected token {reader.TokenType} for an integer.");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value == null)
        writer.WriteNull();
      else
        writer.WriteValue((int)value);
    }
  }
}
