using System;
using System.Globalization;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// The model holds the value in micrometers and the file in meters: writing divides by 1e6,
  /// reading multiplies by 1e6 (e.g. a 250 µm grain is written as 0.00025).
  /// </summary>
  public class MicrometersToMetersConverter : JsonConverter
  {
    private const double MicrometersPerMeter = 1e6;

    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(double) || objectType == typeof(float);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return Convert.ChangeType(0, objectType);
      // Rounded to 10 significant digits so that 0.00025 m reads as 250, not 249.99999999999997.
      var micrometers = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture) * MicrometersPerMeter;
      return Convert.ChangeType(double.Parse(micrometers.ToString("G10", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue(Convert.ToDouble(value, CultureInfo.InvariantCulture) / MicrometersPerMeter);
    }
  }
}
