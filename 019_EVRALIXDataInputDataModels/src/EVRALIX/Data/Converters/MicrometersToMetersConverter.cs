using System;
using System.Globalization;
using Newtonsoft.Json;

namespace EVRALIX.Data.Converters
{
  /// <summary>
  /// The file holds the value in micrometers and the model in meters: reading divides by 1e6,
  /// writing multiplies by 1e6 (e.g. 125 µm in the file is 0.000125 m in the model).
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
      var micrometers = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
      return Convert.ChangeType(micrometers / MicrometersPerMeter, objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // Rounded to 10 significant digits so that 0.000125 m is written as 125, not 124.99999999999999.
      var micrometers = Convert.ToDouble(value, CultureInfo.InvariantCulture) * MicrometersPerMeter;
      writer.WriteValue(double.Parse(micrometers.ToString("G10", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
    }
  }
}
