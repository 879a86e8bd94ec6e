using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVRALIX.Data.Converters
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;

  // Converter that processes properties and checks for any "AlternateNames" against
  // their property name or JsonProperty name
  public class AlternateNameJsonConverter : JsonConverter
  {
    /// <summary>
    /// Applies to any type with at least one property carrying AlternateNames. The check uses
    /// reflection on every call.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
      // Check if any property has the AlternateNamesAttribute
      return objectType.GetProperties().Any(p =>
          p.GetCustomAttribute<AlternateNamesAttribute>() != null);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;

      JObject jsonObject = JObject.Load(reader);
      // Fills the existing instance when one is given. Otherwise the type needs a parameterless
      // constructor.
      var instance = existingValue ?? Activator.CreateInstance(objectType);

      // Create mappings for both property names and alternative names
      var propertyMap = new Dictionary<string, System.Reflection.PropertyInfo>(StringComparer.OrdinalIgnoreCase);
      // Both maps ignore case. When two properties claim the same name, the later one wins.
      var alternativeNameMap = new Dictionary<string, System.Reflection.PropertyInfo>(StringComparer.OrdinalIgnoreCase);

      foreach (var property in objectType.GetProperties())
      {
        // Read-only properties are never mapped, so JSON keys naming them are dropped.
        if (property.CanWrite)
        {
          // Map by actual property name
          propertyMap[property.Name] = property;

          // Check for JsonProperty attribute with custom name
          var jsonPropertyAttribute = property.GetCustomAttribute<JsonPropertyAttribute>();
          if (jsonPropertyAttribute != null && !string.IsNullOrEmpty(jsonPropertyAttribute.PropertyName))
          {
            alternativeNameMap[jsonPropertyAttribute.PropertyName] = property;
          }

          // Check for AlternateNames attribute
          var alternateNamesAttribute = property.GetCustomAttribute<AlternateNamesAttribute>();
          if (alternateNamesAttribute != null)
          {
            // Add all alternate names to mapping
            foreach (var altName in alternateNamesAttribute.Names)
            {
              if (!string.IsNullOrEmpty(altName))
              {
                alternativeNameMap[altName] = property;
              }
            }
          }
        }
      }

      // Process each JSON property
      foreach (var jsonProp in jsonObject.Properties())
      {
        string jsonName = jsonProp.Name;
        // The C# property name takes priority over JsonProperty and alternate names. For example,
        // key "ID" hits the ID property directly, while "equation_number" is found through the
        // alternative map.
        System.Reflection.PropertyInfo matchingProperty = null;

        // Check both mappings in order of priority
        if (propertyMap.TryGetValue(jsonName, out matchingProperty) ||
            alternativeNameMap.TryGetValue(jsonName, out matchingProperty))
        {
          // Handle explicit type checking and conversion if needed
          try
          {
            // JSON keys that match nothing are skipped silently.
            var jsonValue = jsonProp.Value;

            // If the property is a List<T> type, handle it specially
            if (matchingProperty.PropertyType.IsGenericType &&
                matchingProperty.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
            {
              // Create the list using the serializer directly
              using (var subReader = jsonValue.CreateReader())
              {
                // Lists go through the serializer so that element converters and settings apply.
                // The continue skips the generic path below.
                var listValue = serializer.Deserialize(subReader, matchingProperty.PropertyType);
                matchingProperty.SetValue(instance, listValue);
                continue;
              }
            }

            // For primitive conversions that might fail, add explicit handling
            if (matchingProperty.PropertyType == typeof(string) && jsonValue.Type == JTokenType.Null)
            {
              // A JSON null for a string becomes an empty string. For other types, null goes
              // through ToObject.
              matchingProperty.SetValue(instance, string.Empty);
            }
            else
            {
              // Standard conversion for everything else
              var convertedValue = jsonValue.ToObject(matchingProperty.PropertyType, serializer);
              matchingProperty.SetValue(instance, convertedValue);
            }
          }
          catch (Exception valueEx)
          {
            // A value that fails to convert is logged and skipped. The property keeps its prior
            // value and the remaining keys are still read.
            Console.WriteLine($"Error setting property {matchingProperty.Name}: {valueEx.Message}");
          }
        }
      }

      return instance;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // For simplicity, we'll use the default serialization for writing
      throw new NotImplementedException("Use the default JSON serialization for writing.");
    }

    /// <summary>
    /// With CanWrite false, Newtonsoft serializes the object normally and never calls WriteJson.
    /// </summary>
    public override bool CanWrite => false;
  }
}
