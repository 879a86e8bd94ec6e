/*
 * Models measurement units as subclasses that each fix a category, numeric ID, name, abbreviation
 * and a linear scale and offset relative to their category's base unit, the one with scale 1 and
 * offset 0. Every conversion passes through that base: ToBase multiplies by the scale and adds the
 * offset, FromBase inverts it, and the static Convert does both in one expression. Static lookups
 * scan this assembly by reflection and create instances of the concrete subclasses to match on ID,
 * abbreviation or category. A unit can also be written to, and read back from, INI-style settings
 * under a key prefix.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.UnitConversion;

/// <summary>
/// Equality, hashing and ordering use only the abbreviation, so two units with the same Abbr are
/// equal whatever their category, ID or scale.
/// </summary>
[Serializable]
public abstract class Units : IComparable<Units>, IUnits
{
    /// <summary>
    /// Matched by GetUnits(int) and written out as the ".ID" key.
    /// </summary>
    protected int m_Id;
    protected string m_Name;
    /// <summary>
    /// The abbreviation is the unit's identity for Equals, GetHashCode, CompareTo and
    /// GetUnits(string).
    /// </summary>
    protected string m_Abbr;
    /// <summary>
    /// Added after scaling in ToBase; it is zero for every unit defined here, so Convert and
    /// ConvertDelta give the same result for them.
    /// </summary>
    protected double m_Offset;
    /// <summary>
    /// Starts at 1 so an instance built by a parameterless constructor converts values unchanged
    /// instead of dividing by zero in FromBase.
    /// </summary>
    protected double m_Scale = 1;
    protected UnitCategory m_Category;

    /// <summary>
    /// Category and ID are left out of Newtonsoft JSON output; Scale, Offset, Abbr and Name are
    /// serialized.
    /// </summary>
    [JsonIgnore] public UnitCategory Category => m_Category;
    [JsonIgnore] public int ID => m_Id;
    public double Scale => m_Scale;
    public double Offset => m_Offset;
    public string Abbr => m_Abbr;

    public string Name => m_Name;

    /// <summary>
    /// Leaves ID 0, null name and abbreviation, scale 1 and offset 0; subclasses such as
    /// UnitDimensionless fill fields in themselves.
    /// </summary>
    public Units()
    {
    }

    public Units(UnitCategory category, int id, string name, string abbr, double scale, double offset)
    {
        m_Category = category;
        m_Id = id;
        m_Name = name;
        m_Abbr = abbr;
        m_Scale = scale;
        m_Offset = offset;
    }

    /// <summary>
    /// Copies all six fields from another unit, after which this instance equals it; a null
    /// argument leaves this instance unchanged.
    /// </summary>
    public void GetUnits(Units unit)
    {
        if (unit == null) return;
        this.m_Category = unit.Category;
        this.m_Id = unit.ID;
        this.m_Name = unit.Name;
        this.m_Abbr = unit.Abbr;
        this.m_Scale = unit.Scale;
        this.m_Offset = unit.Offset;
    }

    /// <summary>
    /// Same result as toUnit.FromBase(fromUnit.ToBase(value)) in one expression; e.g. 1 foot to
    /// inches is (1 × 0.3048 + 0 − 0) / 0.0254 = 12. Both units are dereferenced, so neither may be
    /// null.
    /// </summary>
    public static double Convert(double value, Units fromUnit, Units toUnit)
    {
        return (value * fromUnit.Scale + fromUnit.Offset - toUnit.Offset) / toUnit.Scale;
    }

    /// <summary>
    /// Converts the value of this unit to another.
    /// </summary>
    /// <param name="value">The value of this unit.</param>
    /// <param name="toUnit">The unit of the result.</param>
    /// <returns>The value of the <paramref name="toUnit"/>.</returns>
    public double ConvertTo(double value, Units toUnit)
    {
        // Convert to base.
        double baseValue = ToBase(value);

        // Return the value if the unit is null.
        if (toUnit == null)
            return baseValue;

        // Convert from base to other unit and return.
        return toUnit.FromBase(baseValue);
    }

    /// <summary>
    /// Converts from the value of another unit to the value of this unit.
    /// </summary>
    /// <param name="value">The value of the<paramref name="fromUnit"/>.</param>
    /// <param name="fromUnit">The unit of the source value.</param>
    /// <returns>The value of this unit.</returns>
    public double ConvertFrom(double value, Units fromUnit)
    {
        // Convert from to base.
        double baseValue = fromUnit.ToBase(value);

        // Convert from base to this and return.
        return FromBase(baseValue);
    }

    /// <summary>
    /// Converts a value of this unit to base.
    /// </summary>
    /// <param name="value">The value of this unit.</param>
    /// <returns>The value of the base unit.</returns>
    public double ToBase(double value)
    {
        // Return converted value.
        return value * m_Scale + m_Offset;
    }

    /// <summary>
    /// Converts a value of this unit from base.
    /// </summary>
    /// <param name="value">The value of the base unit.</param>
    /// <returns>The value of this unit.</returns>
    public double FromBase(double value)
    {
        // Return converted value.
        return (value - m_Offset) / m_Scale;
    }

    /// <summary>
    /// Returns the abbreviation as " (m)" with a leading space, or an empty string when there is
    /// none, so ToString can append it directly.
    /// </summary>
    public string AsPrefix()
    {
        if (string.IsNullOrEmpty(m_Abbr)) return "";
        return " (" + m_Abbr + ")";
    }

    /// <summary>
    /// Orders by abbreviation with the current culture's string comparison, not by name, ID or
    /// scale.
    /// </summary>
    public int CompareTo(Units other)
    {
        return string.Compare(m_Abbr, other.Abbr);
    }

    public override bool Equals(object obj)
    {
        // Anything that is not a Units gives false; otherwise only the abbreviations are compared,
        // ordinally and case-sensitively.
        if (obj == null || !(obj is Units)) return false;
        return m_Abbr.Equals((obj as Units).Abbr);
    }

    public override int GetHashCode()
    {
        // Hashes the same abbreviation that Equals compares, keeping the two consistent.
        return m_Abbr.GetHashCode();
    }

    /// <summary>
    /// Gives the name followed by the bracketed abbreviation, e.g. "meter (m)" for UnitLengthMeter,
    /// or just the name when Abbr is empty.
    /// </summary>
    public override string ToString()
    {
        return $"{m_Name}{AsPrefix()}";
    }

    /// <summary>
    /// Writes one key=value line per field, each key being the prefix, a dot and the field name,
    /// e.g. "X.Scale=1000" for kilometers with prefix "X"; the category is written as its integer
    /// value and Scale and Offset use current-culture double formatting.
    /// </summary>
    public void WriteIniFile(System.IO.StreamWriter fo, string prefix)
    {
        fo.WriteLine($"{prefix}.ID={m_Id}");
        fo.WriteLine($"{prefix}.Category={(int)m_Category}");
        fo.WriteLine($"{prefix}.Name={m_Name}");
        var bytes = System.Text.Encoding.UTF8.GetBytes(m_Abbr);
        fo.WriteLine($"{prefix}.Abbr={System.Text.Encoding.UTF8.GetString(bytes)}");
        fo.WriteLine($"{prefix}.Scale={m_Scale}");
        fo.WriteLine($"{prefix}.Offset={m_Offset}");
    }

    /// <summary>
    /// Saves the same six keys as WriteIniFile, under the given section, through
    /// AppSettings.SaveSettingSession instead of a stream.
    /// </summary>
    public void UpdateIniFile(string section, string prefix)
    {
        AppSettings.SaveSettingSession(section, $"{prefix}.ID", m_Id.ToString());
        AppSettings.SaveSettingSession(section, $"{prefix}.Category", ((int)m_Category).ToString());
        AppSettings.SaveSettingSession(section, $"{prefix}.Name", m_Name);
        var bytes = System.Text.Encoding.UTF8.GetBytes(m_Abbr);
        AppSettings.SaveSettingSession(section, $"{prefix}.Abbr", $"{System.Text.Encoding.UTF8.GetString(bytes)}");
        AppSettings.SaveSettingSession(section, $"{prefix}.Scale", m_Scale.ToString());
        AppSettings.SaveSettingSession(section, $"{prefix}.Offset", m_Offset.ToString());
    }

    /// <summary>
    /// Reads the keys written by WriteIniFile and UpdateIniFile, passing ID 0, category 0, empty
    /// name and abbreviation, scale 1 and offset 0 as defaults. Every field is overwritten, so the
    /// instance then converts with the stored scale and offset whatever its own subclass is.
    /// </summary>
    public void ReadIniFile(IniFile fi, string section, string prefix)
    {
        this.m_Id = fi.ReadInteger(section, prefix + ".ID", 0);
        this.m_Category = (UnitCategory)fi.ReadInteger(section, prefix + ".Category", 0);
        this.m_Name = fi.ReadString(section, prefix + ".Name", "");
        this.m_Abbr = fi.ReadString(section, prefix + ".Abbr", "");
        this.m_Scale = fi.ReadDouble(section, prefix + ".Scale", 1);
        this.m_Offset = fi.ReadDouble(section, prefix + ".Offset", 0);
    }


    /// <summary>
    /// Gets an Units instance that is associated with a specified id.
    /// </summary>
    /// <param name="id">The unit id.</param>
    /// <returns>The Units instance that matches the specified id, or <c>null</c>
    /// if there is no match.</returns>
    public static Units GetUnits(int id)
    {
        // Look for Units subtype through reflection.
        Type baseType = typeof(Units);
        // Candidates are the non-abstract Units subclasses in the assembly that declares Units, so
        // abstract category bases such as UnitLength are skipped.
        System.Collections.Generic.IEnumerable<Type> query = from t in Assembly.GetAssembly(baseType).GetTypes()
            where t.IsClass && !t.IsAbstract && (t.IsSubclassOf(baseType) || t == baseType)
            select t;

        foreach (Type type in query)
        {
            // Each candidate is built with its parameterless constructor, so every lookup
            // allocates new instances and rescans the assembly.
            var u = (Units)Activator.CreateInstance(type, null);
            // Returns the first candidate whose ID matches, in the order GetTypes yields the
            // types.
            if (u.ID == id)
                return u;
        }

        // Reached when no candidate has the ID.
        return null;
    }


    /// <summary>
    /// Gets an Units instance that is associated with a specified abbreviation.
    /// </summary>
    /// <param name="abbr">The name abbreviation.</param>
    /// <returns>The Units instance that matches the specified abbreviation, or <c>null</c>
    /// if there is no match.</returns>
    public static Units GetUnits(string abbr)
    {
        // Look for Units subtype through reflection.
        Type baseType = typeof(Units);
        System.Collections.Generic.IEnumerable<Type> query = from t in Assembly.GetAssembly(baseType).GetTypes()
            where t.IsClass && !t.IsAbstract && (t.IsSubclassOf(baseType) || t == baseType)
            select t;

        foreach (Type type in query)
        {
            var u = (Units)Activator.CreateInstance(type, null);
            // Ordinal, case-sensitive match, so "mL" finds UnitVolumeMilliliter while "ML" finds
            // UnitVolumeMegaLiter.
            if (u.Abbr == abbr)
                return u;
        }

        // Reached when no candidate has the abbreviation.
        return null;
    }

    /// <summary>
    /// Iterate through all the units that match the specified unit category.
    /// </summary>
    /// <param name="category">The category.</param>
    /// <returns>The Units instances that match the specified category.</returns>
    public static System.Collections.Generic.IEnumerable<Units> GetUnitsByCategory(UnitCategory category)
    {
        // Look for Units subtype through reflection.
        Type baseType = typeof(Units);
        System.Collections.Generic.IEnumerable<Type> query = from t in Assembly.GetAssembly(baseType).GetTypes()
            where t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType)
            select t;

        // The sequence is lazy: the reflection scan runs only when it is enumerated, each
        // enumeration creates fresh instances, and every match is yielded rather than only the
        // first.
        foreach (Type type in query)
        {
            var u = (Units)Activator.CreateInstance(type, null);
            if (u.Category == category)
                yield return u;
        }
    }



    /// <summary>
    /// Converts the delta of this unit to another.
    /// </summary>
    /// <param name="delta">The delta of this unit.</param>
    /// <param name="toUnit">The unit to convert the delta.</param>
    /// <returns>The delta of the <paramref name="toUnit"/>.</returns>
    public static double ConvertDelta(double delta, Units fromUnit, Units toUnit)
    {
        // Offsets are left out because they cancel in a difference, leaving only the ratio of
        // scales; e.g. a 3-hour span is 3 × 3600 / 60 = 180 minutes.
        return (delta * fromUnit.Scale) / toUnit.Scale;
    }
}

/// <summary>
/// Concrete, so the reflection lookups instantiate it too.
/// </summary>
public class UnitDimensionless : Units
{
    /// <summary>
    /// Gives ID 99000, empty name and abbreviation, scale 1, offset 0 and the category enum's
    /// default value, so ToString returns an empty string.
    /// </summary>
    public UnitDimensionless()
    {
        m_Id = 99000;
        m_Name = "";
        m_Abbr = "";
    }

    /// <summary>
    /// Used by the dimensionless subclasses to fix their category to Dimensionless.
    /// </summary>
    public UnitDimensionless(int id, string name, string abbr, double scale, double offset) : base(
        UnitCategory.Dimensionless, id, name, abbr, scale, offset)
    {
    }
}

public class UnitFraction : UnitDimensionless
{
    public UnitFraction() : base(99000, "fraction", "-", 1, 0)
    {
    }
}

public class UnitPercent : UnitDimensionless
{
    /// <summary>
    /// A scale of 0.01 turns 50 percent into 0.5 of the base: 50 × 0.01 = 0.5.
    /// </summary>
    public UnitPercent() : base(99001, "percent", "%", 0.01, 0)
    {
    }
}

/// <summary>
/// Abstract, so lookups skip it; its parameterless constructor only sets the name, while the length
/// units below chain to the other constructor.
/// </summary>
public abstract class UnitLength : Units
{
    public UnitLength()
    {
        m_Name = "Length";
    }

    /// <summary>
    /// Fixes the category to Length for every subclass.
    /// </summary>
    public UnitLength(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Length, id,
        name, abbr, scale, offset)
    {
    }
}

public class UnitLengthMeter : UnitLength
{
    /// <summary>
    /// Base unit for length: scale 1 and offset 0 leave values unchanged in ToBase and FromBase.
    /// </summary>
    public UnitLengthMeter() : base(1000, "meter", "m", 1, 0)
    {
    }
}

public class UnitLengthKilometer : UnitLength
{
    public UnitLengthKilometer() : base(1001, "kilometer", "km", 1000, 0)
    {
    }
}

public class UnitLengthCentimeter : UnitLength
{
    public UnitLengthCentimeter() : base(1007, "centimeter", "cm", 0.01, 0)
    {
    }
}

public class UnitLengthMillimeter : UnitLength
{
    public UnitLengthMillimeter() : base(1002, "millimeter", "mm", 0.001, 0)
    {
    }
}

public class UnitLengthMicrometer : UnitLength
{
    public UnitLengthMicrometer() : base(1008, "micrometer", "μm", 0.000001, 0)
    {
    }
}

public class UnitLengthNauticalMile : UnitLength
{
    public UnitLengthNauticalMile() : base(1009, "nautical mile", "nmi", 1852, 0)
    {
    }
}

public class UnitLengthMile : UnitLength
{
    /// <summary>
    /// Scale is feet per mile times meters per foot: 5280 × 12 × 0.0254 = 1609.344 meters.
    /// </summary>
    public UnitLengthMile() : base(1005, "mile", "mi", 12.0 * 0.0254 * 5280.0, 0)
    {
    }
}

public class UnitLengthYard : UnitLength
{
    public UnitLengthYard() : base(1006, "yard", "yd", 0.9144, 0)
    {
    }
}

public class UnitLengthFoot : UnitLength
{
    /// <summary>
    /// 12 inches of 0.0254 m each give 0.3048 m.
    /// </summary>
    public UnitLengthFoot() : base(1003, "foot", "ft", 12.0 * 0.0254, 0)
    {
    }
}

public class UnitLengthInch : UnitLength
{
    public UnitLengthInch() : base(1004, "inch", "in", 0.0254, 0)
    {
    }
}

/// <summary>
/// Same pattern as UnitLength, fixing the category to Area.
/// </summary>
public abstract class UnitArea : Units
{
    public UnitArea()
    {
        m_Name = "Area";
    }

    public UnitArea(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Area, id, name,
        abbr, scale, offset)
    {
    }
}

public class UnitAreaSqMeter : UnitArea
{
    /// <summary>
    /// Base unit for area.
    /// </summary>
    public UnitAreaSqMeter() : base(3200, "square meter", "m²", 1, 0)
    {
    }
}

public class UnitAreaSqKilometer : UnitArea
{
    public UnitAreaSqKilometer() : base(3205, "square kilometer", "km²", 1000000, 0)
    {
    }
}

public class UnitAreaHectare : UnitArea
{
    public UnitAreaHectare() : base(3204, "hectare", "ha", 10000, 0)
    {
    }
}

public class UnitAreaAcre : UnitArea
{
    /// <summary>
    /// 43560 square feet of 0.09290304 m² each give 4046.8564224 m².
    /// </summary>
    public UnitAreaAcre() : base(3211, "acre", "ac", 43560.0 * Math.Pow(12.0 * 0.0254, 2), 0)
    {
    }
}

public class UnitAreaSqMile : UnitArea
{
    /// <summary>
    /// 1609.344² ≈ 2589988.11 m².
    /// </summary>
    public UnitAreaSqMile() : base(3210, "square mile", "sq mi", Math.Pow(12.0 * 0.0254 * 5280.0, 2), 0)
    {
    }
}

public class UnitAreaSqYard : UnitArea
{
    /// <summary>
    /// 0.9144² = 0.83612736 m².
    /// </summary>
    public UnitAreaSqYard() : base(3209, "square yard", "sq yd", Math.Pow(0.9144, 2), 0)
    {
    }
}

public class UnitAreaSqFoot : UnitArea
{
    public UnitAreaSqFoot() : base(3208, "square foot", "sq ft", Math.Pow(12.0 * 0.0254, 2), 0)
    {
    }
}

/// <summary>
/// Same pattern as UnitLength, fixing the category to Volume.
/// </summary>
public abstract class UnitVolume : Units
{
    public UnitVolume()
    {
        m_Name = "Volume";
    }

    public UnitVolume(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Volume, id,
        name, abbr, scale, offset)
    {
    }
}

public class UnitVolumeCubicMeter : UnitVolume
{
    /// <summary>
    /// Base unit for volume.
    /// </summary>
    public UnitVolumeCubicMeter() : base(1600, "cubic meter", "m³", 1, 0)
    {
    }
}

public class UnitVolumeCubicKilometer : UnitVolume
{
    public UnitVolumeCubicKilometer() : base(1606, "cubic kilometer", "km³", 1000000000, 0)
    {
    }
}

public class UnitVolumeLiter : UnitVolume
{
    public UnitVolumeLiter() : base(1601, "liter", "L", 0.001, 0)
    {
    }
}

public class UnitVolumeMilliliter : UnitVolume
{
    public UnitVolumeMilliliter() : base(1602, "milliliter", "mL", 0.000001, 0)
    {
    }
}

public class UnitVolumeMegaLiter : UnitVolume
{
    public UnitVolumeMegaLiter() : base(1609, "megaliter", "ML", 1000, 0)
    {
    }
}

public class UnitVolumeMillionCubicMeter : UnitVolume
{
    public UnitVolumeMillionCubicMeter() : base(1610, "million cubic meter", "10⁶m³", 1000000, 0)
    {
    }
}

public class UnitVolumeAcreFoot : UnitVolume
{
    /// <summary>
    /// 43560 × 0.3048³ ≈ 1233.48 m³.
    /// </summary>
    public UnitVolumeAcreFoot() : base(1607, "acre-foot", "ac-ft", 43560.0 * Math.Pow(12.0 * 0.0254, 3), 0)
    {
    }
}

public class UnitVolumeGallon : UnitVolume
{
    /// <summary>
    /// 231 cubic inches of 0.000016387064 m³ each give 0.003785411784 m³.
    /// </summary>
    public UnitVolumeGallon() : base(1604, "gallon", "gal", 231.0 * Math.Pow(0.0254, 3), 0)
    {
    }
}

public class UnitVolumeQuart : UnitVolume
{
    /// <summary>
    /// 57.75 cubic inches is a quarter of the 231 used by UnitVolumeGallon, about 0.000946353 m³.
    /// </summary>
    public UnitVolumeQuart() : base(0, "quart", "qt", 57.75 * Math.Pow(0.0254, 3), 0)
    {
    }
}

public class UnitVolumeCubicFoot : UnitVolume
{
    public UnitVolumeCubicFoot() : base(1603, "cubic foot", "cu ft", Math.Pow(12.0 * 0.0254, 3), 0)
    {
    }
}

public class UnitVolumeDaySecondFoot : UnitVolume
{
    /// <summary>
    /// 86400 cubic feet of 0.028316846592 m³ each give about 2446.58 m³.
    /// </summary>
    public UnitVolumeDaySecondFoot() : base(0, "day-second-foot", "dsf", 86400 * Math.Pow(12.0 * 0.0254, 3), 0)
    {
    }
}

public class UnitVolumeCubicMeterPerSquareMeter : UnitVolume
{
    public UnitVolumeCubicMeterPerSquareMeter() : base(1610, "cubic meter per square meter", "m³/m²", 0.001, 0)
    {
    }
}

/// <summary>
/// Same pattern as UnitLength, fixing the category to Time.
/// </summary>
public abstract class UnitTime : Units
{
    public UnitTime()
    {
        m_Name = "Time";
    }

    public UnitTime(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Time, id, name,
        abbr, scale, offset)
    {
    }
}

public class UnitTimeSecond : UnitTime
{
    /// <summary>
    /// Base unit for time.
    /// </summary>
    public UnitTimeSecond() : base(1400, "seconds", "sec", 1, 0)
    {
    }
}

public class UnitTimeMinute : UnitTime
{
    public UnitTimeMinute() : base(1401, "minutes", "min", 60, 0)
    {
    }
}

public class UnitTimeHour : UnitTime
{
    /// <summary>
    /// Name and abbreviation are both "hours", so ToString gives "hours (hours)"; days, weeks,
    /// months and years follow the same pattern.
    /// </summary>
    public UnitTimeHour() : base(1402, "hours", "hours", 3600, 0)
    {
    }
}

public class UnitTimeDay : UnitTime
{
    public UnitTimeDay() : base(1403, "days", "days", 86400, 0)
    {
    }
}

public class UnitTimeWeek : UnitTime
{
    /// <summary>
    /// 7 days of 86400 seconds give 604800.
    /// </summary>
    public UnitTimeWeek() : base(1406, "weeks", "weeks", 604800, 0)
    {
    }
}

public class UnitTimeMonth : UnitTime
{
    /// <summary>
    /// 2635200 seconds is 30.5 days of 86400 seconds.
    /// </summary>
    public UnitTimeMonth() : base(1405, "months", "months", 2635200, 0)
    {
    }
}

public class UnitTimeYear : UnitTime
{
    /// <summary>
    /// 31536000 seconds is 365 days of 86400 seconds.
    /// </summary>
    public UnitTimeYear() : base(1404, "years", "years", 31536000, 0)
    {
    }
}
