/*
 * Shared static strings: date and number formats, a font name, token separators, ini file names
 * and dialog title fragments; only the titles are compile-time constants, the rest can be
 * reassigned.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public class StringConstants
    {
        public static string ErrorPrefix = "Error: ";
        public static string FormatDate = "yyyy-MM-dd";
        public static string FormatTime = "HH:mm:ss";
        /// <summary>
        /// Built once at type initialization as "yyyy-MM-dd HH:mm:ss"; assigning FormatDate or
        /// FormatTime later does not change it. IniFile.WriteDateTime formats dates with it.
        /// </summary>
        public static string FormatDateTime = FormatDate + " " + FormatTime;
        public static string FormatMillions = "### ### ##0.000";
        public static string FontName = "Arial";
        /// <summary>
        /// Space, tab and comma; this is a shared array, so a caller can change its elements for
        /// everyone.
        /// </summary>
        public static char[] Separators = new char[] { ' ', '\t', ',' };
    }

    public class FileNames
    {
        public static string Bathymetry = "bathymetry.ini";
        public static string TideHarmonics = "harmonics.ini";
        public static string Salinity = "salinity.ini";
        public static string Temperatue = "water_temperature.ini";
        public static string WaterLevel = "water_level.ini";
    }

    public class TitleString
    {
        public const string OpenFile = "Open ";
        public const string SaveFile = "Save ";
        public const string DemFiles = "DEM Files";
        public const string XyzFiles = "XYZ Data";
        public const string P2DFiles = "P2D Files";
        public const string SettingFiles = "Setting File";
    }
}
