/*
 * Top-level model for structure boundary conditions, written by Newtonsoft.Json in the order set
 * by each JsonProperty Order. It holds the groups of structure cells from the Boundary base,
 * shared rating-table and physic-equation settings, and a list of rating lookups. Clone builds a
 * separate copy by cloning each part, and Validate runs StructureBoundariesValidator and prints
 * each failure to the console.
 */
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundaries : Boundary<StructureBoundaryGroup>
  {
    [JsonProperty("number_of_groups", Order = 1)]
    public new int NumberOfGroups => Groups?.Count ?? 0;

    [JsonProperty("rating_tables", Order = 2)]
    public RatingTablesInfo RatingTables { get; set; } = new();

    [JsonProperty("physic_equations", Order = 3)]
    public PhysicEquationsInfo PhysicEquations { get; set; } = new();

    [JsonProperty("number_of_control_series", Order = 4)]
    public override int NumberOfTimeSeries { 
      get => base.NumberOfTimeSeries;
      set { base.NumberOfTimeSeries = value;}
    }

    [JsonProperty("number_of_rules", Order = 5)]
    public int NumberOfRules { get; set; } = 1;

    [JsonProperty("rating_lookup_table", Order = 7)]
    public List<StructureRatingLookup> RatingLookupTable { get; set; } = new();

    public StructureBoundaries() : base(BoundaryType.Structure)
    {
    }

    public StructureBoundaries Clone()
    {      
      // Null RatingTables or PhysicEquations become fresh defaults in the copy, while a null
      // Groups or RatingLookupTable stays null.
      return new StructureBoundaries
      {
        NumberOfTimeSeries = NumberOfTimeSeries,
        
        RatingTables = RatingTables?.Clone() ?? new(),
        PhysicEquations = PhysicEquations?.Clone() ?? new(),
        NumberOfRules = NumberOfRules,

        Groups = Groups?.Select(g => g.Clone())?.ToList(),
        RatingLookupTable = RatingLookupTable?.Select(r => r.Clone())?.ToList(),
      };
    }

    public bool Validate()
    {
      var validator = new StructureBoundariesValidator();
      var results = validator.Validate(this);
      if (!results.IsValid)
      {
        foreach (var failure in results.Errors)
        {
          System.Console.WriteLine($"{nameof(StructureBoundaries)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
      }

      return results.IsValid;
    }
  }
}
