using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// Writes an enum as its integer code and reads it back from an integer, a numeric string or
  /// the member name (any case).
  /// </summary>
  public class IntEnumConverter<T> : JsonConverter where T : struct, Enum
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(T) || Nullable.GetUnderlyingType(objectType) == typeof(T);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      switch (reader.TokenType)
      {
        case JsonToken.Null:
          // A null reads as null for T? and as the first code (0) for T.
          return objectType == typeof(T) ? default(T) : null;
        case JsonToken.Integer:
        case JsonToken.Float:
          return (T)Enum.ToObject(typeof(T), Convert.ToInt64(reader.Value));
        case JsonToken.String:
          var text = ((string)reader.Value).Trim();
          if (long.TryParse(text, out long code))
            return (T)Enum.ToObject(typeof(T), code);
          if (Enum.TryParse(text, true, out T value))
            return value;
          throw new JsonSerializationException($"'{text}' is not a {typeof(T).Name}.");
      }
      throw new JsonSerializationException($"Unexpected token {reader.TokenType} for {typeof(T).Name}.");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (value == null)
      {
        writer.WriteNull();
        return;
      }
      writer.WriteValue(Convert.ToInt64(value));
    }
  }
}
