/*
 * Carries the non-cohesive bed-load settings for JSON, with each property bound to a fixed key
 * through JsonProperty. Renaming a C# property keeps the file format the same, while editing a key
 * string changes which field is read and written.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record NonCohesiveBedload
{
    [JsonProperty("phi_option")]
    public int PhiOption { get; set; }

    [JsonProperty("phi")]
    public double Phi { get; set; }

    /// <summary>
    /// The key is spelled limitor_opt even though the property is LimiterOption.
    /// </summary>
    [JsonProperty("limitor_opt")]
    public int LimiterOption { get; set; }

    /// <summary>
    /// The upper-case keys are matched as written, so they must stay spelled exactly as they are.
    /// </summary>
    [JsonProperty("SBDLDA")]
    public double SbdldA { get; set; }

    [JsonProperty("SBDLDB")]
    public double SbdldB { get; set; }

    [JsonProperty("SBDLDG1")]
    public double SbdldG1 { get; set; }

    [JsonProperty("SBDLDG2")]
    public double SbdldG2 { get; set; }

    [JsonProperty("SBDLDG3")]
    public double SbdldG3 { get; set; }

    [JsonProperty("SBDLDG4")]
    public double SbdldG4 { get; set; }
}
