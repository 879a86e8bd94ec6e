/*
 * Carries two integer restart flags, serialized as in_flag and out_flag, both defaulting to zero.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Restart;

public record RestartOptions
{
    [JsonProperty("in_flag")]
    public int InFlag
    {
        get => miInFlag;
        set => miInFlag = value;
    }

    [JsonProperty("out_flag")]
    public int OutFlag
    {
        get => miOutFlag;
        set => miOutFlag = value;
    }

    private int miInFlag;
    private int miOutFlag;
}
