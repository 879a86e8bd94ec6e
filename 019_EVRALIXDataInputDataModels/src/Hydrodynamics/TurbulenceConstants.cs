/*
 * Record of turbulence model constants, each bound to an upper-case JSON key of the same name and
 * keeping its initializer when that key is absent. Every property hands NumberFormatConverter the
 * .NET format string G6, the general format with at most six significant digits.
 */
using Newtonsoft.Json;
using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record TurbulenceConstants
{
    /// <summary>
    /// The same attribute pair repeats on every property, so a new constant needs both to be
    /// handled like the others.
    /// </summary>
    [JsonProperty("VKC")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double VKC { get; set; } = 0.4;
    [JsonProperty("CTURB1")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTURB1 { get; set; } = 16.6;
    [JsonProperty("CTURB2")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTURB2 { get; set; } = 10.1;
    [JsonProperty("CTE1")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTE1 { get; set; } = 1.8;
    [JsonProperty("CTE2")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTE2 { get; set; } = 1.0;
    [JsonProperty("CTE3")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTE3 { get; set; } = 1.8;
    [JsonProperty("CTE4")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTE4 { get; set; } = 1.33;
    [JsonProperty("CTE5")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double CTE5 { get; set; } = 0.25;
    [JsonProperty("RIQMAX")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double RIQMAX { get; set; } = 0.25;
    /// <summary>
    /// These three defaults have one significant digit each, so six-digit G6 formatting leaves them
    /// unrounded.
    /// </summary>
    [JsonProperty("QQMIN")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double QQMIN { get; set; } = 1.0e-8;
    [JsonProperty("QQLMIN")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double QQLMIN { get; set; } = 1.0e-12;
    [JsonProperty("DMLMIN")]
    [JsonConverter(typeof(NumberFormatConverter), "G6")]
    public double DMLMIN { get; set; } = 1.0E-4;
}
