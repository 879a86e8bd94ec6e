/*
 * Rating lookup entry for a structure: equation number and name, structure type,
 * bidirectional-flow flag, cross section and structure parameters. Clone gives a copy that shares
 * no cross-section, parameter or coefficient-list objects with the source, and Validate prints
 * each failure to the console.
 */
using Newtonsoft.Json;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureRatingLookup
  {
    /// <summary>
    /// Newtonsoft calls this by naming convention; returning false omits equation_name when
    /// writing, though it is still read.
    /// </summary>
    public bool ShouldSerializeName()
    {
      return false;
    }

    [JsonProperty("equation_number", Order = 1)]
    public int ID { get; set; } = 1;

    [JsonProperty("equation_name", Order = 2)]
    public string Name { get; set; } = string.Empty;

    [JsonProperty("structure_type", Order = 3)]
    public int StructureType { get; set; } = 1;

    [JsonProperty("bi_directional_flow", Order = 4)]
    public int BiDirectionalFlow { get; set; } // INTEGER as 0/1,
    [JsonProperty("cross_section", Order = 5)]
    public RatingCrossSection CrossSection { get; set; } = new();

    [JsonProperty("structure_params", Order = 6)]
    public RatingStructureParams StructureParams { get; set; } = new();

    public StructureRatingLookup()
    {

    }

    public StructureRatingLookup Clone()
    {
      // MemberwiseClone copies the value fields and the Name reference; the reference-type parts
      // are replaced below.
      var clone = (StructureRatingLookup)this.MemberwiseClone();
      clone.CrossSection = this.CrossSection?.Clone();
      clone.StructureParams = this.StructureParams?.Clone();
      // HydraulicCoefficient is copied into a new list, so changing the clone's coefficients
      // leaves the source untouched.
      if (clone.StructureParams != null)
        clone.StructureParams.HydraulicCoefficient = this.StructureParams.HydraulicCoefficient?.ToList();

      return clone;
    }

    public bool Validate()
    {
      var validator = new StructureRatingLookupValidator();
      var results = validator.Validate(this);
      if (!results.IsValid)
      {
        foreach (var failure in results.Errors)
        {
          System.Console.WriteLine($"{nameof(StructureRatingLookup)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
      }

      return results.IsValid;
    }
  }
}
