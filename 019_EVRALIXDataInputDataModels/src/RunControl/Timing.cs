/*
 * Describes the run's time window: a base date read as yyyy-MM-dd, a start time, and a count of
 * reference periods of RefTimePeriod seconds. The JSON-ignored properties derive the length and
 * end in days, calendar begin and end dates, and a unit label. SetDuration works the other way,
 * setting the start and the period count from two dates.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.RunControl;

public record Timing
{
    [JsonConverter(typeof(Converters.DateFormatConverter), "yyyy-MM-dd")]
    [JsonProperty("base_date")]
    public DateTime BaseDate
    {
        get => mdBaseDate;
        set => mdBaseDate = value;
    }

    [JsonProperty("start_time")]
    public double StartTime
    {
        get => mdStartTime;
        set => mdStartTime = value;
    }

    [JsonProperty("number_ref_periods")]
    public int NumberRefPeriods
    {
        get => miNumberRefPeriods;
        set => miNumberRefPeriods = value;
    }

    [JsonProperty("ref_time_period")]
    public double RefTimePeriod
    {
        get => mdRefTimePeriod;
        set => mdRefTimePeriod = value;
    }

    [JsonProperty("time_conversion")]
    public double TimeConversion
    {
        get => mdTimeConversion;
        set => mdTimeConversion = value;
    }

    [JsonIgnore]
    public double Length
    {
        // Gives days: 3 periods of 3600 s give 10800/86400 = 0.125. The setter truncates, so 0.13
        // days at 3600 s becomes 3 periods.
        get { return ((NumberRefPeriods * RefTimePeriod) / 86400.0); }
        set { NumberRefPeriods = (int)((value * 86400.0) / this.RefTimePeriod); }
    }

    [JsonIgnore]
    public double EndTime
    {
        // StartTime times TimeConversion gives seconds, which are converted to days and offset by
        // Length; with the default conversion, StartTime counts days.
        get { return ((StartTime * TimeConversion) / 86400.0) + Length; }
    }

    [JsonIgnore]
    public string TimeUnits
    {
        get
        {
            // Uses exact equality, so only these period lengths get a label.
            if (RefTimePeriod == 7 * 24 * 60 * 60)
                return "weeks";
            if (RefTimePeriod == 24 * 60 * 60)
                return "days";
            if (RefTimePeriod == 60 * 60)
                return "hours";
            if (RefTimePeriod == 60 * 30)
                return "half hours";
            if (RefTimePeriod == 60 * 15)
                return "15 minutes";
            if (RefTimePeriod == 60)
                return "minutes";
            if (RefTimePeriod == 1)
                return "seconds";
            return "(Unknown TREF)";
        }
    }

    [JsonIgnore]
    public DateTime DateBegin { get => BaseDate.AddSeconds(StartTime * TimeConversion); }

    [JsonIgnore]
    public DateTime DateEnd { get => BaseDate.AddSeconds((StartTime * TimeConversion) + (Length * 86400)); }

    [JsonIgnore]
    public string BaseDateString { get => BaseDate.ToString(Common.SystemHelpers.StringConstants.FormatDate); }

    private DateTime mdBaseDate = new(DateTime.Now.Year, 1, 1);
    private int miNumberRefPeriods = 1;
    private double mdRefTimePeriod = 60.0 * 60.0 * 24.0;
    private double mdTimeConversion = 24.0 * 60.0 * 60.0;

    [JsonIgnore]
    public int NTSPTC = 24;
    private double mdStartTime;

    /// <summary>
    /// Example with defaults: a begin two days after BaseDate gives StartTime 2, and ten days to
    /// the end gives 10 periods, truncated toward zero.
    /// </summary>
    public void SetDuration(DateTime timeBegin, DateTime timeEnd)
    {
        StartTime = timeBegin.Subtract(BaseDate).TotalSeconds / TimeConversion;
        var dt = timeEnd.Subtract(timeBegin).TotalSeconds;
        NumberRefPeriods = (int)(dt / RefTimePeriod);
    }
}
