/*
 * Holds horizontal turbulence settings bound to JSON keys, including nested background and
 * Smagorinsky option groups. NoSlip is backed by a nullable field, so HasNoSlip can tell an absent
 * value from 0. Clone copies each value and makes with-copies of the two groups. NormalizeOption
 * folds the option code into the range 0 to 4. Validate prints each validator failure to the
 * console and returns the overall result.
 */
using Newtonsoft.Json;
using FluentValidation.Results;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceHorizontal
{
    [JsonProperty( "option" )]
    public int Option { get; set; }
    [JsonProperty("filter")]
    public int Filter { get; set; }
    [JsonProperty("subset")]
    public int Subset { get; set; }
    /// <summary>
    /// Null until NoSlip is assigned, for example from a no_slip key. Until then the getter returns
    /// 0, and only HasNoSlip can tell that apart from an explicit 0.
    /// </summary>
    int? m_noSlip;
    [JsonProperty("no_slip")]
    public int NoSlip { get { return m_noSlip!.GetValueOrDefault();} set {m_noSlip = value;} }
    [JsonIgnore]
    public bool HasNoSlip => m_noSlip.HasValue;
    [JsonProperty("background")]
    public TurbulenceBackground Background { get; set; } = new TurbulenceBackground();
    [JsonProperty("smagorinsky")]
    public SmagorinskyOptions Smagorinsky { get; set; } = new SmagorinskyOptions();
    [JsonProperty("xy_ratio")]
    public float XyRatio { get; set; } = 4;
    [JsonProperty("edge_factor")]
    public double EdgeFactor { get; set; } 
    [JsonProperty("wall_roughness")]
    public double WallRoughness { get; set; } = 1.0e-7;

    public TurbulenceHorizontal Clone()
    {
        var retVal = new TurbulenceHorizontal();
        retVal.Option = Option;
        retVal.Filter = Filter;
        retVal.Subset = Subset;
        // Copies the backing field rather than NoSlip, so an unset value stays unset in the clone
        // instead of becoming 0.
        retVal.m_noSlip = m_noSlip;
        retVal.Background = Background with {};
        retVal.Smagorinsky = Smagorinsky with {};
        retVal.XyRatio = XyRatio;
        retVal.EdgeFactor = EdgeFactor;
        retVal.WallRoughness = WallRoughness;
        return retVal;  
    }

    /// <summary>
    /// Negative codes become 0, 5 becomes 3, 6 becomes 4 and anything above 6 becomes 1, while 0 to
    /// 4 stay as they are. For example, 9 gives 1.
    /// </summary>
    public void NormalizeOption()
    {
        if (Option < 0)
        {
            Option = 0;
            return;
        }
        if (Option == 5)
        {
            Option = 3;
            return;
        }
        if (Option == 6)
        {
            Option = 4;
            return;
        }
        if (Option > 6)
        {
            Option = 1;
            return;
        }
    }

    public bool Validate()
    {
        var instance = new TurbulenceHorizontalValidator();
        var results = instance.Validate(this);
        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
            {
                Console.WriteLine($"{typeof(TurbulenceHorizontal).Name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }
        return results.IsValid;
    }
}
