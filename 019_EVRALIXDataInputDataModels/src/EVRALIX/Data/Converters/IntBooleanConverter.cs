using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  // Convert a boolean to and from an integer
  public class IntBooleanConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(bool);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // Handle null values
      if (reader.TokenType == JsonToken.Null)
      {
        // A JSON null reads as false rather than failing.
        return false;
      }

      // Convert various JSON tokens to boolean
      switch (reader.TokenType)
      {
        // Any non-zero value is true, for example 2 gives true and 0 gives false. Values outside
        // the int range overflow in Convert.ToInt32 and are rethrown as a serialization error.
        case JsonToken.Integer:
          try
          {
            // Convert non-zero integers to true, zero to false
            return Convert.ToInt32(reader.Value) != 0;
          }
          catch (Exception ex)
          {
            throw new JsonSerializationException($"Error converting value to integer: {ex.Message}", ex);
          }

        case JsonToken.Boolean:
          // Direct boolean values
          return (bool)reader.Value;

        // "true" or "False" parse as booleans, case-insensitively. Numeric strings such as "1" or
        // "0" follow the integer rule. Any other string, such as "yes", ends in the exception
        // below.
        case JsonToken.String:
          // Try to parse string as bool or integer
          var strValue = reader.Value as string;
          if (strValue != null)
          {
            // Try to parse as boolean string ("true"/"false")
            if (bool.TryParse(strValue, out bool boolResult))
            {
              return boolResult;
            }

            // Try to parse as integer
            if (int.TryParse(strValue, out int intResult))
            {
              return intResult != 0;
            }
          }
          break;
      }

      // If we couldn't convert, throw an exception
      throw new JsonSerializationException($"Unexpected token type {reader.TokenType}");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // Convert boolean to integer when serializing
      bool boolValue = (bool)value;
      // Always written as 1 or 0, never as a JSON boolean.
      writer.WriteValue(boolValue ? 1 : 0);
    }
  }
}
