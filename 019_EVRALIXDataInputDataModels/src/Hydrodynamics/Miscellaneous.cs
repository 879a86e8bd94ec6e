/*
 * Maps three integer switches to JSON keys, and all of them default to 0, which leaves each
 * feature off.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record Miscellaneous
{
    [JsonProperty("rigid_lid")]
    public int RigidLid { get; set; } = 0;
        
    [JsonProperty("body_force")]
    public int BodyForce { get; set; } = 0; // 0 off, 1 on

    [JsonProperty("non_hydrostatic")]
    public int NonHydrostatic { get; set; } = 0;
}
