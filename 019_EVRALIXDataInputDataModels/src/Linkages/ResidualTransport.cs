/*
 * Describes residual transport output as a write setting, an interval, a frequency and seven
 * per-constituent contour settings. ScalarContours.At lets callers reach those constituents by
 * position 0 to 6 in a loop. Cloning is chained: ResidualTransport.Clone calls
 * ScalarContours.Clone, which copies each ScalarContour record with a `with` expression. The
 * resulting copy shares no mutable object with its source.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages;

// zscl(7) - A80b
// The order is alwasy salt -> temp -> tracer -> cobralarvae -> chemfate -> cohesivesed -> nonconhesive
public class ResidualTransport
{
    [JsonProperty("write")]
    public int Write { get; set; }

    // Residual transport output interval (seconds)
    // Typically 3600 (1 hour)
    // From A80b: resid_interval
    [JsonProperty("interval")]
    public double Interval { get; set; } = 3600;

    [JsonProperty("frequency")]
    public int Frequency { get; set; }

    [JsonProperty("scalar_contours")] public ScalarContours ScalarContours { get; set; } = new();

    /// <summary>
    /// Value properties are copied directly and the contours are copied through their own Clone, so
    /// later edits to the clone's contour settings leave this instance unchanged.
    /// </summary>
    public ResidualTransport Clone()
    {
        return new ResidualTransport()
        {
            Write = Write,
            Interval = Interval,
            Frequency = Frequency,
            ScalarContours = ScalarContours.Clone(),
        };
    }
}

public class ScalarContours
{
    [JsonProperty("salinity")]
    public ScalarContour Salinity { get; set; } = new();

    [JsonProperty("temperature")]
    public ScalarContour Temperature { get; set; } = new();

    [JsonProperty("tracers")]
    public ScalarContour Tracers { get; set; } = new();

    [JsonProperty("shellfish_larvae")]
    public ScalarContour ShellfishLarvae { get; set; } = new();

    [JsonProperty("chemfate")]
    public ScalarContour Chemfate { get; set; } = new();

    [JsonProperty("cohesive_sediment")]
    public ScalarContour CohesiveSediment { get; set; } = new();

    [JsonProperty("noncohesive_sediment")]
    public ScalarContour NoncohesiveSediment { get; set; } = new();

    /// <summary>
    /// Returns the stored instance, not a copy, so setting Write on the result changes this object.
    /// For example, At(3) gives ShellfishLarvae, while At(7) or At(-1) throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ScalarContour At(int index)
    {
        return index switch
        {
            0 => Salinity,
            1 => Temperature,
            2 => Tracers,
            3 => ShellfishLarvae,
            4 => Chemfate,
            5 => CohesiveSediment,
            6 => NoncohesiveSediment,
            _ => throw new ArgumentOutOfRangeException(nameof(index), index, $"Card C71 holds seven constituents."),
        };
    }

    public ScalarContours Clone()
    {
        // Each `with { }` makes a new record holding the same values. ScalarContour has only int
        // properties, so each copy is independent of the original.
        return new ScalarContours()
        {
            Salinity = Salinity with { },
            Temperature = Temperature with { },
            Tracers = Tracers with { },
            ShellfishLarvae = ShellfishLarvae with { },
            Chemfate = Chemfate with { },
            CohesiveSediment = CohesiveSediment with { },
            NoncohesiveSediment = NoncohesiveSediment with { },
        };
    }
}

/// <summary>
/// As a record it has value equality: two contours with the same Write and Format compare equal.
/// </summary>
public record ScalarContour
{
    [JsonProperty("write")]
    public int Write { get; set; }

    [JsonProperty("format")]
    public int Format { get; set; }
}
