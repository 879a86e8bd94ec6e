/*
 * Holds a date-time axis's settings: which calendar units get ticks, the major tick unit, a tick
 * frequency and the date formats. SetProperties copies these from another axis, WriteIniFile and
 * UpdateIniFile save them under prefixed keys, and ReadIniFile loads the same keys back. The three
 * storage methods spell each key identically, so a key renamed in one has to change in all three.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using System.IO;

namespace EVRALIX
{
    [Serializable]
    public class DateAxis
    {
        public bool YearlyTick = false;
        public bool MonthlyTick = false;
        public bool WeeklyTick = false;
        public bool DailyTick = false;
        public bool HourlyTick = false;
        public bool MinuteTick = false;
        public bool SecondTick = false;
        public bool ShowPosTickLabels = false;
        /// <summary>
        /// Both start as StringConstants.FormatDate; only FormatDateTime is copied to storage and
        /// read back.
        /// </summary>
        private string m_FormatDateTime = StringConstants.FormatDate;
        private string m_TextFormatDateTime = StringConstants.FormatDate;
        public string FormatDateTime { get { return m_FormatDateTime; } set { m_FormatDateTime = value; } }
        public string TextFormatDateTime { get { return m_TextFormatDateTime; } set { m_TextFormatDateTime = value; } }

        /// <summary>
        /// True by default, yet ReadIniFile sets it to false when the AutoFormat key is missing.
        /// </summary>
        bool m_auto_format = true;

        public bool AutoFormat { get { return m_auto_format; } set { m_auto_format = value; } }
        
        /// <summary>
        /// TickValues, LabelFormat, UserUnit and LabelSide are neither copied by SetProperties nor
        /// saved, so they keep their own values across both.
        /// </summary>
        public DateTime[] TickValues;
        public string LabelFormat = "";
        public DateTickType TicksMajor = DateTickType.MonthTick;
        public int Frequency = 2;
        public float UserUnit = 1;
        public int LabelSide = -1;

        public DateAxis()
        {
            Frequency = 2;
            FormatDateTime = StringConstants.FormatDate;
        }
        /// <summary>
        /// Copies formats, frequency, tick flags, major tick type and AutoFormat from another axis;
        /// a null axis throws a NullReferenceException at the first property read.
        /// </summary>
        public void SetProperties(DateAxis axis)
        {
            m_FormatDateTime = axis.FormatDateTime;
            m_TextFormatDateTime = axis.TextFormatDateTime;
            Frequency = axis.Frequency;
            ShowPosTickLabels = axis.ShowPosTickLabels;
            SecondTick = axis.SecondTick;
            MinuteTick = axis.MinuteTick;
            HourlyTick = axis.HourlyTick;
            DailyTick = axis.DailyTick;
            WeeklyTick = axis.WeeklyTick;
            MonthlyTick = axis.MonthlyTick;
            YearlyTick = axis.YearlyTick;
            TicksMajor = axis.TicksMajor;
            m_auto_format = axis.AutoFormat;
        }
        /// <summary>
        /// Writes one prefix.Key=value line per setting; the minute, hour, day, month, year and
        /// week flags use the shorter keys MinTick, HourTick, DayTick, MonthTick, YearTick and
        /// WeekTick, and TicksMajor is stored as an integer.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".FormatDateTime={0}", m_FormatDateTime);
            fo.WriteLine(prefix + ".Frequency={0}", Frequency);
            fo.WriteLine(prefix + ".PosTickLabels={0}", ShowPosTickLabels);
            fo.WriteLine(prefix + ".SecondTick={0}", SecondTick);
            fo.WriteLine(prefix + ".MinTick={0}", MinuteTick);
            fo.WriteLine(prefix + ".HourTick={0}", HourlyTick);
            fo.WriteLine(prefix + ".DayTick={0}", DailyTick);
            fo.WriteLine(prefix + ".MonthTick={0}", MonthlyTick);
            fo.WriteLine(prefix + ".YearTick={0}", YearlyTick);
            fo.WriteLine(prefix + ".WeekTick={0}", WeeklyTick);
            fo.WriteLine(prefix + ".TicksMajor={0}", (int)TicksMajor);
            fo.WriteLine(prefix + ".AutoFormat={0}", AutoFormat);
        }
        public void UpdateIniFile(string section, string prefix)
        {
            CommonLib.SaveSettingSession(section, prefix + ".FormatDateTime", m_FormatDateTime);
            CommonLib.SaveSettingSession(section, prefix + ".Frequency", Frequency.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".PosTickLabels", ShowPosTickLabels.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".SecondTick", SecondTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".MinTick", MinuteTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".HourTick", HourlyTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".DayTick", DailyTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".MonthTick", MonthlyTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".YearTick", YearlyTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".WeekTick", WeeklyTick.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".TicksMajor", ((int)TicksMajor).ToString());
            CommonLib.SaveSettingSession(section, prefix + ".AutoFormat", AutoFormat.ToString());
        }
        /// <summary>
        /// Overwrites every field even when its key is missing: the format falls back to the
        /// general date-time pattern G rather than StringConstants.FormatDate, Frequency to 2, the
        /// flags and AutoFormat to false.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix)
        {
            m_FormatDateTime = fi.ReadString(section, prefix + ".FormatDateTime", "G");
            Frequency = fi.ReadInteger(section, prefix + ".Frequency", 2);
            ShowPosTickLabels = fi.ReadBoolean(section, prefix + ".PosTickLabels", false);
            SecondTick = fi.ReadBoolean(section, prefix + ".SecondTick", false);
            MinuteTick = fi.ReadBoolean(section, prefix + ".MinTick", false);
            HourlyTick = fi.ReadBoolean(section, prefix + ".HourTick", false);
            DailyTick = fi.ReadBoolean(section, prefix + ".DayTick", false);
            WeeklyTick = fi.ReadBoolean(section, prefix + ".WeekTick", false);
            MonthlyTick = fi.ReadBoolean(section, prefix + ".MonthTick", false);
            YearlyTick = fi.ReadBoolean(section, prefix + ".YearTick", false);
            // The stored integer is cast straight to DateTickType, so a value naming no member is
            // kept as is, and a missing key gives the enum value 0.
            TicksMajor = (DateTickType)fi.ReadInteger(section, prefix + ".TicksMajor", 0);
            m_auto_format = fi.ReadBoolean(section, prefix + ".AutoFormat", false);
        }
    }
}
