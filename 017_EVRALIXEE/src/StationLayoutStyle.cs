using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVRALIX.EE;

/// <summary>
/// Spreads one station chart's layout to other station charts. The layout is copied into a
/// scratch chart, without what belongs to the station itself (its series' station names, its
/// titles) and with the value axes set to autoscale. Applying the layout keeps the receiving
/// chart's own axis scales.
/// </summary>
internal static class StationLayoutStyle
{
    const string Section = "Layout";

    /// <summary>A scratch chart holding the station's layout: one empty series per station series,
    /// the station's settings copied in, series station names cleared, titles marked as not set by
    /// the user, and every value axis autoscaled with automatic major and minor ticks.</summary>
    public static EFDCChart SharedFrom(EFDCChart station, bool isCP)
    {
        var scratch = new EFDCChart { UpdateSize = false, IsInit = true };
        // One empty series per station series before the settings are copied in.
        for (int i = 0; i < station.Series.Count; i++) { scratch.Series.Add(new EFDCSeries()); }
        scratch.Set_Properties(station, true, isCP);

        foreach (var s in scratch.Series) { s.StationName = null; }   // series are the station itself
        // Titles are the station's own
        scratch.MainTitle.TextUserSet = false;
        scratch.SubTitle.TextUserSet = false;
        // Value ranges follow each station's own data
        foreach (var axis in ValueAxes(scratch, isCP))
        {
            axis.AutoScale = true;
            axis.AutoMajor = true;
            axis.AutoMinor = true;
        }
        return scratch;
    }

    /// <summary>Apply a layout on top of what the station already has, restoring the station's
    /// own value axis scales afterwards.</summary>
    public static void Apply(EFDCChart station, EFDCChart shared, bool isCP)
    {
        var axes = ValueAxes(station, isCP);
        var mine = axes.Select(Scale.Of).ToArray();
        // Pads the station with empty series until it has at least as many as the shared layout.
        // Series are never removed here.
        while (station.Series.Count < shared.Series.Count) { station.Series.Add(new EFDCSeries()); }
        // The station keeps its size and its data files; title texts and station names are not
        // copied by Set_Properties.
        bool updateSize = station.UpdateSize;
        var files = station.FilePaths;
        station.UpdateSize = false;
        station.Set_Properties(shared, true, isCP);
        station.UpdateSize = updateSize;
        station.FilePaths = files;
        for (int i = 0; i < axes.Length; i++) { mine[i].RestoreTo(axes[i]); }
    }

    /// <summary>A scratch profile chart holding the station's layout: settings copied in, titles
    /// marked as not set by the user, series station names cleared, and each axis of the first
    /// chart holding its fitted range.</summary>
    public static MultiChart SharedFrom(MultiChart station)
    {
        var scratch = new MultiChart { UpdateSize = false, IsInit = true };
        scratch.SetSetting(station, 1, true);
        scratch.MainTitle.TextUserSet = false;
        scratch.SubTitle.TextUserSet = false;
        // With no profile charts there are no series or axes to prepare.
        if (scratch.ListCharts is { Count: > 0 })
        {
            var chart = scratch.ListCharts[0];
            foreach (var series in chart.Series) { series.StationName = null; }   // series are the station itself
            foreach (var axis in ProfileAxes(chart)) { axis.HoldFittedRange(); }  // settings only
        }
        return scratch;
    }

    public static void Apply(MultiChart station, MultiChart shared)
    {
        // With no profile charts there are no scales to save or restore.
        var axes = station.ListCharts is { Count: > 0 } ? ProfileAxes(station.ListCharts[0]) : Array.Empty<ChartAxis>();
        var mine = axes.Select(Scale.Of).ToArray();
        // SetSetting also takes over the size, which stays the station's own.
        var size = station.Size;
        int width = station.cWidth, height = station.cHeight;
        station.SetSetting(shared, station.ListCharts?.Count ?? 1, true);
        station.cWidth = width; station.cHeight = height; station.Size = size;
        for (int i = 0; i < axes.Length; i++) { mine[i].RestoreTo(axes[i]); }
    }

    /// <summary>True when <paramref name="shared"/> describes the same appearance as
    /// <paramref name="station"/>: the style keys of both are compared, leaving out what describes
    /// the station only and the shared chart's series beyond the station's series count.</summary>
    public static bool SameStyle(EFDCChart station, EFDCChart shared)
    {
        var mine = StyleKeys(station);
        var common = StyleKeys(shared);
        // For a MultiChart, the series of its first profile chart are counted.
        int seriesCount = station is MultiChart multi && multi.ListCharts?.Count > 0
            ? multi.ListCharts[0].Series.Count
            : station.Series.Count;
        // Drops shared series keys numbered above the station's series count. With 2 station
        // series, "Series_3|Color" is dropped and "Series_2|Color" is kept. Keys outside a series
        // give 0 and are always kept.
        foreach (var key in common.Keys.Where(key => SeriesNumber(key) > seriesCount).ToList()) { common.Remove(key); }
        // Equal only if both sides hold exactly the same keys with identical value strings.
        return mine.Count == common.Count
            && mine.All(entry => common.TryGetValue(entry.Key, out var value) && value == entry.Value);
    }

