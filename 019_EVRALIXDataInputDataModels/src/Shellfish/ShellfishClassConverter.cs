/*
 * Deserializes a ShellfishClass by loading the JSON object, counting its algae assimilation
 * entries, building a class of that size and then populating it from the same JSON. CanWrite is
 * false, so Newtonsoft uses its default serialization when writing, and WriteJson only throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace EVRALIX.Data.InputDataModels.Shellfish;

public class ShellfishClassConverter : Newtonsoft.Json.JsonConverter<ShellfishClass>
{
    public override bool CanWrite { get => false; }

    public override void WriteJson(JsonWriter writer, ShellfishClass value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    public override ShellfishClass ReadJson(JsonReader reader, Type objectType, ShellfishClass existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        // Loading the whole object lets it be inspected first and then replayed through
        // CreateReader for Populate.
        var jObject = JObject.Load(reader);
        // Size the algae list to the number of entries in "assimilation_of_algaes"
        var count = (jObject["growth"]?["assimilation_of_algaes"] as JArray)?.Count ?? 0;

        // Example: "assimilation_of_algaes": [0.1, 0.2, 0.3] gives a count of 3. A missing
        // "growth" or a non-array value gives 0. existingValue is ignored, so each read returns a
        // new instance.
        var timeSeries = new ShellfishClass(0, count);
        serializer.Populate(jObject.CreateReader(), timeSeries);
        return timeSeries;
    }
}
