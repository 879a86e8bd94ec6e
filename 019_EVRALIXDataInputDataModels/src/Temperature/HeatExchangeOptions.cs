/*
 * Holds a wind flag and a coefficient for one heat exchange term, and packs both into one signed
 * float for compatibility.
 */
using Newtonsoft.Json;
namespace EVRALIX.Data.InputDataModels.Temperature;

public record HeatExchangeOptions
{
    private bool usewind;
    private float coefficient = 1.0f;

    [JsonProperty("use_wind")]
    public bool UseWind { get => usewind; set => usewind = value; }         // Compute from wind function at air-water interface

    [JsonProperty("coefficient")]
    public float Coefficient { get => coefficient; set => coefficient = value; }
    
    [JsonIgnore]
    public float CoefficientCompat
    {
        get => usewind ? -coefficient : coefficient;
        set
        {
            // Setting -2.5 gives UseWind true and Coefficient 2.5, and reads back as -2.5; setting
            // zero clears the flag.
            usewind = value < 0f;
            coefficient = Math.Abs(value);
        }
    }
}
