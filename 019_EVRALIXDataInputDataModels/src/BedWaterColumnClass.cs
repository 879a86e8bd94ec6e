/*
 * Constituent class with separate water-column and bed initial conditions, a display unit and a
 * transport threshold. The two statistics properties summarize each set of initial conditions as a
 * constant, as cached data statistics, or as zeros. Clone deep-copies both sets and clears those
 * caches. HtmlReport shows only the water summary, and the validator below checks the name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using FluentValidation;
using MathNet.Numerics.Statistics;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

public class BedWaterColumnClass : BaseConstituentClass, IBedWaterInitialConditions, ICloneable
{
    public BedWaterColumnClass(int id)
    {
        // Property initializers run before this body, so Name is still "class" here and always
        // becomes "Class {id}"; for example, id 3 gives "Class 3".
        if (Name == "class")
        {
            Name = $"Class {id}";
        }
    }

    public BedWaterColumnClass()
    {
    }

    [JsonIgnore, Browsable(false)]
    public override Parameters ParID { get; set; }

    /// <summary>
    /// Read-only in code but serialized, so the file carries Unit's label even though Unit itself
    /// is not serialized and defaults to milligrams per liter.
    /// </summary>
    [JsonProperty("unit_label", Order = 3), DisplayName("Unit Label"), Display(Order = 4)]
    public string UnitLabel => Unit.Abbr;

    [JsonProperty("enabled", Order = 2), DisplayName("Enabled"), Display(Order = 3), Browsable(false)]
    public override bool IsActive { get; set; }

    [JsonProperty("transport_limit", Order = 23), DisplayName("Transport Threshold")]
    public virtual float WCLimit { get; set; }

    [JsonProperty("name", Order = 0), Display(Order = 0)]
    public override string Name { get; set; } = "class";

    [JsonIgnore, Browsable(false)]
    public Units Unit { get; set; } = new UnitDensityMilligramPerLiter();

    [JsonProperty("initial_conditions_water", Order = 21)]
    public InitialConditionsBase InitialConditionsWater { get; set; } = new InitialConditionsBase();

    [JsonProperty("initial_conditions_bed", Order = 22)]
    public InitialConditionsBase InitialConditionsBed { get; set; } = new InitialConditionsBase();

    public  string NameWithUnits() => Name + " (" + UnitLabel + ")";

    /// <summary>
    /// Declared with new rather than override, so a call through a BaseConstituentClass reference
    /// gets the base format without units.
    /// </summary>
    public new string NameWithID()
    {
        return $"[{ID}] {Name} ({UnitLabel})";
    }

    public override string ToString()
    {
        return Name;
    }
    
    public virtual object Clone()
    {
        // MemberwiseClone copies references, so both initial-condition objects are cloned
        // separately and the caches are cleared so the copy computes its own statistics; Unit
        // stays shared.
        var clone = (BedWaterColumnClass)MemberwiseClone();
        clone.InitialConditionsWater = (InitialConditionsBase)InitialConditionsWater?.Clone();
        clone.InitialConditionsBed   = (InitialConditionsBase)InitialConditionsBed?.Clone();
        clone._statisticsWater                  = null;
        clone._statisticsBed                    = null;
        return clone;
    }

    [JsonIgnore]
    public DescriptiveStatistics StatisticsWater => GetWaterStatistics();

    [JsonIgnore]
    public DescriptiveStatistics StatisticsBed   => GetBedStatistics();

    private DescriptiveStatistics _statisticsWater;
    private DescriptiveStatistics _statisticsBed;

    private DescriptiveStatistics GetWaterStatistics()
    {
        // A constant becomes two copies of its value, so mean, minimum and maximum all equal the
        // constant; this result is not cached.
        if (InitialConditionsWater?.Provider?.Method == DataSource.Constant)
        {
            double val = InitialConditionsWater.IcConstant;
            return new DescriptiveStatistics(new[] { val, val });
        }

        if (InitialConditionsWater?.Data?.Values?.Length > 0)
        {
            // Computed once and then reused, so later edits to the data are not reflected until a
            // clone starts with a cleared cache.
            return _statisticsWater ?? (_statisticsWater = InitialConditionsWater.Data.Statistics.GetStatisticsForAllValues());
        }

        // With neither a constant nor data, two zeros give a mean, minimum and maximum of 0.
        return new DescriptiveStatistics(new double[2]);
    }

    private DescriptiveStatistics GetBedStatistics()
    {
        if (InitialConditionsBed?.Provider?.Method == DataSource.Constant)
        {
            double val = InitialConditionsBed.IcConstant;
            return new DescriptiveStatistics(new[] { val, val });
        }

        if (InitialConditionsBed?.Data?.Values?.Length > 0)
        {
            return _statisticsBed ?? (_statisticsBed = InitialConditionsBed.Data.Statistics.GetStatisticsForAllValues());
        }

        return new DescriptiveStatistics(new double[2]);
    }

    [JsonIgnore]
    public string HtmlReport => $@"<tr><td>{ID}</td><td>{NameWithUnits()}</td>" +
                                $@"<td class=""lbl"">{StatisticsWater.Mean:F4}</td><td class=""lbl"">{StatisticsWater.Minimum:F4}</td><td class=""lbl"">{StatisticsWater.Maximum:F4}</td></tr>";

}

public class BedWaterColumnClassValidator : AbstractValidator<BedWaterColumnClass>
{
    public BedWaterColumnClassValidator()
    {
        // Name must be non-empty and at most 100 characters.
        RuleFor(x => x.Name)
            .NotEmpty().WithMessage("Name is required.")
            .Length(0, 100).WithMessage("Name must be 100 characters or less.");
    }
}
