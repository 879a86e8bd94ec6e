/*
 * Carries wind drag settings (an option plus two WDRAG and two CDRAG values) and a nested tropical
 * cyclone block with its own option and defaults for air density, atmospheric pressure and maximum
 * angle. Both are records, so equal contents compare equal.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record WindDrag
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("WDRAG1")]
    public double WDRAG1 { get; set; }

    [JsonProperty("WDRAG2")]
    public double WDRAG2 { get; set; }

    [JsonProperty("CDRAG1")]
    public double CDRAG1 { get; set; }

    [JsonProperty("CDRAG2")]
    public double CDRAG2 { get; set; }

    [JsonProperty("tropical_cyclone")]
    public TropicalCyclone TropicalCyclone { get; set; }

    public WindDrag()
    {
        // Set here so a new WindDrag starts with a default cyclone block rather than null.
        TropicalCyclone = new TropicalCyclone();
    }
}

public record TropicalCyclone
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("air_density")]
    public float AirDensity { get; set; } = 1.15f;

    [JsonProperty("atm_pressure")]
    public float AtmosphericPressure { get; set; } = 1010;

    [JsonProperty("max_angle")]
    public float MaxAngle { get; set; } = 65;
}
