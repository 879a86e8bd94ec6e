using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


namespace EVRALIX.Common.Extensions
{
    /// <summary>
    /// Shared JSON helpers. Each logs the failure to the console and returns a failure value
    /// instead of throwing.
    /// </summary>
    public static class SerializationExtensions
    {

        /// <summary>
        /// Returns default(T) when parsing fails, so for a value type a failure cannot be told
        /// apart from a parsed default value.
        /// </summary>
        public static T FromJson<T>(this string json,
                                    JsonSerializerSettings settings = null,
                                    JsonConverter[] converters = null)
        {

            try
            {

                // Default to our standard serialization settings
                if (settings == null)
                {
                    // These defaults have to match the ones in ToJson, or files written by ToJson
                    // would not read back with the same property names.
                    settings = new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        NullValueHandling = NullValueHandling.Include,
                        Formatting = Formatting.Indented,
                        ContractResolver = new DefaultContractResolver
                        {
                            NamingStrategy = new SnakeCaseExceptUppercaseNamingStrategy()
                        }
                    };
                }

                // Add any passed converters
                if (converters is {Length: > 0})
                    // Loop and add to settings
                    foreach (var converter in converters)
                        settings.Converters.Add(converter);

                // Instantiate a new serializer with settings
                var serializer = JsonSerializer.Create(settings);

                // Read from the JSON string
                using (var stringReader = new StringReader(json))
                using (var jsonReader = new JsonTextReader(stringReader))
                {

                    // Return the deserialized object
                    return serializer.Deserialize<T>(jsonReader);

                }

            }
            catch (Exception ex)
            {
                // The exception is swallowed here, and the method falls through to return default.
                Console.WriteLine("Error deserializing JSON to " + typeof(T).FullName + ":");
                Console.WriteLine(ex.Message);
            }

            // We failed
            return default;

        }

        /// <summary>
        /// The resolver is only used when settings is null. A caller who passes settings must set
        /// the resolver inside those settings.
        /// </summary>
        public static string ToJson<T>(this T obj,
                                       JsonSerializerSettings settings = null,
                                       IContractResolver resolver = null,
                                       JsonConverter[] converters = null)
        {

            // Converters are added to the settings object itself, including one the caller passed
            // in.
            try
            {

                // Default to our standard serialization settings
                if (settings == null)
                    settings = new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        NullValueHandling = NullValueHandling.Include,
                        Formatting = Formatting.Indented,
                        ContractResolver = resolver != null
                            ? resolver
                            : new DefaultContractResolver
                            {
                                NamingStrategy = new SnakeCaseExceptUppercaseNamingStrategy()
                            }
                    };

                // Add any passed converters
                if (converters is {Length: > 0})
                    // Loop and add to settings
                    foreach (var converter in converters)
                        settings.Converters.Add(converter);

                // Instantiate a new serializer with settings
                var serializer = JsonSerializer.Create(settings);

                // Output to an in-memory string
                var stringWriter = new StringWriter();

                // Write JSON into the string writer
                using (var jsonWriter = new JsonTextWriter(stringWriter))
                {

                    // Set formatting
                    jsonWriter.Formatting = settings.Formatting;

                    // Set indentation settings to 2 spaces
                    jsonWriter.Indentation = 2;
                    // Indentation only takes effect when the formatting is Indented, which the
                    // default settings use.
                    jsonWriter.IndentChar = ' ';

                    // Serialize directly to the JSON output
                    serializer.Serialize(jsonWriter, obj);

                    // Return the serialized string from the writer
                    return stringWriter.ToString();

                }

            }
            catch (Exception ex)
            {
                // On failure this returns null, and ToJsonFile relies on that null to detect the
                // failure.
                Console.WriteLine("Error serializing JSON from " + typeof(T).FullName + ":");
                Console.WriteLine(ex.Message);
            }

            // We failed
            return default;

        }

        /// <summary>
        /// Returns false and writes no file when serialization or the write fails. An existing file
        /// is overwritten.
        /// </summary>
        public static bool ToJsonFile<T>(this T obj,
                                         string filePath,
                                         JsonSerializerSettings settings = null,
                                         IContractResolver resolver = null,
                                         JsonConverter[] converters = null)
        {

            try
            {

                // Serialize to JSON string
                var jsonString = ToJson(obj, settings, resolver, converters);

                // Ensure serialization was successful
                if (jsonString == null)
                    return false;

                // Get the directory for the output file
                var jsonFileDirectory = Path.GetDirectoryName(filePath);

                // Create the directory if it doesn't exist
                if (!string.IsNullOrEmpty(jsonFileDirectory) && !Directory.Exists(jsonFileDirectory))
                    Directory.CreateDirectory(jsonFileDirectory);

                // Write out to file
                File.WriteAllText(filePath,
                                  jsonString);

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error writing to JSON file " + filePath + ":");
                Console.WriteLine(ex.Message);
                return false;
            }

            // We did it
            return true;

        }

    }
}
