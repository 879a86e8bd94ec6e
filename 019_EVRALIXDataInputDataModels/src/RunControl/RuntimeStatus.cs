/*
 * Holds runtime status display settings serialized under JSON keys: an enable switch, ishow and
 * jshow, a parameter id, and header and echo frequencies held as long integers.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.RunControl;

public record RuntimeStatus
{
    [JsonProperty("enabled")]
    public bool Enabled
    {
        get => mbEnabled;
        set => mbEnabled = value;
    }

    [JsonProperty("ishow")]
    public int Ishow
    {
        get => miIShow;
        set => miIShow = value;
    }

    [JsonProperty("jshow")]
    public int Jshow
    {
        get => miJShow;
        set => miJShow = value;
    }

    [JsonProperty("parameter_id")]
    public int ParameterId
    {
        get => miParameterID;
        set => miParameterID = value;
    }

    [JsonProperty("header_freq")]
    public long HeaderFreq
    {
        get => mlHeaderFreq;
        set => mlHeaderFreq = value;
    }

    [JsonProperty("echo_freq")]
    public long EchoFreq
    {
        get => mlEchoFreq;
        set => mlEchoFreq = value;
    }

    /// <summary>
    /// Defaults apply when keys are missing: enabled, ishow and jshow 3, parameter id 0, header
    /// frequency 20 and echo frequency 100.
    /// </summary>
    private bool mbEnabled = true;
    private int miIShow = 3;
    private int miJShow = 3;
    private int miParameterID;
    private long mlHeaderFreq = 20;
    private long mlEchoFreq = 100;
}
