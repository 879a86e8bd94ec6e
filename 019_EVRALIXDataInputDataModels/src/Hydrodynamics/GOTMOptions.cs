using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// Every switch defaults to 0 when its key is missing. Custom is stored under the key customize, so
/// renaming either side stops existing input files from matching.
/// </summary>
public record GOTMOptions
{
    ///<summary>
    /// Choose to set GOTM constants
    ///</summary>
    [JsonProperty("customize")] public int Custom { get; set; }
    ///<summary>
    /// Boundaries condition of GOTM must be l = -z0b instead of z=0
    ///</summary>
    [JsonProperty("bottom_friction")] public int BottomFriction { get; set; }
    ///<summary>
    /// Discrete computation of buoyancy frequency N^2 ([p.73][Burchard 2004][])
    ///</summary>
    [JsonProperty("buoyancy_freq")] public int BuoyancyFreq { get; set; }
    ///<summary>
    /// Discrete computation of shear frequency M^2 ([p.73][Burchard 2004][])
    ///</summary>
    [JsonProperty("shear_freq")] public int ShearFreq { get; set; }
    ///<summary>
    /// roughness length
    ///</summary>
    [JsonProperty("surface_roughness")] public int SurfaceRoughness { get; set; }
}
