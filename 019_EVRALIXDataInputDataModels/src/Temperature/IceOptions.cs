/*
 * Carries the ice settings read from JSON and checks them with a FluentValidation validator. Ice
 * counts as on whenever IceOption is above zero. In legacy files, an enabled flag set to false
 * forces IceOption to zero after deserialization. The validator requires a time series count for
 * options 1 and 2, and thickness and density bounds for options above 2.
 */
using Newtonsoft.Json;
using FluentValidation;
using System.Runtime.Serialization;


namespace EVRALIX.Data.InputDataModels.Temperature;

public record IceOptions
{
    [JsonIgnore]
    public bool Enabled => IceOption > 0;   // 0: no ice (_C_), 1: monthly data, 2: daily data, 3: compute from heat EXchange
    [JsonProperty("ice_option")]
    public int IceOption { get; set; }  // 0: no ice (_C_), 1: monthly data, 2: daily data, 3: compute from heat EXchange
    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }
    [JsonProperty("TEMPICE")]
    public double TempIce { get; set; }
    [JsonProperty("CDICE")]
    public double CdIce { get; set; } = 0.001;
    [JsonProperty("RICETHK0")]
    public double Ricethk0 { get; set; } = 1;
    [JsonProperty("HWI")]
    public double Hwi { get; set; }
    [JsonProperty("ICEK")]
    public double IceK { get; set; }
    [JsonProperty("ALBEDO")]
    public double Albedo { get; set; }
    [JsonProperty("GAMMAI")]
    public double GammaI { get; set; }
    [JsonProperty("ICETHMX")]
    public double IceThmx { get; set; } = 1;
    [JsonProperty("ICETHMN")]
    public double IceThmn { get; set; }
    [JsonProperty("RHOI")]
    public double Rhoi { get; set; } = 917;
    [JsonProperty("ISRHEVAP")]
    public int IsrHevap { get; set; }
    [JsonProperty("RISEVEL")]
    public double RiseVel { get; set; }
    [JsonProperty("MELTFACTOR")]
    public double MeltFactor { get; set; }
    [JsonProperty("AFWI")]
    public double Afwi { get; set; }
    [JsonProperty("BFWI")]
    public double Bfwi { get; set; }
    [JsonProperty("CFWI")]
    public double Cfwi { get; set; }

    // Handle legacy files where 'enabled' was a seperate flag.
    private bool? _enabledRead;
    [JsonProperty("enabled")]
    private bool? EnabledJson { get => Enabled; set => _enabledRead = value; }
    [OnDeserialized] void OnDeserialized(StreamingContext context)
    {
        // Only an explicit false overrides IceOption; true or a missing flag leaves IceOption as
        // it was read.
        if (_enabledRead == false)
        {
            IceOption = 0;
        }

        // Clearing the stored flag keeps a later deserialization into this same object from acting
        // on a stale value.
        _enabledRead = null;
    }
};

public class IceOptionsValidator : AbstractValidator<IceOptions>
{
    public IceOptionsValidator()
    {
        RuleFor(x => x.NumberOfTimeSeries)
            .GreaterThanOrEqualTo(1)
            .When(x => x.IceOption == 1 || x.IceOption == 2)
            .WithMessage(x => $"IceOption = {x.IceOption} : The ice cover time series has not been defined.");

        When(x => x.IceOption > 2, () =>
        {
            RuleFor(x => x.IceThmn)
                .GreaterThan(0.001)
                .WithMessage(x => $"IceOption > 2 : The Minimum ice thickness of {x.IceThmn} is too small.");
            // IceThmx must be positive and at least IceThmn; with the defaults IceThmx 1 and
            // IceThmn 0 this rule passes, but the IceThmn rule fails.
            RuleFor(x => x.IceThmx)
                .Must((x, thmx) => thmx > 0 && thmx >= x.IceThmn)
                .WithMessage(x => $"IceOption > 2 : The Maximum ice thickness of {x.IceThmx} is too small or less than the minimum thickness.");
            // The default density of 917 lies inside the accepted range of 400 to 1001.
            RuleFor(x => x.Rhoi)
                .InclusiveBetween(400, 1001)
                .WithMessage(x => $"IceOption > 2 : The ice density of {x.Rhoi} is not valid.");
        });
    }
}
