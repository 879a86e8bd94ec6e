using System;
using System.ComponentModel;


namespace EVRALIX
{
    /// <summary>
    /// How an axis maps values: linear, logarithmic or date and time.
    /// </summary>
    public enum TransformationType
    {
        [Description("Linear")]
        Linear,
        [Description("Logarithmic")]
        Logarithmic,
        [Description("DateTime")]
        DateTime,
        // The names other callers give the same kinds.
        Numeric = Linear,
        Time = DateTime,
        Date = DateTime,
        Datetime = DateTime,
        Temporal = DateTime,
        // Cumulative distribution: the percentile axis the chart window sets for its probability
        // (exceedance) plots.
        [Description("CDF")]
        CDF = 3,
    }

    /// <summary>
    /// Spacing unit of ticks on a date and time axis.
    /// </summary>
    public enum DateTickType
    {
        [Description("YearTick")]
        YearTick,
        [Description("MonthTick")]
        MonthTick,
        [Description("WeekTick")]
        WeekTick,
        [Description("DayTick")]
        DayTick,
        [Description("HourTick")]
        HourTick,
        [Description("MinTick")]
        MinTick,
        [Description("SecondTick")]
        SecondTick,
        // The names the chart options dialog gives the same spacings.
        Yearly = YearTick,
        Monthly = MonthTick,
        Weekly = WeekTick,
        Daily = DayTick,
        Hourly = HourTick,
        MinuteTick = MinTick,
        // The names the date axis dialog gives them.
        YEARS = YearTick,
        MONTHS = MonthTick,
        WEEKS = WeekTick,
        DAYS = DayTick,
        HOURS = HourTick,
        MINUTES = MinTick,
    }


    /// <summary>
    /// Layout choice: none, apply the current settings, or load a saved layout.
    /// </summary>
    public enum ApplyLayoutOption
    {
        [Description("None")]
        None,
        [Description("ApplyCurrentSetting")]
        CurrentSetting,
        [Description("LoadLayout")]
        LoadLayout,
        // The names the plot windows (016) give a stored layout that is to be applied: a
        // calibration station's layout (Yes) and the chart titles it gives each chart (EachChart).
        [Description("LoadLayout")] Yes = LoadLayout,
        [Description("LoadLayout")] EachChart = LoadLayout
    }

    /// <summary>
    /// Tracking-cursor readout of the chart: off, the nearest data point, or every series' value
    /// at the cursor.
    /// </summary>
    public enum ChartTrackingMode
    {
        [Description("None")]
        None,
        [Description("NearestPoint")]
        NearestPoint,
        [Description("AllSeries")]
        AllSeries
    }
}
