using System;
using System.Linq;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Writes a unit as its abbreviation and reads it back as the provider's unit with that
  /// abbreviation, so the property holds the provider's own (shared) unit instance. An
  /// abbreviation the provider does not list is looked up among all units; an unknown one or a
  /// JSON null reads as null.
  /// </summary>
  public class UnitJsonConverter<TProvider> : JsonConverter where TProvider : IUnitProvider, new()
  {
    public override bool CanConvert(Type objectType)
    {
      return typeof(IUnits).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;
      var abbr = reader.Value?.ToString() ?? "";
      return new TProvider().GetAllUnits().FirstOrDefault(u => u.Abbr == abbr) ?? (IUnits)Units.GetUnits(abbr);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue(((IUnits)value)?.Abbr);
    }
  }
}
