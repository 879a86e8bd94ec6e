/*
 * A record holding chemical partition parameters: a water-column option plus lists for the
 * exponent, the water-column coefficient and the bed coefficient. InlineArrayJsonConverter writes
 * each list inline. The copy constructor gives the copy its own lists, so editing one record's
 * values does not change the other's.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using EVRALIX.Data.Converters;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.ChemFate;

public record Partition
{
    private int _wcOption;

    [JsonProperty("wc_option")]
    public int WcOption
    {
        get => _wcOption;
        set => _wcOption = value;
    }

    private List<float> _exponent = new();

    /// <summary>
    /// With Reuse, the deserializer adds the values it reads to the list already present instead of
    /// assigning a new list.
    /// </summary>
    [JsonProperty("exponent", ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [JsonConverter(typeof(InlineArrayJsonConverter))]
    public List<float> Exponent
    {
        get => _exponent;
        set => _exponent = value;
    }

    private List<float> _wcCoefficient = new();

    [JsonProperty("wc_coefficient", ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [JsonConverter(typeof(InlineArrayJsonConverter))]
    public List<float> WcCoefficient
    {
        get => _wcCoefficient;
        set => _wcCoefficient = value;
    }
    private List<float> _bedCoefficient = new();

    [JsonProperty("bed_coefficient", ObjectCreationHandling = ObjectCreationHandling.Reuse)]
    [JsonConverter(typeof(InlineArrayJsonConverter))]
    public List<float> BedCoefficient
    {
        get => _bedCoefficient;
        set => _bedCoefficient = value;
    }
    public Partition()
    {
    }
    /// <summary>
    /// Record equality compares these lists by reference, so a copy made here is not equal to its
    /// original even when the values match.
    /// </summary>
    protected Partition(Partition original)
      : base()
    {
        WcOption = original.WcOption;
        // Each list is spread into a new list, and a null list stays null in the copy.
        var temp = original.Exponent;
        List<float>? temp1 = null;
        if (temp != null)
        {
            temp1 = [.. temp];
        }
        Exponent = temp1;
        var temp2 = original.WcCoefficient;
        List<float>? temp3 = null;
        if (temp2 != null)
        {
            temp3 = [.. temp2];
        }
        WcCoefficient = temp3;
        var temp4 = original.BedCoefficient;
        List<float>? temp5 = null;
        if (temp4 != null)
        {
            temp5 = [.. temp4];
        }
        BedCoefficient = temp5;
    }
}
