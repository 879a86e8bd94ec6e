/*
 * Serializes a Distribution as its bare Fractions value and reads it back from an array, an object
 * holding a Fractions map, or a flat name-to-value object. Each read passes the configured prefix
 * and required total to the Distribution constructor, which receives only the values; any keys are
 * dropped.
 */
using EVRALIX.Data.Components;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.Converters
{
  // Custom converter to serialize Distribution as a raw array
  public class DistributionConverter : JsonConverter
  {
    private readonly string _prefix;
    private readonly float _requiredTotal;
    /// <summary>
    /// The default form uses an empty prefix and a required total of 1.0.
    /// </summary>
    public DistributionConverter() : this(string.Empty, 1.0f)
    {
    }

    public DistributionConverter(string prefix, float requiredTotal = 1.0f)
    {
      _prefix = prefix;
      _requiredTotal = requiredTotal;
    }
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(Distribution);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.StartArray)
      {
        var array = serializer.Deserialize<float[]>(reader);
        // An empty or null array throws here.
        if (array == null || array.Length == 0)
        {
          throw new JsonSerializationException("Fractions array is null or empty.");
        }

        return new Distribution(_prefix, array, _requiredTotal);
      }
      else if (reader.TokenType == JsonToken.StartObject)
      {
        var json = JObject.Load(reader);

        if (json["Fractions"] != null)
        {
          // {"Fractions":{...}}
          var fractions = json["Fractions"].ToObject<Dictionary<string, float>>(serializer);
          // Example: {"Fractions":{"a":0.4,"b":0.6}} yields values [0.4, 0.6] in the order the
          // dictionary enumerates them.
          return new Distribution(_prefix, fractions.Values.ToArray(), _requiredTotal);
        }
        else
        {
          // {...}
          var dict = json.ToObject<Dictionary<string, float>>(serializer);
          return new Distribution(_prefix, dict.Values.ToArray(), _requiredTotal);
        }
      }

      // Any other starting token, such as a number or null, throws.
      throw new JsonSerializationException("Unexpected JSON format. Expected an array or object.");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      var distribution = (Distribution)value;
      serializer.Serialize(writer, distribution.Fractions);
    }
  }
}
