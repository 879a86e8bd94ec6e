/*
 * Holds the limits a habitat map checks: a water-quality range, two window durations in hours, a
 * depth range, a date span and a file path. Both writers store the same CriticalType keys, one as
 * plain key=value lines and one through IniFile. ReadIniFile reads these keys back from an IniFile
 * section.
 */
using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;

namespace EVRALIX.EFDC;

public class WCCriticalType
{
    /// <summary>
    /// Allowed range of the aggregated water-quality value in GetData01. BuildWCList marks failed
    /// windows with LevelMin - 1 so the range test fails.
    /// </summary>
    public float LevelMin = 20f;

    public float LevelMax = 40f;

    /// <summary>
    /// Window length in hours. The Dur2 pass runs before Dur1, and a value of 0 or less skips its
    /// pass.
    /// </summary>
    public float Dur1 = 72f;

    /// <summary>
    /// Defaults to 0, so only the Dur1 pass runs and cells that fail become NaN.
    /// </summary>
    public float Dur2;

    /// <summary>
    /// Depth range every window step must keep; DepthMin is also the floor for tide-line cells.
    /// </summary>
    public float DepthMin = 1f;

    public float DepthMax = 50f;

    public DateTime dStart;

    public DateTime dEnd;

    /// <summary>
    /// File path: overlay polylines for option 1, the criteria or curve file for options 2 and 3.
    /// </summary>
    public string TideLine;

    public void WriteIniFile(StreamWriter fo, string Section)
    {
        // Floats and dates are formatted with the current culture.
        fo.WriteLine("CriticalType.LevelMin={0}", LevelMin);
        fo.WriteLine("CriticalType.LevelMax={0}", LevelMax);
        fo.WriteLine("CriticalType.Dur1={0}", Dur1);
        fo.WriteLine("CriticalType.Dur2={0}", Dur2);
        fo.WriteLine("CriticalType.DepthMin={0}", DepthMin);
        fo.WriteLine("CriticalType.DepthMax={0}", DepthMax);
        fo.WriteLine("CriticalType.dStart={0}", dStart);
        fo.WriteLine("CriticalType.dEnd={0}", dEnd);
        fo.WriteLine("CriticalType.TideLine={0}", TideLine);
    }

    public void WriteIniFile(IniFile fi, string Section)
    {
        fi.WriteFloat(Section, "CriticalType.LevelMin", LevelMin);
        fi.WriteFloat(Section, "CriticalType.LevelMax", LevelMax);
        fi.WriteFloat(Section, "CriticalType.Dur1", Dur1);
        fi.WriteFloat(Section, "CriticalType.Dur2", Dur2);
        fi.WriteFloat(Section, "CriticalType.DepthMin", DepthMin);
        fi.WriteFloat(Section, "CriticalType.DepthMax", DepthMax);
        fi.WriteDateTime(Section, "CriticalType.dStart", dStart);
        fi.WriteDateTime(Section, "CriticalType.dEnd", dEnd);
        fi.WriteString(Section, "CriticalType.TideLine", TideLine);
    }

    /// <summary>
    /// Missing keys give 0 for limits and durations, the current time for dates and an empty path,
    /// replacing the field defaults.
    /// </summary>
    public void ReadIniFile(IniFile fi, string Section)
    {
        LevelMin = fi.ReadFloat(Section, "CriticalType.LevelMin", 0f);
        LevelMax = fi.ReadFloat(Section, "CriticalType.LevelMax", 0f);
        Dur1 = fi.ReadFloat(Section, "CriticalType.Dur1", 0f);
        Dur2 = fi.ReadFloat(Section, "CriticalType.Dur2", 0f);
        DepthMin = fi.ReadFloat(Section, "CriticalType.DepthMin", 0f);
        DepthMax = fi.ReadFloat(Section, "CriticalType.DepthMax", 0f);
        dStart = fi.ReadDateTime(Section, "CriticalType.dStart", DateTime.Now);
        dEnd = fi.ReadDateTime(Section, "CriticalType.dEnd", DateTime.Now);
        TideLine = fi.ReadString(Section, "CriticalType.TideLine", string.Empty);
    }
}
