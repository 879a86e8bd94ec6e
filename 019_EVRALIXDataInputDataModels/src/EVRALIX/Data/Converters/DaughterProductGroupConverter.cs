/*
 * Converts DaughterProductGroup, whose groups are a name-keyed dictionary plus a Names list, to
 * and from a JSON object holding an enabled flag and a groups array. Both directions pass through
 * private intermediate classes that mirror the JSON shape, so the model's own layout never reaches
 * the serializer directly.
 */
using EVRALIX.Data.InputDataModels.Tracers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.Converters
{
  public class DaughterProductGroupConverter : JsonConverter<DaughterProductGroup>
  {
    private class IntermediateRepresentation
    {
      [JsonProperty("enabled")]
      public bool Enabled { get; set; }

      [JsonProperty("groups")]
      public List<GroupRepresentation> Groups { get; set; } = [];
    }

    private class GroupRepresentation
    {
      /// <summary>
      /// Has no JsonProperty, so it is read and written under the key "name".
      /// </summary>
      public string name { get; set; } = string.Empty;

      [JsonProperty("ids")]
      public List<string> Id { get; set; } = [];

      [JsonProperty("stoichiometry")]
      public float Stoichiometry { get; set; } = 1.0f;

      [JsonProperty("particulate_fraction")]
      public float ParticulateFraction { get; set; } = 1.0f;

      [JsonProperty("metabolism_factor")]
      public float MetabolismFactor { get; set; } = 1.0f;
    }

    public override void WriteJson(JsonWriter writer, DaughterProductGroup value, JsonSerializer serializer)
    {
      // Create intermediate object that matches the expected JSON format
      var intermediateObj = new IntermediateRepresentation
      {
        Enabled = value.Enabled,
        Groups = value.Groups
          .Select(kvp => new GroupRepresentation
          {
            name = kvp.Key,
            Id = kvp.Value.Classes?.Select(g => g?.ID).ToList() ?? kvp.Value.IdStrings,
            Stoichiometry = kvp.Value.Stoichiometry,
            ParticulateFraction = kvp.Value.ParticulateFraction,
            MetabolismFactor = kvp.Value.MetabolismFactor,
          })
          .ToList()
      };

      // Serialize the intermediate object
      serializer.Serialize(writer, intermediateObj);
    }

    public override DaughterProductGroup ReadJson(JsonReader reader, Type objectType,
      DaughterProductGroup existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      // Deserialize into intermediate representation
      var intermediateObj = serializer.Deserialize<IntermediateRepresentation>(reader);

      // A JSON null deserializes to null here and is rejected.
      if (intermediateObj == null)
      {
        throw new JsonSerializationException("Invalid JSON format for DaughterProductGroup.");
      }

      // Use existing value or create new one
      var result = hasExistingValue && existingValue != null
        ? existingValue
        : new DaughterProductGroup();

      // Map the intermediate representation back to our model
      result.Enabled = intermediateObj.Enabled;
      // Existing contents are cleared, so reading replaces rather than merges.
      result.Names.Clear();
      result.Groups.Clear();

      foreach (var group in intermediateObj.Groups)
      {
        // Add to names list
        result.Names.Add(group.name);

        // Create and add group item
        var item = new DaughterProductGroupItem
        {
          IdStrings = group.Id,
          Stoichiometry = group.Stoichiometry,
          ParticulateFraction = group.ParticulateFraction,
          MetabolismFactor = group.MetabolismFactor
        };

        // A repeated name overwrites the earlier item in Groups while Names keeps both entries;
        // for example, groups A, A give Names [A, A] and one Groups item. Fields missing from the
        // JSON keep the 1.0 defaults.
        result.Groups[group.name] = item;
      }

      return result;
    }
  }
}
