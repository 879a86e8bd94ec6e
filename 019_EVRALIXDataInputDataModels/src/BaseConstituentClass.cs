/*
 * Shared base for constituent classes, holding the serialized name, ID and enabled flag, plus an
 * index and parameters that are never serialized. Validate runs whatever validator GetValidator
 * supplies and prints each failure to the console. HtmlReport formats Statistics as a table row.
 */
using System;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Interfaces;
using EVRALIX.Data.Components;
using FluentValidation;
using MathNet.Numerics.Statistics;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

public abstract class BaseConstituentClass : IConstituentClass, IIdentifiable
{
    [JsonProperty("name", Order = 0)]
    public virtual string          Name         { get; set; } = "class";

    private string _id;
    
    [JsonProperty("id", Order = 1)]
    public virtual string ID
    {
        get
        {
            // An ID is generated only on the first read when none was set or deserialized, so a
            // stored ID is kept; the value is the hex hash of a fresh GUID string.
            if (string.IsNullOrEmpty(value: _id))
            {
                _id = Guid.NewGuid().ToString().GetHashCode().ToString("x");
            }
            return _id;
        }
        set => _id = value;
    }


    [JsonProperty("enabled", Order = 2)]
    public virtual          bool       IsActive     { get; set; }

    [JsonIgnore]
    public virtual          int        Index        { get; set; }

    [JsonIgnore]
    public virtual          Parameters ParID        { get; set; }

    public string NameWithID()
    {
        return $"[{ID}] {Name}";
    }

    /// <summary>
    /// Null means no rules, so Validate returns true.
    /// </summary>
    protected virtual IValidator GetValidator() => null;

    public virtual bool Validate()
    {
        var validator = GetValidator();
        if (validator == null)
        {
            return true;
        }

        var context = new ValidationContext<object>(this);
        var results =  validator.Validate(context);
        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
            {
                Console.WriteLine($@"{Name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }
        
        return results.IsValid;
    }

    public override string ToString()
    {
        return Name;
    }

    [JsonIgnore]
    internal DescriptiveStatistics _cachedStatistics;


    [JsonIgnore]
    public virtual DescriptiveStatistics Statistics
    {
        get
        {
            // Starts as an empty data set; because the field is internal, other code in the
            // assembly can store real statistics here.
            return _cachedStatistics ?? (_cachedStatistics = new DescriptiveStatistics(new double[0]));
        }
    }

    public virtual string HtmlReport(int index)
    {
        // Values are cast to float, so they print at float precision.
        return $@"<tr><td>{index}</td><td>{Name}</td><td class=""lbl"">{(float)Statistics.Mean}</td><td class=""lbl"">{(float)Statistics.Minimum}</td><td class=""lbl"">{(float)Statistics.Maximum}</td></tr>";
    }
}
