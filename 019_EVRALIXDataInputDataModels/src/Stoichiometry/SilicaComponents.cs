/*
 * Holds a two-part silica split, SU and SA, each 0.5 by default so Sum gives 1. Passing true to
 * the bool constructor calls Clear, which zeroes both parts.
 */
namespace EVRALIX.Data.InputDataModels.Stoichiometry;

public record class SilicaComponents
{
    [Newtonsoft.Json.JsonProperty("SU")]
    public float SU { get; set; } = 0.5f;
    [Newtonsoft.Json.JsonProperty("SA")]
    public float SA { get; set; } = 0.5f;

    public SilicaComponents()
    {
    }

    public SilicaComponents(bool clear)
    {
        if (clear) this.Clear();
    }

    public void Clear()
    {
        SU = 0.0f;
        SA = 0.0f;
    }

    public float Sum() => SU + SA;
}
