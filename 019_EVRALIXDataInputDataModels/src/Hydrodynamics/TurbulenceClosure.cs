/*
 * Holds the turbulence closure choice plus the GOTM and MellorYamada option groups, bound to JSON
 * keys. Validate runs TurbulenceClosureValidator, writes each failure's property and message to
 * the console, and returns whether validation passed.
 */
using Newtonsoft.Json;
using FluentValidation;
using FluentValidation.Results;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceClosure
{
    [JsonProperty("option")]
    public int Option { get; set; }
    [JsonProperty("GOTM")]
    public GOTMOptions GOTM { get; set; } = new GOTMOptions();
    [JsonProperty("mellor_yamada")]
    public MellorYamadaOptions MellorYamada { get; set; } = new MellorYamadaOptions();

    /// <summary>
    /// Builds a copy whose GOTM and MellorYamada are new objects made with with {}. Edits to the
    /// copy's groups leave this instance untouched, but any reference-type members inside those
    /// groups stay shared.
    /// </summary>
    public TurbulenceClosure Clone()
    {
        var retVal = new TurbulenceClosure();
        retVal.Option = Option;
        retVal.GOTM = GOTM with {};
        retVal.MellorYamada = MellorYamada with {};
        return retVal;
    }

    public bool Validate()
    {
        var instance = new TurbulenceClosureValidator();
        var results = instance.Validate(this);
        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
            {
                Console.WriteLine($"{typeof(TurbulenceClosure).Name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }
        return results.IsValid;
    }
}
