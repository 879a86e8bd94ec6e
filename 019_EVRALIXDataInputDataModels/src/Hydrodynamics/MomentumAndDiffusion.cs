using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// A record, so two instances with the same DispersionTensor compare equal.
/// </summary>
public record MomentumAndDiffusion
{
    [JsonProperty("dispersion_tensor")]
    public int DispersionTensor { get; set; } = 0; // 0 = do not perform calculation, 1 = perform calculation
}
