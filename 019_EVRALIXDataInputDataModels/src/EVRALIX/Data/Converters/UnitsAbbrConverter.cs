using System;
using EVRALIX.Common.UnitConversion;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Writes a unit as its abbreviation (e.g. "mg/L") and reads it back through
  /// Units.GetUnits(abbr). An unknown abbreviation or a JSON null reads as null.
  /// </summary>
  public class UnitsAbbrConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(Units).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;
      return Units.GetUnits(reader.Value?.ToString() ?? "");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue(((Units)value)?.Abbr);
    }
  }
}
