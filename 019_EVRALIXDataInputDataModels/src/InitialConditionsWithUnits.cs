using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// Initial conditions supporting input and output unit conversion.
/// </summary>
public class InitialConditionsWithUnits : InitialConditionsBase
{
    /// <summary>
    /// Gets or sets units of input data.  User specified (0.)
    /// </summary>
    /// <remarks>
    /// Values for DO and constituents are asumed to match input.
    /// Temperature inputs are converted to °C and placed into GridData as needed.
    /// </remarks>
    [JsonProperty("input_units", Order = 1)]
    public int InputUnits { get; set; }

    /// <summary>
    /// This makes base.Clone create this type, so the cast in Clone succeeds.
    /// </summary>
    protected override InitialConditionsBase CreateInstance() => new InitialConditionsWithUnits();

    public override object Clone()
    {
        // The base copies grid data, provider, flag and constant. Only the unit setting is added
        // here.
        var clone = (InitialConditionsWithUnits)base.Clone();

        clone.InputUnits = InputUnits;

        return clone;
    }
}
