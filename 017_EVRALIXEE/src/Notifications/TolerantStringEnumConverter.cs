using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.EE.Notifications
{
    /// <summary>
    /// JsonConverter that maps known strings via the enum name (StringEnumConverter default
    /// behavior) and falls back to the enum's zero value for anything else.
    /// Applied with [JsonConverter(typeof(TolerantStringEnumConverter))] on each enum property.
    /// </summary>
    public class TolerantStringEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only JsonSerializationException is caught; any other failure reaches the parser's
            // per-entry catch.
            try { return base.ReadJson(reader, objectType, existingValue, serializer); }
            catch (JsonSerializationException)
            {
                // For a nullable enum, an unknown string yields the zero value, not null.
                return Enum.ToObject(Nullable.GetUnderlyingType(objectType) ?? objectType, 0);
            }
        }
    }
}
