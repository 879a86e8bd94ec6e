/*
 * Groups debug settings serialized under snake_case JSON keys: a global boolean enable plus three
 * integer settings for external divergence, negative-depth checks and CFL diagnostics.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.RunControl;

public record DebugOptions
{
    [JsonProperty("global_enable")]
    public bool GlobalEnable
    {
        get => mbGlobalEnable;
        set => mbGlobalEnable = value;
    }

    [JsonProperty("external_divergence")]
    public int ExternalDivergence
    {
        get => miExternalDivergence;
        set => miExternalDivergence = value;
    }

    [JsonProperty("check_negative_depths")]
    public int CheckNegativeDepths
    {
        get => miCheckNegativedepths;
        set => miCheckNegativedepths = value;
    }

    [JsonProperty("cfl_diagnostics")]
    public int CFLDiagnostics
    {
        get => miCFLDiagnostics;
        set => miCFLDiagnostics = value;
    }

    /// <summary>
    /// All backing fields start at zero or false, so keys absent from the JSON leave those settings
    /// off.
    /// </summary>
    private bool mbGlobalEnable;
    private int miExternalDivergence;
    private int miCheckNegativedepths;
    private int miCFLDiagnostics;
}
