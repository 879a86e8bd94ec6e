using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// Clipping is off unless enabled is true, but both limits still default to 1.0 and are written out
/// either way.
/// </summary>
public record MaxValue
{
    ///<summary>
    /// Enable
    ///</summary>
    [JsonProperty("enabled")] public bool Enabled { get; set; }
    ///<summary>
    /// Maximum Avo clip value
    ///</summary>
    [JsonProperty("viscosity")] public double Viscosity { get; set; } = 1.00;
    ///<summary>
    /// Maximum Avb clip value
    ///</summary>
    [JsonProperty("diffusivity")] public double Diffusivity { get; set; } = 1.00;
}