    /// <summary>The chart's layout settings as "part|key" pairs, without the keys that describe
    /// the station only.</summary>
    static Dictionary<string, string> StyleKeys(EFDCChart layout)
    {
        var keys = new Dictionary<string, string>();
        using (var ms = new System.IO.MemoryStream())
        {
            // Writing UTF-8 without a byte order mark keeps the first header clean once decoded.
            // leaveOpen lets the stream be read after the writer is disposed, and disposing the
            // writer flushes it first.
            using (var sw = new System.IO.StreamWriter(ms, new UTF8Encoding(false), 4096, leaveOpen: true))
            { layout.WriteIniFile(sw, Section); }
            string part = "";
            foreach (var raw in Encoding.UTF8.GetString(ms.ToArray()).Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.StartsWith("["))
                {
                    var header = line.Trim('[', ']');
                    // Skips the section name and one separator character. For example, with
                    // Section "Layout", a header of "Layout" plus a separator and "LeftAxis" gives
                    // part "LeftAxis". A header no longer than the section gives "".
                    part = header.Length > Section.Length ? header.Substring(Section.Length + 1) : "";
                }
                else
                {
                    int eq = line.IndexOf('=');
                    // eq > 0 skips blank lines and lines that start with '='. A repeated part and
                    // key keeps the last value.
                    if (eq > 0) { keys[part + "|" + line.Substring(0, eq)] = line.Substring(eq + 1); }
                }
            }
        }
        // ToList copies the matching keys first, so the dictionary is not changed while it is
        // being enumerated.
        foreach (var key in keys.Keys.Where(key => DescribesStation(key, keys)).ToList()) { keys.Remove(key); }
        return keys;
    }

    static bool DescribesStation(string key, Dictionary<string, string> keys)
    {
        int bar = key.IndexOf('|');
        string part = key.Substring(0, bar), leaf = key.Substring(bar + 1);
        // A missing key counts as not matching the expected value.
        bool qd(string other, string expected = "True") =>
            keys.TryGetValue(part + "|" + other, out var v) && v == expected;
        if (leaf == "nSeries") { return true; }
        foreach (var titled in new[] { "Parent.MainTitle.", "Parent.SubTitle." })
        {
            if (part == "" && leaf.StartsWith(titled))
            {
                var sub = leaf.Substring(titled.Length);
                // Title text is left out only while it is not user set, which is the state
                // SharedFrom leaves it in.
                return (sub == "Text" || sub == "TextUserSet") && qd(titled + "TextUserSet", false.ToString());
            }
        }
        if (part == "")
        {
            return leaf == "IsInit" || leaf == "nFileDataPaths"
                || leaf == "Width" || leaf == "Height"
                || leaf == "Parent.Width" || leaf == "Parent.Height"
                || leaf.StartsWith("FilePath_")
                || leaf.StartsWith("SeriesIdx");
        }
        switch (part)
        {
            case "MainTitle": case "SubTitle":
                return (leaf == "Text" || leaf == "TextUserSet")
                    && qd("TextUserSet", false.ToString());
            case "Legend":
                return leaf == "Height" || leaf == "Width";
            default:
                if (part.EndsWith("Axis"))
                {
                    // Min, Max and Origin follow the data when the axis autoscales or is fitted,
                    // so they describe the station rather than the style.
                    return leaf.StartsWith("Title.Text") || leaf.StartsWith("parUnits_")
                        || ((leaf == "Min" || leaf == "Max" || leaf == "Origin")
                            && (qd("AutoScale") || qd("Fitted")))
                        || (leaf == "Major" && qd("AutoMajor"))
                        || (leaf == "Minor" && qd("AutoMinor"))
                        || (leaf == "Format" && qd("AutoPrec"));
                }
                if (part.StartsWith("Series_"))
                {
                    return leaf == "Title" || leaf == "Station"
                        || leaf == "CellIdx" || leaf == "LayerIdx"
                        || leaf == "XMin" || leaf == "XMax"
                        || leaf == "YMin" || leaf == "YMax";
                }
                return false;
        }
    }

    /// <summary>
    /// 7 is the length of "Series_". For "Series_12|Color" this reads 12; a number that does not
    /// parse gives 0.
    /// </summary>
    static int SeriesNumber(string key) => key.StartsWith("Series_") && int.TryParse(key.Substring(7, key.IndexOf('|') - 7), out var n) ? n : 0;

    /// <summary>The value axes of a chart — the scale a layout shares among stations.</summary>
    static ChartAxis[] ValueAxes(EFDCChart chart, bool isCP) =>
        isCP ? new[] { chart.LeftAxis, chart.RightAxis, chart.BottomAxis, chart.TopAxis }
             : new[] { chart.LeftAxis, chart.RightAxis };

    static ChartAxis[] ProfileAxes(EFDCChart profile) =>
        new[] { profile.BottomAxis, profile.LeftAxis, profile.TopAxis, profile.RightAxis };

    /// <summary>One axis's values, to put a station's own scale back on its axis.</summary>
    readonly record struct Scale(bool Auto, double Min, double Max, double Origin, bool AutoMajor, bool AutoMinor, double Major, double Minor)
    {
        public static Scale Of(ChartAxis axis) =>
            new(axis.AutoScale, axis.MinVal, axis.MaxVal, axis.OriginVal, axis.AutoMajor, axis.AutoMinor, axis.MajorInterval, axis.MinorInterval);

        public void RestoreTo(ChartAxis axis)
        {
            axis.AutoScale = Auto;
            axis.MinVal = Min;
            axis.MaxVal = Max;
            axis.OriginVal = Origin;
            axis.AutoMajor = AutoMajor;
            axis.AutoMinor = AutoMinor;
            axis.MajorInterval = Major;
            axis.MinorInterval = Minor;
        }
    }
}
