using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages;

/// <summary>
/// Count is get-only and derived from Subsets. It is written to JSON, but a "count" value read back
/// is not applied. The number of subsets always comes from the list.
/// </summary>
public class TimeSeriesHighFreq
{
    // Enable high-frequency time series output
    // create_field_timeseries_hifreq (A130 if doesn't have leading #)
    [JsonProperty("enable")]
    public bool Enable { get; set; }

    // Number of output subsets (subsethifreqgrp)
    // From A130+ - number of subsets
    [JsonProperty("count")]
    public int Count => Subsets.Count;

    [JsonProperty("subsets")]
    public List<TimeSeriesSubset> Subsets { get; set; } = new List<TimeSeriesSubset>();


    /// <summary>
    /// Clones each subset in list order. Subsets must be non-null.
    /// </summary>
    public TimeSeriesHighFreq Clone()
    {
        return new TimeSeriesHighFreq()
        {
            Enable = Enable,
            Subsets = Subsets.Select(s => s.Clone()).ToList(),
        };
    }

    /// <summary>
    /// A new validator is built on each call. Every failure is written to the console with the
    /// property name, and only the overall result is returned.
    /// </summary>
    public bool Validate()
    {
        var validator = new TimeSeriesHighFreqValidator();

        var result = validator.Validate(this);

        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(TimeSeriesHighFreq)} - { error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }

        return result.IsValid;
    }
}

public class TimeSeriesHighFreqValidator : AbstractValidator<TimeSeriesHighFreq>
{
    public TimeSeriesHighFreqValidator()
    {

    }
}

// A130
public class TimeSeriesSubset
{
    // Location option for high-frequency output (locationoption)
    // This also requires A131/A132 record with cell locations
    // 1 --- from the shelected cells above where this card is enabled
    // 2 --- select cells here using * to exclude from file, Card A131 and A132 excluded
    [JsonProperty("location_option")]
    public int LocationOption { get; set; } = 1;

    // Julian date to start high-frequency output (subsethifreq[i].jdate_start)
    // Output begins at this date/time
    [JsonProperty("jdate")]
    public double JDate { get; set; }

    // Time duration of each subset in hours (subsethifreqd)
    [JsonProperty("duration")]
    public float Duration { get; set; } = 0;

    // Time interval between outputs in seconds (subsethifreqt)
    // Typical values: 300-1800 seconds (5-30 minutes)
    // This also required A133, to declare list of variable to save - timeseriesparams_hifreq
    [JsonProperty("interval")]
    public float Interval { get; set; } = 0;

    // List of cells to output (A131 cells)
    // Number of cells for high-frequency output (nhifreqcells)
    // From A130 if last parameter empty string or not
    [JsonProperty("cell_count")]
    public int CellCount => Cells.X.Count;

    /// <summary>
    /// CellCount is read from Cells.X.Count, so the X list decides the reported cell count.
    /// </summary>
    [JsonProperty("cells")] 
    public Cells Cells { get; set; } = new Cells();

    /// <summary>
    /// Not serialized. Clone and UpdateSetting leave it unset.
    /// </summary>
    [JsonIgnore]
    public DateTime Time { get; set; }

    public TimeSeriesSubset Clone()
    {
        return new TimeSeriesSubset()
        {
            LocationOption = LocationOption,
            JDate = JDate,
            Duration = Duration,
            Interval = Interval,
            Cells = Cells.Clone(),
        };
    }

    public bool Validate()
    {
        var validator = new TimeSeriesSubsetValidator();

        var result = validator.Validate(this);

        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(TimeSeriesSubset)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }

        return result.IsValid;
    }

    /// <summary>
    /// A null argument does nothing. Otherwise copies the settings from other into this instance.
    /// </summary>
    public void UpdateSetting(TimeSeriesSubset? other)
    {
        if (other == null) return;
        LocationOption = other.LocationOption;
        JDate = other.JDate;
        Duration = other.Duration;
        Interval = other.Interval;
        // A new Cells is built from copies of other's lists. Later edits on either side stay
        // separate, and holders of the old Cells keep its values. A null Cells or null list on
        // other becomes an empty list.
        Cells = new()
        {
            X = new List<int>(other.Cells?.X ?? new List<int>()),
            Y = new List<int>(other.Cells?.Y ?? new List<int>()),
            I = new List<int>(other.Cells?.I ?? new List<int>()),
            J = new List<int>(other.Cells?.J ?? new List<int>()),
            Names = new List<string>(other.Cells?.Names ?? new List<string>()),
        };
    }
}

public class TimeSeriesSubsetValidator : AbstractValidator<TimeSeriesSubset>
{
    public TimeSeriesSubsetValidator()
    {

    }
}
