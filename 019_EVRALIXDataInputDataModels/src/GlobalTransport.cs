/*
 * Holds the JSON "option" transport setting; the constructor defaults it to 1.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

public record GlobalTransport
{
    public GlobalTransport()
    {
        Option = 1;
    }

    [JsonProperty("option")]
    public int Option { get; set; }
}
