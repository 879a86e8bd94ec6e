/*
 * Base type for every measured unit. A unit maps a value to its category's base unit as value ×
 * scale + offset, and back as (base − offset) / scale, so any two units convert through the base.
 * Equality, hashing and ordering look only at the abbreviation. Units are saved as six prefix.Key
 * values and read back from an IniFile. Static lookups find a unit by ID or by abbreviation by
 * creating each concrete Units subclass in the assembly.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using System.Text;

namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Represents a measured unit
    /// </summary>
    [Serializable]
    public abstract class Units : IComparable<Units>
    {
        protected int m_Id;

        protected string m_Name;

        protected string m_Abbr;

        /// <summary>
        /// Added after scaling on the way to the base unit, and subtracted before dividing on the
        /// way back.
        /// </summary>
        protected double m_Offset;

        protected UnitCategory m_Category;

        public UnitCategory Category { get { return m_Category; } }

        public int ID { get { return m_Id; } }
        public double Scale { get { return m_Scale; } }
        public double Offset { get { return m_Offset; } }
        public string Abbr { get { return m_Abbr; } }
        public string Name { get { return m_Name; } }

        /// <summary>
        /// Starts at 1.0, so an instance built by the parameterless constructor converts as
        /// identity instead of dividing by zero in FromBase.
        /// </summary>
        protected double m_Scale = 1.0;

        public Units()
        { }

        public Units(UnitCategory category, int id, string name, string abbr,
            double scale, double offset)
        {
            m_Category = category;

            m_Id = id;
            m_Name = name;
            m_Abbr = abbr;
            m_Scale = scale;
            m_Offset = offset;
        }

        /// <summary>
        /// Copies every field from unit into this instance. A null unit leaves the instance
        /// unchanged.
        /// </summary>
        public void GetUnits(Units unit)
        {
            if (unit == null) return;
            m_Category = unit.Category;

            m_Id = unit.ID;
            m_Name = unit.Name;
            m_Abbr = unit.Abbr;
            m_Scale = unit.Scale;
            m_Offset = unit.Offset;
        }

        /// <summary>
        /// Does the same arithmetic as ToBase followed by FromBase. For 5 ft to m: (5 × 0.3048 + 0
        /// − 0) / 1 = 1.524. Neither unit may be null.
        /// </summary>
        public static double Convert(double value, Units fromUnit,
                                     Units toUnit)
        {
            return (((value * fromUnit.Scale) + fromUnit.Offset) -
                    toUnit.Offset) / toUnit.Scale;
        }

        /// <summary>
        /// convert the current value and unit to the target unit.
        /// If toUnit is null, the value in the base unit is returned.
        /// </summary>
        /// <param name="value">initial value in this unit</param>
        /// <param name="toUnit">target unit</param>
        public double ConvertTo(double value, Units toUnit)
        {
            double base_value = this.ToBase(value);

            if (toUnit == null) return base_value;

            return toUnit.FromBase(base_value);
        }

        /// <summary>
        /// Mirrors ConvertTo, with this unit as the target. fromUnit must not be null.
        /// </summary>
        public double ConvertFrom(double value, Units fromUnit)
        {
            // first convert the 'from' unit to the base unit
            double base_value = fromUnit.ToBase(value);

            // then convert form the base up to the equivalent in me
            return FromBase(base_value);
        }

        public double ToBase(double value)
        {
            return (value * m_Scale) + m_Offset;
        }

        /// <summary>
        /// Because the arithmetic is double, a zero scale gives Infinity or NaN here instead of an
        /// exception.
        /// </summary>
        public double FromBase(double value)
        {
            return (value - m_Offset) / m_Scale;
        }

        /// <summary>
        /// Returns the abbreviation wrapped as " (m)" with a leading space, or an empty string when
        /// there is none, so ToString reads "meter (m)".
        /// </summary>
        public string AsPrefix()
        {
            if (string.IsNullOrEmpty(m_Abbr))
                return "";
            else
                return " (" + m_Abbr + ")";
        }

        #region IComparable<Units> Members

        /// <summary>
        /// Orders by abbreviation only, with culture-sensitive string.Compare. other must not be
        /// null.
        /// </summary>
        public int CompareTo(Units other)
        {
            return string.Compare(m_Abbr, other.Abbr);
        }

        #endregion IComparable<Units> Members

        /// <summary>
        /// Two units are equal when their abbreviations match, whatever their category, ID or
        /// scale. List.Contains and combo box lookups depend on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Units))
                return false;

            return m_Abbr.Equals((obj as Units).Abbr);
        }

        public override int GetHashCode()
        {
            return m_Abbr.GetHashCode();
        }

        public override string ToString()
        {
            return m_Name + AsPrefix();
        }

        /// <summary>
        /// Writes one prefix.Key=value line per field, with the category as its integer value. The
        /// UTF-8 round trip leaves a well-formed abbreviation such as m² unchanged.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine("{0}.ID={1}", prefix, m_Id);
            fo.WriteLine("{0}.Category={1}", prefix, (int)m_Category);
            fo.WriteLine("{0}.Name={1}", prefix, m_Name);
            byte[] encodedBytes = Encoding.UTF8.GetBytes(m_Abbr);
            fo.WriteLine("{0}.Abbr={1}", prefix, Encoding.UTF8.GetString(encodedBytes));
            fo.WriteLine("{0}.Scale={1}", prefix, m_Scale);
            fo.WriteLine("{0}.Offset={1}", prefix, m_Offset);
        }

        /// <summary>
        /// Stores the same six keys as WriteIniFile, under section, through
        /// CommonLib.SaveSettingSession.
        /// </summary>
        public void UpdateIniFile(string section, string prefix)
        {
            CommonLib.SaveSettingSession(section, String.Format("{0}.ID", prefix), m_Id.ToString());
            CommonLib.SaveSettingSession(section, String.Format("{0}.Category", prefix), ((int)m_Category).ToString());
            CommonLib.SaveSettingSession(section, String.Format("{0}.Name", prefix), m_Name);
            byte[] encodedBytes = Encoding.UTF8.GetBytes(m_Abbr);
            CommonLib.SaveSettingSession(section, String.Format("{0}.Abbr", prefix), Encoding.UTF8.GetString(encodedBytes));
            CommonLib.SaveSettingSession(section, String.Format("{0}.Scale", prefix), m_Scale.ToString());
            CommonLib.SaveSettingSession(section, String.Format("{0}.Offset", prefix), m_Offset.ToString());
        }

        /// <summary>
        /// Reads the keys that WriteIniFile writes. Missing keys give ID 0, category 0, an empty
        /// name and abbreviation, scale 1 and offset 0, so a missing unit converts as identity.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix)
        {
            m_Id = fi.ReadInteger(section, prefix + ".ID", 0);
            m_Category = (UnitCategory)fi.ReadInteger(section, prefix + ".Category", 0);
            m_Name = fi.ReadString(section, prefix + ".Name", "");
            m_Abbr = fi.ReadString(section, prefix + ".Abbr", "");
            m_Scale = fi.ReadDouble(section, prefix + ".Scale", 1.0);
            m_Offset = fi.ReadDouble(section, prefix + ".Offset", 0.0);
        }

        /// <summary>
        /// Creates an instance of a unit appropriate for <paramref name="id"/>.
        /// </summary>
        /// <param name="id">identifies what unit to create</param>
        public static Units GetUnits(int id)
        {
            // attempt to find the unit type
            Type unitsType = typeof(Units);

            // Collects the concrete classes in this assembly that derive from Units.
            Type[] unitTypes =
            (from t in System.Reflection.Assembly.GetAssembly(unitsType).GetTypes()
             where t.IsClass && !t.IsAbstract && (t.IsSubclassOf(unitsType) || t == unitsType)
             select t).ToArray();

            foreach (Type t in unitTypes)
            {
                // Calls each candidate's parameterless constructor in turn until one matches. The
                // first match in GetTypes order wins, and a type without such a constructor
                // throws.
                Units unit = (Units)Activator.CreateInstance(t, null);
                if (unit.ID == id)
                    return unit;
            }

            // no valid unit type found
            return null;
        }

        public static Units GetUnits(string abbr)
        {
            // attempt to find the unit type
            Type unitsType = typeof(Units);

            Type[] unitTypes =
            (from t in System.Reflection.Assembly.GetAssembly(unitsType).GetTypes()
             where t.IsClass && !t.IsAbstract && (t.IsSubclassOf(unitsType) || t == unitsType)
             select t).ToArray();

            foreach (Type t in unitTypes)
            {
                Units unit = (Units)Activator.CreateInstance(t, null);
                // The match is ordinal and case-sensitive, so "m" and "M" differ. An empty abbr
                // matches a unit whose abbreviation is empty.
                if (unit.Abbr == abbr)
                    return unit;
            }

            // no valid unit type found
            return null;
        }

    }
}
