using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Writes a Dictionary&lt;TEnum, int&gt; as an object whose keys are the enum names in lower
  /// case. Reading matches keys without regard to case; each alias
  /// "name:other" also reads the key "other" as "name". Keys that match no member are skipped,
  /// and members missing from the file keep 0, so every member has an entry after reading.
  /// </summary>
  public class EnumKeyDictionaryConverter<TEnum> : JsonConverter where TEnum : struct, Enum
  {
    private readonly Dictionary<string, TEnum> _byName = new(StringComparer.OrdinalIgnoreCase);

    public EnumKeyDictionaryConverter() : this(new string[0]) { }

    public EnumKeyDictionaryConverter(string[] aliases)
    {
      foreach (TEnum member in Enum.GetValues(typeof(TEnum)))
      {
        _byName[member.ToString()] = member;
      }
      foreach (var alias in aliases ?? new string[0])
      {
        var parts = alias.Split(':');
        if (parts.Length == 2 && _byName.TryGetValue(parts[0].Trim(), out TEnum member))
          _byName[parts[1].Trim()] = member;
      }
    }

    private static string KeyOf(TEnum member) => member.ToString().ToLowerInvariant();

    public override bool CanConvert(Type objectType)
    {
      return typeof(IDictionary<TEnum, int>).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return existingValue;
      var result = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Distinct().ToDictionary(k => k, k => 0);
      foreach (var property in JObject.Load(reader).Properties())
      {
        if (_byName.TryGetValue(property.Name, out TEnum key))
          result[key] = property.Value.Type == JTokenType.Null ? 0 : property.Value.ToObject<int>();
      }
      return result;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteStartObject();
      foreach (var pair in (IDictionary<TEnum, int>)value)
      {
        writer.WritePropertyName(KeyOf(pair.Key));
        writer.WriteValue(pair.Value);
      }
      writer.WriteEndObject();
    }
  }
}
