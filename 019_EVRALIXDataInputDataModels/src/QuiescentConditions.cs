using System.ComponentModel;

using Newtonsoft.Json;

using EVRALIX.Common.DataView;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// QuiescentConditions options.
/// </summary>
/// <remarks>
/// Mirrors Fortran variables Qcor and Qdep from sediment module.
/// </remarks>
public record QuiescentConditions
{
    /// <summary>
    /// The defaults are 1 m/s maximum velocity and 3 m minimum depth. Because this is a record,
    /// "with { }" copies both values.
    /// </summary>
    public QuiescentConditions()
    {
        VolatilizationMaxVelocity = 1;
        VolatilizationMinDepth = 3;
    }
    

    /// <summary>
    /// Gets the field in crease volatilization factor for quiescent conditions (velocity limit). units: velocity.
    /// </summary>
    /// <remarks>
    /// Edit EFDC.inp file directly, then reimport file.
    /// </remarks>
    [Category("Gobal Volatilization Settings")]
    [JsonProperty("max_velocity")]
    [Description("Volatilization limit: Maximum velocity for quiescent conditions - Velocity (m/s)")]
    [UiElement("Max Velocity", "TextBox", 220, 30)]
    public double VolatilizationMaxVelocity { get; set; }

    /// <summary>
    /// Gets the in crease volatilization factor for quiescent conditions (depth limit). units: depth
    /// </summary>
    /// <remarks>
    /// Edit EFDC.inp file directly, then reimport file.
    /// </remarks>
    [Category("Gobal Volatilization Settings")]
    [JsonProperty("min_depth")]
    [Description("Volatilization limit: Minimum depth for quiescent conditions - Depth (m)")]
    [UiElement("Min Depth", "TextBox", 220, 30)]
    public double VolatilizationMinDepth { get; set; }
}
