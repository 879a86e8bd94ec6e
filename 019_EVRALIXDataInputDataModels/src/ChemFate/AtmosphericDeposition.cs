using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate;

/// <summary>
/// Atmospheric deposition settings of a chemical fate constituent class.
/// </summary>
public record AtmosphericDeposition
{
    /// <summary>
    /// All members are value types, so the `with { }` copies taken by ChemFateClass share no state
    /// with the source.
    /// </summary>
    [JsonProperty("dry_deposition_option")]
    public int DryDepositionOption { get; set; }
    [JsonProperty("dry_constant")]
    public double DryConstant { get; set; }
    [JsonProperty("wet_deposition_option")]
    public int WetDepositionOption { get; set; }
    [JsonProperty("wet_constant")]
    public double WetConstant { get; set; }
}
