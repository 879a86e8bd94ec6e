/*
 * Carries the erosion settings of a non-cohesive class for JSON. Some property names differ from
 * their keys, so search by key when tracing a file field to its property.
 * NonCohesiveClassValidator limits EquilConcOpt to 0 through 5.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record NonCohesiveErosion
{
    [JsonProperty("shear_option")]
    public int ShearOption { get; set; }

    [JsonProperty("shear_critical")]
    public double ShearCritical { get; set; }

    [JsonProperty("equil_conc_opt")]
    public int EquilConcOpt { get; set; }

    [JsonProperty("equil_conc")]
    public double EquilConc { get; set; }

    [JsonProperty("limitor_opt")]
    public int LimitorOpt { get; set; }

    [JsonProperty("critical_shields")]
    public double CriticalShields { get; set; }

    /// <summary>
    /// Read from rouse_opt despite the property name, and it holds an integer option value.
    /// </summary>
    [JsonProperty("rouse_opt")]
    public int RouseNumber { get; set; }

    [JsonProperty("ISNDM1")]
    public int IsndM1 { get; set; }

    [JsonProperty("ISNDM2")]
    public int IsndM2 { get; set; }

    [JsonProperty("RSNDM")]
    public double RsndM { get; set; }
}
